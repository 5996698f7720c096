/*
 * Keeps the Player passed to RegisterPlayerLogic until Destroy nulls it. LeaveTurn resets that
 * player's status to ePSNone, and the draw and punish-callback queries return null.
 */
namespace GallaNix.GamePlay {
	public class PlayerLogicWinter : IPlayerLogic 
	{
		private Player player = null;
		private string LogTag = "PlayerLogicWinter";

		public PlayerLogicWinter()
		{
		}
		
		#region IPlayerLogic 实现
		public void RegisterPlayerLogic(Player _player)
		{
			this.player = _player;
		}
		
		public void Destroy()
		{
			this.player = null;
		}
		
		public CallBackService GetPunishCallBack()
		{
			return null;
		}

		public Card ProcessDrawCard(bool _forceKeep)
		{
			return null;
		}

		public void ProcessPunishDrawCards(int cardNumber, Player.EPunishType _punishType)
		{
		}

		public void LeaveTurn()
		{
			// Throws if called before registration or after Destroy, when player is null.
			player.PlayerStatus = Player.EPlayerStatus.ePSNone;
		}

		public void ProcessPlayCard(Card cardToPlay)
		{
		}
		#endregion
	}
}
