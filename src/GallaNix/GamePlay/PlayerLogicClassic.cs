/*
 * Holds the Player given to RegisterPlayerLogic until Destroy clears it. LeaveTurn uses that
 * player to reset its status, while GetPunishCallBack and ProcessDrawCard return null, offering no
 * callback or drawn card.
 */
namespace GallaNix.GamePlay {
	public class PlayerLogicClassic : IPlayerLogic 
	{
		private Player player = null;
		private string LogTag = "PlayerLogicClassic";

		public PlayerLogicClassic()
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

		/// <summary>
		/// Needs RegisterPlayerLogic first; after Destroy the player field is null and this line
		/// throws.
		/// </summary>
		public void LeaveTurn()
		{
			player.PlayerStatus = Player.EPlayerStatus.ePSNone;
		}

		public void ProcessPlayCard(Card cardToPlay)
		{
		}
		#endregion
	}
}
