namespace GallaNix
{
    /// <summary>
    /// Theme selection state shared by the menus; the title screen resets it so a new connection
    /// starts on the first theme.
    /// </summary>
    public class TSManager
    {
        /// <summary>
        /// Index of the theme last selected in the theme picker.
        /// </summary>
        public static int selThemeIdx = 0;
    }
}
