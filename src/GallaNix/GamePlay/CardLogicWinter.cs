namespace GallaNix.GamePlay
{
    /// <summary>
    /// Card logic of the Winter deck. Winter has no theme cards and shows the classic faces with
    /// the classic card material (ThemeManager.GetCardMaterial), so it is the classic logic.
    /// </summary>
    public class CardLogicWinter : CardLogicClassic
    {
    }
}
