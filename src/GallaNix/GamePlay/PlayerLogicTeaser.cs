/*
 * Stores a teaser theme string and a public UNO-challenge flag alongside the registered Player.
 * Its draw and punishment-callback queries return null.
 */
namespace GallaNix.GamePlay {
	public class PlayerLogicTeaser : IPlayerLogic 
	{
        static string LogTag = "PlayerLogicTeaser";
        
        private string m_currentTeaserTheme;
        public bool IsCanBeChallengedUNO = true;
		private Player player = null;

		public PlayerLogicTeaser()
		{
            // Starts empty until SetTeaserTheme stores a value, which is kept exactly as given,
            // null included.
            m_currentTeaserTheme = string.Empty;
		}
		
		#region IPlayerLogic 实现
		public void RegisterPlayerLogic(Player _player)
		{
			this.player = _player;
		}
		
		public void Destroy()
		{
			this.player = null;
            // Put back to its initial true so the next registration starts challengeable.
            this.IsCanBeChallengedUNO = true;
		}
		
		public CallBackService GetPunishCallBack()
		{
			return null;
		}

        public void SetTeaserTheme(string theme)
        {
	        m_currentTeaserTheme = theme;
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
		
		private void ResetCanBeChallengedUNOFlagForGetDown()
		{
		}
	}
}
