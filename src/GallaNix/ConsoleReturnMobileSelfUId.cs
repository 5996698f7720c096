/*
 * Serializable payload returning a mobile player's uid and whether a hotspot is open.
 */
using System;

namespace GallaNix
{
    [System.Serializable]
    public class ConsoleReturnMobileSelfUId
    {
        public Int32 PlayerUid;
        public Boolean IsOpenHotspot;

        public ConsoleReturnMobileSelfUId()
        {
                
        }
    }
}
