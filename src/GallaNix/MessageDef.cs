namespace GallaNix
{
    /// <summary>
    /// Message ids of the match setup, by their MessageId numbers (the one numbering phone and
    /// console share). A confirm is the simulated controller input (the A button).
    /// </summary>
    public enum MessageDef
    {
        CONFIRM = (int)MessageId.SimulationControllerInput,
        MATCH_SETUP = (int)MessageId.SyncMatchSetupData,
    }
}
