namespace GallaNix
{
    /// <summary>
    /// Message ids of the theme store, by their MessageId numbers (the one numbering phone and
    /// console share). A controller event is the simulated controller input.
    /// </summary>
    public enum PL_eMessageType
    {
        Network_MobilePinControllerEvent = (int)MessageId.SimulationControllerInput,
        Network_DLCPurchased = (int)MessageId.SyncStorePaySucess,
        Network_SyncDLCItemInfo = (int)MessageId.SyncDLCItemInfo,
        Network_CheckSelectedThemeStats = (int)MessageId.MobileSend_SyncSelectedDLCItem,
    }
}
