namespace GallaNix.GamePlay
{
    using System.Collections.Generic;
    using UNO;

    /// <summary>
    /// Card logic of a teaser card: one theme card of another theme dealt into this match. Its
    /// face and material come from that theme's folder, whatever theme the match runs.
    /// </summary>
    public class CardLogicTeaser : CardLogicClassic
    {
        public static ushort TeaserThemeCard_PepperJuice = ThemeCardRabbids.ThemeCard_PepperJuice;

        public static ushort TeaserThemeCard_GetDown = ThemeCardJustDance.ThemeCard_GetDown;

        public static ushort TeaserThemeCard_Dragon = ThemeCardRayman.ThemeCard_Dragon;

        /// <summary>
        /// Theme of each teaser card, and the name of its face in that theme's mesh set.
        /// </summary>
        private static Dictionary<ushort, Theme_Enum> TeaserCardTheme = new Dictionary<ushort, Theme_Enum>
        {
            { TeaserThemeCard_PepperJuice, Theme_Enum.Rabbids },
            { TeaserThemeCard_GetDown, Theme_Enum.JustDance },
            { TeaserThemeCard_Dragon, Theme_Enum.Rayman },
        };

        private static Dictionary<ushort, string> TeaserCardFace = new Dictionary<ushort, string>
        {
            { TeaserThemeCard_PepperJuice, ThemeCardRabbids.CardRabbidsMap[eRabbidsFunction.pepperjuice] },
            { TeaserThemeCard_GetDown, ThemeCardJustDance.CardJustDanceMap[eJustDanceFunction.getdown] },
            { TeaserThemeCard_Dragon, ThemeCardRayman.CardRaymanMap[eRaymanFunction.dragon] },
        };

        /// <summary>
        /// Throws KeyNotFoundException for a card id that is not a teaser card.
        /// </summary>
        public override void SetCardMeshAndMatiral()
        {
            ushort guid = m_card.Def.CardGUID;
            string themeName = TeaserCardTheme[guid].ToString();
            setCardMesh(ThemeManager.Instance.GetCardMeshForTeaserCard(themeName), TeaserCardFace[guid]);
            getCardMeshRenderer().material = ThemeManager.Instance.GetCardMaterialForTeaserCard(themeName);
        }
    }
}
