namespace GallaNix
{
    using System;
    using System.Collections.Generic;
    using GamepadInput;
    using UNO;

    /// <summary>
    /// The console's theme card data and buy state, with the selected card; -1 means none is
    /// selected.
    /// </summary>
    [Serializable]
    public class PL_MessageThemePicker : PL_MessageBase
    {
        /// <summary>
        /// all DLC Theme cards Info, which as the newest data from console, not from mobile
        /// </summary>
        public Dictionary<Theme_Enum, Byte> ConsoleThemeCardsData;

        /// <summary>
        /// the buy state of theme cards
        /// </summary>
        public Dictionary<Theme_Enum, Byte> ThemeBoughtState;

        /// <summary>
        /// current select Theme Card Index
        /// </summary>
        public Int32 CurrentSelectThemeCardIndex = -1;

        public PL_MessageThemePicker(Dictionary<Theme_Enum, Byte> _consoleData, Dictionary<Theme_Enum, Byte> _buy, Int32 _index, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0, Single _YOffset = 0)
            : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            ConsoleThemeCardsData = _consoleData;
            ThemeBoughtState = _buy;
            CurrentSelectThemeCardIndex = _index;
        }
    }
}
