/*
 * Serializable input message carrying one TitleData plus a count and a number among the titles
 * sent, both Int16 and -1 by default. The constructor sets both and stamps the time through the
 * base.
 */
using System;
using GamepadInput;
using UNO;
using UNO.GamePlay;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageMedal : PL_MessageBase
    {
        public Int16 TotalTitleDataCount = -1;
        public Int16 CurrentTitleDataNum = -1; //是title data index, 不是 pl index
        public TitleData ConsoleTitleData;

        public PL_MessageMedal(TitleData _consoleData, short _dataCount, short _dataNum, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0f, Single _YOffset = 0f)
            : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            ConsoleTitleData = _consoleData;
            TotalTitleDataCount = _dataCount;
            CurrentTitleDataNum = _dataNum;
        }
    }
}
