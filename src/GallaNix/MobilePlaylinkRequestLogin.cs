/*
 * Serializable login request sent from mobile with the player's name, avatar index and device and
 * app details. The sole constructor assigns every field, so a null argument replaces the
 * empty-string default.
 */
using System;

namespace GallaNix
{
    [Serializable]
    public class MobilePlaylinkRequestLogin
    {
        public String PlayerName = String.Empty;
        public Int32 PlayerAvatarIndex;
        public String mid = String.Empty;
        public String platform = String.Empty;
        public String osVersion = String.Empty;
        public String hardware = String.Empty;
        public String appVersion = String.Empty;

        public MobilePlaylinkRequestLogin(String _playerName, Int32 _playerAvatarIndex, String _mid, String _platform, String _osVersion, String _hardware, String _appVersion)
        {
            PlayerName = _playerName;
            PlayerAvatarIndex = _playerAvatarIndex;
            mid = _mid;
            platform = _platform;
            osVersion = _osVersion;
            hardware = _hardware;
            appVersion = _appVersion;
        }
    }
}
