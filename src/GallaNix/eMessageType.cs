namespace GallaNix
{
    /// <summary>
    /// Message id of the console going back to the main menu (through the back-to-menu loading),
    /// by its MessageId number (the one numbering phone and console share).
    /// </summary>
    public enum eMessageType
    {
        Backtomenuloading = (int)MessageId.NotifyBackMainMenu,
    }
}
