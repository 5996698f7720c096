namespace GallaNix
{
    /// <summary>
    /// Message ids of the login and the players' info, by their MessageId numbers (the one
    /// numbering phone and console share).
    /// </summary>
    public enum GAME_MESSAGE
    {
        GAME_STATE_CONSOLE_PLAYLINK_REQUEST_LOGIN = (int)MessageId.MobileSend_RequestLogin,
        GAME_STATE_CONSOLE_PLAYLINK_RESPONSE_LOGIN = (int)MessageId.ConsoleSend_ResponseLogin,
        GAME_STATE_UPDATE_PLAYER_INFO = (int)MessageId.ConsoleSend_SyncPlayerInfo,
        GAME_STATE_MODIFY_NOTICE = (int)MessageId.ConsoleSend_SyncHostPlayerTexture,
        GAME_STATE_PS4_CONTROLLER_READY_STATUS = (int)MessageId.MobileSend_SyncReadyStatus,
        GAME_STATE_CONSOLE_SYNC_READY_STATUS = (int)MessageId.ConsoleSend_SyncReadyStatus,
        GAME_STATE_CONSOLE_SYNC_REMOTE_PLAYER_TEXTURE = (int)MessageId.ConsoleSend_SyncRemotePlayerTexture,
    }
}
