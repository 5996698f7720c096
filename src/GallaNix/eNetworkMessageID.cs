namespace GallaNix
{
    /// <summary>
    /// Message ids of the checks before an online match, by their MessageId numbers (the one
    /// numbering phone and console share).
    /// </summary>
    public enum eNetworkMessageID
    {
        GetOnlineAuthenticationTicket = (int)MessageId.MenuGoValidateResult,
        CheckCanJoinOnlineMatch = (int)MessageId.CheckIsEnableJoinOnlineMatchForValidate,
    }
}
