namespace GallaNix
{
    /// <summary>
    /// Message ids of the pause menu, by their MessageId numbers (the one numbering phone and
    /// console share).
    /// </summary>
    public enum ePL_MessageType
    {
        eRoomPlayerLeave = (int)MessageId.NotifyForceClosePauseMenu4DropOut,
        eMessageTrackEvent = (int)MessageId.MobileSend_TrackEvent,
        eGameOption = (int)MessageId.InGame_ConsoleSend_GameOptionHandle,
    }
}
