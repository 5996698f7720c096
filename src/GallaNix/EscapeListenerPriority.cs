namespace GallaNix
{
    /// <summary>
    /// Escape priorities of in-match menus: above the match itself
    /// (KeypadInputManager.KeypadInputSituation.eInTheMatch) and below the rule book and popups.
    /// </summary>
    public enum EscapeListenerPriority
    {
        eMenu = 1001
    }
}
