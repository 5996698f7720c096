/*
 * Plays every UITweener on this same GameObject forward or in reverse together; tweeners on child
 * objects are not affected.
 */
using UnityEngine;

public class HOInteraction : MonoBehaviour
{

    public HOInteraction() { }
    void Start()
    {

    }

    public void playForwardTweeners()
    {
        UITweener[] tweeners = GetComponents<UITweener>();
        foreach (UITweener tweener in tweeners)
        {
            tweener.PlayForward();
        }
    }

    public void playReverseTweeners()
    {
        UITweener[] tweeners = GetComponents<UITweener>();
        foreach (UITweener tweener in tweeners)
        {
            tweener.PlayReverse();
        }
    }
}
