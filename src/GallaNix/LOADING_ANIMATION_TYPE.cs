namespace GallaNix
{
    /// <summary>
    /// Values TitleScreenContext pulses through its LoadingAnimation property: 0 when the main menu
    /// starts loading, 1 once the console and the scene are both ready. -1 is the idle value and
    /// has no member.
    /// </summary>
    public enum LOADING_ANIMATION_TYPE
    {
        eShow = 0,
        eHide = 1,
    }
}
