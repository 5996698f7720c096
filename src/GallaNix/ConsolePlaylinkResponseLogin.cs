/*
 * Serializable login reply holding the host's uid (default -1) and name, a platform id, the
 * language and full language list, avatar texture info and the list of player infos.
 */
using System;
using System.Collections.Generic;
using UNO;

namespace GallaNix
{
    [Serializable]
    public class ConsolePlaylinkResponseLogin
    {
        public Int32 HostPlayerUid = -1;
        public String HostPlayerName = String.Empty;
        public String PlatformId = String.Empty;
        //language
        public Int32 Language;
        public SortedList<Int32, String> AllLocalizationLanguages;
        //the data which contains the avatar texture
        public PlaylinkTexture2DInfo TextureInfo;
        public List<PlaylinkPlayerInfo> PlayerInfos;
    }
}
