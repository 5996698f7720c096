/*
 * PunishPunchingThings creates a CallBackService and hooks its handler to it. It exposes the
 * service through GetPunishCallBack, then runs the punishment draw. Destroy destroys and clears
 * that callback along with the player, and LeaveTurn resets the player status to ePSNone.
 */
namespace GallaNix.GamePlay {
	public class PlayerLogicRayman : IPlayerLogic 
	{
		private Player player = null;
		private CallBackService punishCallBack = null;
		private string LogTag = "PlayerLogicRayman";

		public PlayerLogicRayman()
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
			if (punishCallBack != null)
			{
				punishCallBack.Destroy();
				punishCallBack = null;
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
			// Depends on RegisterPlayerLogic having run; after Destroy the player is null and this
			// line throws.
			player.PlayerStatus = Player.EPlayerStatus.ePSNone;
		}

		public void ProcessPlayCard(Card cardToPlay)
		{
		}
		#endregion
		
		// Punching Things
		public void PunishPunchingThings(int cardNumber, Player.EPunishType _punishType)
		{
			CallBackService callBack = new CallBackService();
            callBack.onCallBack += new CallBackService.CallBackHandlelr(PunishPunchingThingsCallBack);
            
            // Set before the draw so the callback is reachable while the draw runs.
            punishCallBack = callBack;
            
            ProcessPunishDrawCards(cardNumber, _punishType);
		}

		private void PunishPunchingThingsCallBack()
		{
		} 
	}
}
