using System;

namespace GallaNix
{
    /// <summary>
    /// Message id of the console's saved language, by its MessageId number (the one numbering
    /// phone and console share).
    /// </summary>
    public static class MessageTypes
    {
        public const UInt16 CONSOLE_SAVE_LANGUAGE = (UInt16)MessageId.SyncConsoleSavedLanguage;
    }
}
