namespace GallaNix
{
    using System;
    using System.Collections.Generic;
    using GamepadInput;

    // tracking data struct
    [Serializable]
    public class PL_MessageTrackEvent : PL_MessageBase
    {
        public enum eTrackEventName
        {
            eMenuClick = 0, // track the console menu data, which will send the menu data once entering new menu
            eCrash // track play's console crash reason
        }

        /// <summary>
        /// The constructor replaces this with the caller's dictionary, so it can be null if null is
        /// passed.
        /// </summary>
        public Dictionary<String, String> attributes = new Dictionary<string, string>();
        public eTrackEventName trackName;

        public PL_MessageTrackEvent(eTrackEventName _trackName, Dictionary<String, String> _attributes)
        {
            trackName = _trackName;
            attributes = _attributes;
        }
    }
}
