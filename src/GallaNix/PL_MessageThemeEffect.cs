/*
 * Serializable theme-effect message holding an effect and its operation, which is eEnd by default.
 */
namespace GallaNix
{
    using System;
    using GamepadInput;

    [Serializable]
    public class PL_MessageThemeEffect : PL_MessageBase
    {
        public EThemeEffect effect;
        public EThemeEffectOper effectOper = EThemeEffectOper.eEnd;
    }
}
