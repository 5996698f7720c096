using System;
using System.Collections.Generic;
using UNO;

namespace GallaNix
{
    /// <summary>
    /// Theme state sent as dictionaries keyed by theme; theme view state is keyed by string.
    /// </summary>
    [Serializable]
    public class PL_MessageSyncDLCItemInfo : PL_MessageBase
    {
        /// <summary>
        /// sync all DLC's isActive
        /// </summary>
        public Dictionary<Theme_Enum, Boolean> ActiveThemes;

        /// <summary>
        /// sync all DLC's licensed
        /// </summary>
        public Dictionary<Theme_Enum, Boolean> ThemeLicensed;

        /// <summary>
        /// sync all DLC's Is View
        /// </summary>
        public Dictionary<String, Boolean> DLCThemeViewStats;
    }
}
