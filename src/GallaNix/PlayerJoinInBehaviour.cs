using UnityEngine;

namespace GallaNix
{
	/// <summary>
	/// Attached to the join animation state; finishing it re-enables the card shadow on the lobby.
	/// </summary>
	public class PlayerJoinInBehaviour : StateMachineBehaviour {

		// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			LocalLobbyCtrl.Instance.ReactiveCardShadow();
		}
	}
}
