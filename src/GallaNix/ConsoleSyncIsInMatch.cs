/*
 * Serializable flag for whether a match is running, plus its online mode.
 */
using System;

namespace GallaNix
{
    [Serializable]
    public class ConsoleSyncIsInMatch
    {
        public Boolean IsInMatch;
        public Int32 OnlineMode;
    }
}
