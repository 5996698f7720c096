/*
 * On leaving this state, the base restores root motion, then the card GUID is logged and the Card
 * on this GameObject gets DrawAndKeepAnimationEnd.
 */
using UnityEngine;
namespace GallaNix
{
    public class KeepDrawBehaviour : BaseCardBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            Card curCard = animator.gameObject.GetComponent<Card>();

            Debug.Log("KeepDrawBehaviour->OnStateExit:" + curCard.Def.CardGUID);
            curCard.DrawAndKeepAnimationEnd();
        }
    }
}
