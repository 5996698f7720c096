/*
 * Logic for a theme with no special cards: the index, count, GUID and prefab lookups return 0 or
 * an empty string, and initThemeCardGUID builds nothing.
 */
namespace GallaNix.GamePlay
{
    // Winterの場合はテーマスペシャルカードがないため、これらの処理は何もしない
    public class ThemeCardWinter : ThemeCardLogicBase
    {
        /// <summary>
        /// Hides the base method rather than overriding it, so only calls made through a
        /// ThemeCardWinter reference skip the base's preload registration.
        /// </summary>
        public void LoadColorChangeAssets()
        {
        }

        protected override void loadColorTextures()
        {
        }

        public override byte GetIndexOfGuid(ushort _guid)
        {
            return 0;
        }

        public override int GetThemeCardsCount()
        {
            return 0;
        }

        public override ushort GetCardGUID(int _index)
        {
            return 0;
        }

        /// <summary>
        /// Uses the same exact-GUID checks as the base method, so one card from each other theme
        /// still maps to its action name here.
        /// </summary>
        public override string GetThemeActionType(ushort _cardGUID)
        {
            string result = string.Empty;
            if (_cardGUID == GallaNix.GamePlay.ThemeCardJustDance.ThemeCard_GetDown)
            {
                result = eJustDanceFunction.getdown.ToString();
            }
            else if (_cardGUID == GallaNix.GamePlay.ThemeCardRayman.ThemeCard_Dragon)
            {
                result = eRaymanFunction.dragon.ToString();
            }
            else if (_cardGUID == GallaNix.GamePlay.ThemeCardRabbids.ThemeCard_PepperJuice)
            {
                result = eRabbidsFunction.pepperjuice.ToString();
            }
            return result;
        }

        public override string GetCardPrefabName(CardDef _def)
        {
            return string.Empty;
        }

        protected override void initThemeCardGUID()
        {
        }
    }
}
