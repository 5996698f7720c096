using UnityEngine;
namespace GallaNix
{
    /// <summary>
    /// Base for card animation states. Subclasses call base.OnStateExit first, so root motion is
    /// restored before the card reacts.
    /// </summary>
    public class BaseCardBehaviour : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // "applyRootMotion" prevents the animation to be applied on the GameObject and allow us to script it
            animator.applyRootMotion = false;
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // When we exit the animation we want the animation to control the position of the GameObject
            animator.applyRootMotion = true;
        }
    }
}
