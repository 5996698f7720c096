namespace GallaNix
{
    /// <summary>
    /// Log output of the match-setup and player-definition code.
    /// </summary>
    public static class MSDebug
    {
        public static void Log(string _content)
        {
            UnityEngine.Debug.Log(_content);
        }
    }
}
