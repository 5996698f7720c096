namespace GallaNix
{
    /// <summary>
    /// The previous player's operation as the console shows it to the next player
    /// (ConsoleNextOperation). The phone receives it but reads no value from it.
    /// </summary>
    public enum NextOp
    {
    }
}
