namespace GallaNix
{
    /// <summary>
    /// Message ids of the console popups and the tracked events, by their MessageId numbers (the
    /// one numbering phone and console share).
    /// </summary>
    public enum PL_MessageId
    {
        eConsolePopup = (int)MessageId.SyncConsolePopups,
        eConsolePopupRespones = (int)MessageId.SyncConsolePopupResponse,
        ePLTrackEvent = (int)MessageId.MobileSend_TrackEvent,
    }
}
