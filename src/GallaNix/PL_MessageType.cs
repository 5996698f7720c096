namespace GallaNix
{
    /// <summary>
    /// Message ids of the match end, by their MessageId numbers (the one numbering phone and
    /// console share). An input notice is the simulated controller input.
    /// </summary>
    public enum PL_MessageType
    {
        notifyInput = (int)MessageId.SimulationControllerInput,
        eQuitMatch = (int)MessageId.SyncPlayerConfirmQuitMatch,
    }
}
