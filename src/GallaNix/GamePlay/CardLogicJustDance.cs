namespace GallaNix.GamePlay
{
    /// <summary>
    /// Card logic of the JustDance deck: the classic faces and materials of the theme, and its theme
    /// cards' faces from the theme's own mesh set (see CardLogicClassic).
    /// </summary>
    public class CardLogicJustDance : CardLogicClassic
    {
    }
}
