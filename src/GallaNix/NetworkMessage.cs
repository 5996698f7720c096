using System;

namespace GallaNix
{
    /// <summary>
    /// Message id of the console's medal and title data, by its MessageId number (the one
    /// numbering phone and console share).
    /// </summary>
    public static class NetworkMessage
    {
        public const UInt16 NPS_TITLE_DATA_SYNC = (UInt16)MessageId.SyncMedalData;
    }
}
