namespace GallaNix
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Options shown on the console, with the item being worked on and its bar value.
    /// </summary>
    [Serializable]
    public class PL_MessageHelpOption : PL_MessageBase
    {
        public SortedList<Int32, String> AllLocalizationLanguages;//all local languages
        /// <summary>
        /// For each option value, -1 or -1f means not set, so receivers should tell it apart from a
        /// real zero.
        /// </summary>
        public Int32 CurrentLanguageValue = -1; // the curret language option for console to display
        public Single CurretnMusicValue = -1f; // the curret music option for console to display
        public Single CurrentSoundValue = -1f; // the curret sound option for console to display
        public Int32 CurrentUNOVoiceValue = -1; // the curret UNO voice option for console to display
        public Int32 CurrentUNOCardHintValue = -1; // the curret UNO card hint option for console to display
        public Int32 CurrentVoiceChatValue = -1; // the curret voice chat option for console to display
        public Int32 CurretnCameraChatValue = -1; // the curret camera chat option for console to display
        /// <summary>
        /// -1 means no operation; the meaning of other values lies with the sender and receiver.
        /// </summary>
        public Int32 CurrentOperation = -1;
        public String CurrentOperateObjName;
        /// <summary>
        /// -1f means no progress bar value is sent.
        /// </summary>
        public Single CurrentProgressBarValue = -1f;
        public Boolean IsEnableCameraChat=false;
        public Boolean IsEnableVoiceChat = false;

		public PL_MessageHelpOption()
		{
            AllLocalizationLanguages = null;
            CurrentLanguageValue = -1;
            CurretnMusicValue = -1f;
            CurrentSoundValue = -1f;
            CurrentUNOVoiceValue = -1;
            CurrentUNOCardHintValue = -1;
            CurrentVoiceChatValue = -1;
            CurretnCameraChatValue = -1;
            CurrentOperation = -1;
            CurrentOperateObjName = null;
            CurrentProgressBarValue = -1f;
            IsEnableCameraChat = false;
            IsEnableVoiceChat = false;
		}
    }
}
