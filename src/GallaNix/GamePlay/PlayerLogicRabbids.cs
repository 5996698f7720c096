/*
 * PunishLandminDuringDrawAndPlay builds a CallBackService wired to its private handler and stores
 * it where GetPunishCallBack returns it. It then runs the punishment draw. Destroy drops both the
 * player and the stored callback.
 */
namespace GallaNix.GamePlay {
	public class PlayerLogicRabbids : IPlayerLogic 
	{
		private Player player = null;
		private CallBackService punishCallBack = null;
		private string LogTag = "PlayerLogicRabbids";

		public PlayerLogicRabbids()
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
			if(punishCallBack != null)
			{
				punishCallBack = null;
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
		}

		public void ProcessPlayCard(Card cardToPlay)
		{
		}
		#endregion
		
		// Wild Blue Yonder 
		public void PunishWildBlueYonder(int cardNumber, Player.EPunishType _punishType)
		{            
		}

		private void PunishWildBlueYonderCallBack()
		{
		}
		
		// Landmine During Draw And Play Card
		public void PunishLandminDuringDrawAndPlay(int cardNumber, Player.EPunishType _punishType)
		{
			// Each punishment gets a fresh service, so handlers do not pile up on one shared
			// instance.
			CallBackService callBack = new CallBackService();
            callBack.onCallBack += new CallBackService.CallBackHandlelr(PunishLandminDuringDrawAndPlayCallBack);
            
            // Stored before ProcessPunishDrawCards runs, so anything reading GetPunishCallBack
            // during the draw already sees this callback. Each call replaces the earlier one.
            punishCallBack = callBack;
            
            ProcessPunishDrawCards(cardNumber, _punishType);
		}

		private void PunishLandminDuringDrawAndPlayCallBack()
		{
		}

        // Landmine During Draw Cards
		public void PunishLandmineDuringDrawCards(int cardNumber, Player.EPunishType _punishType)
		{
		}
	}
}
