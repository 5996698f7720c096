/*
 * Keeps the registered Player, an optional punishment callback and a public UNO-challenge flag.
 * Destroy returns all three to their starting state, destroying the callback before dropping the
 * reference.
 */
namespace GallaNix.GamePlay {
	public class PlayerLogicJustDance : IPlayerLogic 
	{
		private Player player = null;
		private CallBackService punishCallBack = null;
		private string LogTag = "PlayerLogicJustDance";
		/// <summary>
		/// Starts true, and Destroy sets it back to true, so a reused instance begins challengeable
		/// again.
		/// </summary>
		public bool IsCanBeChallengedUNO = true;

		public PlayerLogicJustDance()
		{
		}
		
		#region IPlayerLogic 实现
		public void RegisterPlayerLogic(Player _player)
		{
			this.player = _player;
		}
		
		public void Destroy()
		{
			this.IsCanBeChallengedUNO = true;
			this.player = null;
			// The null check lets Destroy run more than once, or before any callback exists,
			// without throwing.
			if(punishCallBack != null)
			{
				this.punishCallBack.Destroy();
				this.punishCallBack = null;
			}
		}
		
		public CallBackService GetPunishCallBack()
		{
			return punishCallBack;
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
		}

		public void PunishHotNumber(int cardNumber, Player.EPunishType _punishType)
		{
		}

		private void PunishHotNumberCallBack()
		{
		}

		public void ProcessPlayCard(Card cardToPlay)
		{
		}
		#endregion
		
		private void ResetCanBeChallengedUNOFlag()
		{
		}
	}
}
