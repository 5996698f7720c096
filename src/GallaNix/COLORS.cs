namespace GallaNix
{
    /// <summary>
    /// Card colours. The four colours take 0 to 3 in the order of the seats that wear them (top
    /// red, right green, bottom yellow, left blue), so a Deck_Enum seat cast to COLORS is its
    /// colour. NOColor (4) is the colour of wild, wild draw four and theme cards, and also means
    /// no colour has been chosen yet.
    /// </summary>
    public enum COLORS
    {
        red,
        green,
        yellow,
        blue,
        NOColor,
    }
}
