/*
 * Serializable tutorial message with a step number, a delay and a UInt16 choice card list.
 */
using System;
using System.Collections.Generic;
using GamepadInput;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageTutorialStep : PL_MessageBase
    {
        public int curStep;
        public float delay;
        public List<UInt16> choiceCards;
    }
}
