/*
 * On leaving the deal state, restores root motion through the base, logs the card GUID, then tells
 * the Card on the same GameObject that dealing ended.
 */
namespace GallaNix
{
	using UnityEngine;

	public class DealCardBehaviour : BaseCardBehaviour
	{
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateExit(animator, stateInfo, layerIndex);
			Card card = animator.gameObject.GetComponent<Card>();
			Debug.Log("DealCardBehaviour->OnStateExit:" + card.Def.CardGUID);
			card.DealCardAnimationEnd();
		}
	}
}
