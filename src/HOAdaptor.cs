/*
 * Holds the help-option values as known on the console side: language index, voice, card hint,
 * camera and voice chat values, music and sound volumes, and the two chat feature switches. Init
 * resets them to defaults and builds the language list from LocalizationManager;
 * OnSyncDataFromConsole overwrites them from a received PL_MessageHelpOption. Each option has set,
 * get, set-default and is-default methods. Only music and sound are written to SaveData, and only
 * the language setters change live state, by switching LocalizationManager's current language.
 */
using System.Collections.Generic;
using GallaNix;
using GallaNix.Localization;
using UNOSave;
using Valdemex.Util;

public class HOAdaptor : SimpleSingleton<HOAdaptor>
{
    /// <summary>
    /// Index 0 is the default language; setAudio_LanguageDefault uses the same literal 0.
    /// </summary>
    private const int m_defaultLanguage = 0;

    /// <summary>
    /// Full volume for music and sound; the is-default checks compare floats exactly, which holds
    /// for values set through the default setters.
    /// </summary>
    private const float m_defaultMusic = 1f;
    private const float m_defaultSound = 1f;
    
    private const int m_defaultVoice = 0;              
    private const int m_defaultCardHint = 0;
    private const int m_defaultCameraChat = 0;
    private const int m_defaultVoiceChat = 0;

    /// <summary>
    /// Position-keyed localization keys for the languages, each UI_HELPOPTION_03_LAN_SWITCH_
    /// followed by the upper-cased name with spaces as underscores. Null until Init,
    /// SetAllLocalizationLanguages or OnSyncDataFromConsole fills it.
    /// </summary>
    SortedList<int, string> m_allLocalizationLanguages;

    //数据来源来相关模块的GetAllLanguages()方法
    //console上已经存储的选项值
    int m_consoleSideLanguageValue;
    /// <summary>
    /// Voice, card hint and chat values are plain in-memory ints, changed only by their setters,
    /// Init and OnSyncDataFromConsole.
    /// </summary>
    int m_consoleSideVoiceValue;
    int m_consoleSideCardHintValue;
    int m_consoleSideCameraChatValue;
    int m_consoleSideVoiceChatValue;
    float m_consoleSideMusicValue;
    float m_consoleSideSoundValue;

    //对应的功能开关是否打开
    bool m_consoleSideEnableCameraChat = true;
    /// <summary>
    /// Only Init and OnSyncDataFromConsole change these switches; getEnableVideoChat and
    /// getEnableVoiceChat read them.
    /// </summary>
    bool m_consoleSideEnableVoiceChat = true;


    private delegate void ApplyChatOptionChangeDelegate(int _value, bool validate);

    public HOAdaptor()
    {
        ClassNameTag = "HOAdaptor";
    }

    //======================================
    // interface for GamePadGaia HOMenu
    //======================================

    public SortedList<int, string> GetAllLanguagesLocalizationKey()
    {
        return m_allLocalizationLanguages;
    }

    
    /// <summary>
    /// Returns false only when the value actually changes to 0 while a HOMenuManager instance
    /// exists. Example: old 1, new 0 with the menu present gives false; old 0, new 0 gives true.
    /// </summary>
    private bool ValidateChatOptionChange(int newValue, int oldValue, ApplyChatOptionChangeDelegate callback, bool isVideo)
    {
        bool result = true;
        if (newValue != oldValue && null != HOMenuManager.Instance && newValue == 0)
        {
            result = false;
        }
        return result;
    }

    //====================
    // audio_music
    //====================
    public void setAudio_Music(float _value)
    {
        // Stored first, then written to SaveData and saved at once when SaveData exists; without
        // it the value lives only in memory.
        m_consoleSideMusicValue = _value;
        if (SaveData.Instance != null)
        {
            SaveData.Instance.SetValue(SaveDataKeys.MusicValue, m_consoleSideMusicValue);
            SaveData.Instance.Save();
        }
    }

    public float getAudio_Music()
    {
        return m_consoleSideMusicValue;
    }
    
    public void setAudio_MusicDefault()
    {
        setAudio_Music(m_defaultMusic);
    }

    public bool isAudio_MusicDefault()
    {
        return (m_defaultMusic == getAudio_Music());
    }

    //====================
    // audio_sound
    //====================
    public void setAudio_Sound(float _value)
    {
        m_consoleSideSoundValue = _value;
        if (SaveData.Instance != null)
        {
            SaveData.Instance.SetValue(SaveDataKeys.SoundValue, m_consoleSideSoundValue);
            SaveData.Instance.Save();
        }
    }    

    public float getAudio_Sound()
    {
        return m_consoleSideSoundValue;
    }

    public void setAudio_SoundDefault()
    {
        setAudio_Sound(m_defaultSound);
    }

    public bool isAudio_SoundDefault()
    {
        return (m_defaultSound == getAudio_Sound());
    }

    //====================
    // audio_voice
    //====================
    //1.10 no voice setting now
    public void setAudio_Voice(int _value)
    {
        // Kept in memory only; nothing is written to SaveData.
        m_consoleSideVoiceValue = _value;
    }

    public int getAudio_Voice()
    {
        return m_consoleSideVoiceValue;
    }

    public void setAudio_VoiceDefault()
    {
        setAudio_Voice(m_defaultVoice);
    }

    public bool isAudio_VoiceDefault()
    {
        return (m_defaultVoice == getAudio_Voice());
    }

    //====================
    // Card_Hint
    //====================    
    public void setCard_Hint(int _value)
    {
        m_consoleSideCardHintValue = _value;
    }

    public int getCard_Hint()
    {
        return m_consoleSideCardHintValue;
    }

    public void setCard_HintDefault()
    {
        setCard_Hint(m_defaultCardHint);
    }

    public bool isCard_HintDefault()
    {
        return (m_defaultCardHint == getCard_Hint());
    }

    //========================
    // audio_voice_chat_enable
    //========================
    public void setAudio_VoiceChatEnable(int _value)
    {
        // Goes through the Impl with validate left false; the Impl just stores the value.
        setAudio_VoiceChatEnableImpl(_value);
    }

    void setAudio_VoiceChatEnableImpl(int _value, bool validate = false)
    {        
        m_consoleSideVoiceChatValue = _value;
    }

    public int getAudio_VoiceChatEnable()
    {
        return m_consoleSideVoiceChatValue;
    }

    public void setAudio_VoiceChatEnableDefault()
    {
        setAudio_VoiceChatEnable(m_defaultVoiceChat);
    }

    public bool isAudio_VoiceChatEnableDefault()
    {
        return (m_defaultVoiceChat == getAudio_VoiceChatEnable());
    }

    //========================
    // audio_language
    //========================
    public void setAudio_Language(int _value)
    {
        // The index is stored first, then looked up in m_allLocalizationLanguages, whose indexer
        // throws KeyNotFoundException for an index it lacks. Each LocalizationManager language is
        // turned into a key the way Init builds them; a language named English gives
        // UI_HELPOPTION_03_LAN_SWITCH_ENGLISH. The first match becomes CurrentLanguage; if none
        // matches only the index changes.
        m_consoleSideLanguageValue = _value;
        List<Language> Languages = LocalizationManager.Instance.GetAllLanguages();
        string str = m_allLocalizationLanguages[_value];
        for (int i = 0; i < Languages.Count; i++ )
        {
            string _key = "UI_HELPOPTION_03_LAN_SWITCH_" + Languages[i].Name.Replace(' ', '_').ToUpper();
            if(_key == str)
            {                
                LocalizationManager.Instance.CurrentLanguage = Languages[i].Name;
                break;
            }
        }
    }

    
    /// <summary>
    /// Same as setAudio_Language, but reports whether the language really changed: true only when a
    /// match is found and its name differs from the current one ignoring case.
    /// </summary>
    public bool setAudioLanguage(int _value)
    {
        m_consoleSideLanguageValue = _value;
        List<Language> Languages = LocalizationManager.Instance.GetAllLanguages();
        string str = m_allLocalizationLanguages[_value];
        bool _needReloadLocalizedTip = false;
        for (int i = 0; i < Languages.Count; i++)
        {
            string _key = "UI_HELPOPTION_03_LAN_SWITCH_" + Languages[i].Name.Replace(' ', '_').ToUpper();
            if (_key == str)
            {
                if (LocalizationManager.Instance.CurrentLanguage.ToLower() != Languages[i].Name.ToLower())
                {
                    _needReloadLocalizedTip = true;
                }
                LocalizationManager.Instance.CurrentLanguage = Languages[i].Name;
                break;
            }
        }
        return _needReloadLocalizedTip;
    }

    public int getAudio_Language()
    {
        return m_consoleSideLanguageValue;
    }

    public void setAudio_LanguageDefault()
    {

        // Going through setAudio_Language means the default also switches CurrentLanguage, not
        // just the stored index.
        setAudio_Language(0);
    }

    public bool isAudio_LanguageDefault()
    {
        return m_defaultLanguage == getAudio_Language();
    }


    //============================================
    // video_enable_camera
    //============================================
    public void setVideo_EnableCamera(int _value)
    {
        setVideo_EnableCameraImpl(_value);
    }

    void setVideo_EnableCameraImpl(int _value, bool validate = false)
    {               
        m_consoleSideCameraChatValue = _value;
    }

    public int getVideo_EnableCamera()
    {
        return m_consoleSideCameraChatValue;
    }

    public void setVideo_EnableCameraDefault()
    {
        setVideo_EnableCamera(m_defaultCameraChat);
    }

    public bool isVideo_EnableCameraDefault()
    {
        return (m_defaultCameraChat == getVideo_EnableCamera());
    }

    public void Init()
    {
        // m_consoleSideLanguageValue is not reset here; it changes only when a language is flagged
        // Master, the last such one winning.
        m_consoleSideVoiceValue = m_defaultVoice;
        m_consoleSideCardHintValue = m_defaultCardHint;
        m_consoleSideCameraChatValue = m_defaultCameraChat;
        m_consoleSideVoiceChatValue = m_defaultVoiceChat;
        m_consoleSideMusicValue = m_defaultMusic;
        m_consoleSideSoundValue = m_defaultSound;
        m_consoleSideEnableCameraChat = true;
        m_consoleSideEnableVoiceChat = true;

        // The list is reused when present, so anyone holding it from
        // GetAllLanguagesLocalizationKey sees it cleared and refilled.
        if (m_allLocalizationLanguages == null)
        {
            m_allLocalizationLanguages = new SortedList<int, string>();
        }
        else
        {
            m_allLocalizationLanguages.Clear();
        }


        List<Language> localizationLanguages = LocalizationManager.Instance.GetAllLanguages();
        
        for (int i = 0; i < localizationLanguages.Count; ++i)
        {
            if (localizationLanguages[i].Master)
            {
                m_consoleSideLanguageValue = i;
            }

            string lan = localizationLanguages[i].Name.Replace(' ', '_');
            lan = "UI_HELPOPTION_03_LAN_SWITCH_" + lan.ToUpper();
            // Keys are positions in GetAllLanguages' order, so a language index is also a position
            // in that list.
            m_allLocalizationLanguages.Add(i, lan);
        }

        
        // Only the volumes reach SaveData; the other defaults stay in memory.
        if (SaveData.Instance != null)
        {
            SaveData.Instance.SetValue(SaveDataKeys.MusicValue, m_consoleSideMusicValue);
            SaveData.Instance.SetValue(SaveDataKeys.SoundValue, m_consoleSideSoundValue);
            SaveData.Instance.Save();
        }
    }

    public void SetAllLocalizationLanguages(SortedList<int, string> _allLocalizationLanguages)
    {
        m_allLocalizationLanguages = _allLocalizationLanguages;
    }

    public void OnSyncDataFromConsole(PL_MessageHelpOption _data)
    {
        // The list is replaced before setAudio_Language runs, because that call looks the received
        // language index up in it.
        m_allLocalizationLanguages = _data.AllLocalizationLanguages;

        setAudio_Language(_data.CurrentLanguageValue);

        m_consoleSideVoiceValue = _data.CurrentUNOVoiceValue;
        m_consoleSideCardHintValue = _data.CurrentUNOCardHintValue;
        m_consoleSideCameraChatValue = _data.CurretnCameraChatValue;
        m_consoleSideVoiceChatValue = _data.CurrentVoiceChatValue;

        m_consoleSideMusicValue = _data.CurretnMusicValue;
        m_consoleSideSoundValue = _data.CurrentSoundValue;

        m_consoleSideEnableCameraChat = _data.IsEnableCameraChat;
        m_consoleSideEnableVoiceChat = _data.IsEnableVoiceChat;

        // As in Init, only the synced volumes are persisted.
        if (SaveData.Instance != null)
        {
            SaveData.Instance.SetValue(SaveDataKeys.MusicValue, m_consoleSideMusicValue);
            SaveData.Instance.SetValue(SaveDataKeys.SoundValue, m_consoleSideSoundValue);
            SaveData.Instance.Save();
        }
    }

    public bool getEnableVideoChat()
    {
        return m_consoleSideEnableCameraChat;
    }

    public bool getEnableVoiceChat()
    {
        return m_consoleSideEnableVoiceChat;
    }
}
