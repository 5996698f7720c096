/*
 * Relays a trigger name to onJumpInAnimationComplete subscribers through DispatchEndEvent, doing
 * nothing when none are attached. The three static strings hold trigger values, and the three
 * OnJumpIn methods have empty bodies.
 */
using UnityEngine;

public class JumpInFinishEvent : MonoBehaviour
{
    public delegate void AnimationTrigger(string animationTrigger);
    public event AnimationTrigger onJumpInAnimationComplete;

    public static string JumpIn_Timeout = "finish";
    public static string JumpIn_Correct = "right";
    public static string JumpIn_Wrong = "miss";

    public void DispatchEndEvent(string triggerName)
    {
        if (onJumpInAnimationComplete != null)
            onJumpInAnimationComplete(triggerName);
    }

    public void OnJumpInStart()
    {
    }

    public void OnJumpInMissed()
    {
    }

    public void OnJumpInSucceed()
    {
    }
}
