namespace GallaNix
{
    /// <summary>
    /// The player's answer to a console popup, sent back in PL_MessageConsolePopupRespones.
    /// </summary>
    public enum PL_EPlayerSelection
    {
        eConfirmed = 0,
        eCanceled,
        eRetryTRCMsg
    }
}
