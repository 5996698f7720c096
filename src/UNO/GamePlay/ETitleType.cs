namespace UNO.GamePlay
{
    /// <summary>
    /// Category of a title and its missions. Classic, Fun and Social are the three medal
    /// categories (localisation keys CAT01 to CAT03); Invalid marks a value not set yet. The
    /// numbers travel inside TitleData and the medal cheat message, so members keep their order.
    /// </summary>
    public enum ETitleType
    {
        Classic,
        Fun,
        Social,
        Invalid,
    }
}
