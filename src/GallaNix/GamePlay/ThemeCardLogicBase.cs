/*
 * Default theme-card logic that the theme subclasses override. Initialize builds each theme's GUID
 * list through initThemeCardGUID, and the lookup methods return zero or empty values when they are
 * not overridden. GetThemeActionType here matches only three exact GUIDs, one from each of three
 * themes.
 */
namespace GallaNix.GamePlay
{
    using Valdemex.Util;

    public class ThemeCardLogicBase
    {
        public delegate void ActionSFXFinish();

        // コンポジション

        protected Card currentCard;

        // イベント

        public event ThemeCardLogicBase.ActionSFXFinish onActionSFXFinish;

        //
        // メソッド
        //

        public virtual void Initialize()
        {
            // Call this before any lookup; subclasses fill their GUID lists here from the current
            // mask.
            this.initThemeCardGUID();
        }

        public void LoadColorChangeAssets()
        {
            // Registers two preload paths. The method is not virtual, so a same-named method in a
            // subclass does not replace it for calls made through this type.
            SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl("Theme/Common/CarCoveringEffect/ColorChangeEffect/ColorChangeEffect", null);
            SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl("Theme/Common/CarCoveringEffect/ColorChangeEffect/Transition", null);
        }

        protected virtual void loadColorTextures()
        {
        }

        public virtual byte GetIndexOfGuid(ushort _guid)
        {
            return 0;
        }

        public virtual int GetThemeCardsCount()
        {
            return 0;
        }

        public virtual ushort GetCardGUID(int _index)
        {
            return 0;
        }

        public virtual string GetCardPrefabName(CardDef _def)
        {
            return string.Empty;
        }

        protected virtual void initThemeCardGUID()
        {
        }

        public virtual string GetThemeActionType(ushort _cardGUID)
        {
            string result = string.Empty;
            // Compares the whole GUID, unlike the subclasses, which test only its low byte.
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
    }
}
