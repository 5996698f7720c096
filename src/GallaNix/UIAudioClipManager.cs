/*
 * Plays UI sounds through one AudioSource, so a new clip replaces the one playing. Enum sounds are
 * loaded from Resources on first use and cached. The path overload loads each time without
 * caching. Both return early when the saved sound value is 0 or less, and use 100 when no value is
 * saved.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GallaNix
{
    public class UIAudioClipManager : MonoBehaviour
    {

        protected static UIAudioClipManager _instance;
        public AudioSource m_AudioSource;

        private Dictionary<UI_AUDIO_CLIP_TYPE, AudioClip> audioClips = new Dictionary<UI_AUDIO_CLIP_TYPE, AudioClip>();

        #region properties
        public static UIAudioClipManager Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion

        protected void Awake()
        {
            _instance = this;
        }

        void OnDestroy()
        {
            _instance = null;
        }

        public void PlayAudioClip(UI_AUDIO_CLIP_TYPE _type)
        {
            if( Valdemex.Util.SimpleSingleton<UNOSave.SaveData>.Instance != null)
            {
                // The saved value is unboxed to float, so it must be stored as a float.
                float volumn = (float)Valdemex.Util.SimpleSingleton<UNOSave.SaveData>.Instance.GetValue(UNOSave.SaveDataKeys.SoundValue, 100.0f);
                if(volumn <= 0.0f)
                {
                    return;
                }
            }

            AudioClip clip = getAudioClip(_type);
            if (null != clip)
            {
                m_AudioSource.clip = clip;
                m_AudioSource.Play();
            }
        }

        public void PlayAudioClip(string _soundPath)
        {
            if( Valdemex.Util.SimpleSingleton<UNOSave.SaveData>.Instance != null)
            {
                float volumn = (float)Valdemex.Util.SimpleSingleton<UNOSave.SaveData>.Instance.GetValue(UNOSave.SaveDataKeys.SoundValue, 100.0f);
                if(volumn <= 0.0f)
                {
                    return;
                }
            }
            // Loaded on every call; nothing is cached for path-based sounds.
            AudioClip clip = (AudioClip)Resources.Load(_soundPath, typeof(AudioClip)); 
            if (null != clip)
            {
                m_AudioSource.clip = clip;
                m_AudioSource.Play();
            }
        }

        /// <summary>
        /// Destroys the cached clip objects as well as emptying the table.
        /// </summary>
        public void ClearAllAudioClips()
        {
            foreach (KeyValuePair<UI_AUDIO_CLIP_TYPE, AudioClip> pair in audioClips)
            {
                GameObject.Destroy(pair.Value);
            }
            audioClips.Clear();
        }

        private AudioClip getAudioClip(UI_AUDIO_CLIP_TYPE _type)
        {
            AudioClip clip = null;
            clip = getAudioClipFromDictionary(_type);
            if (null == clip)
            {
                clip = createAudioClip(_type);
            }
            return clip;
        }

        private AudioClip getAudioClipFromDictionary(UI_AUDIO_CLIP_TYPE _type)
        {
            AudioClip clip = null;
            if (audioClips.ContainsKey(_type))
            {
                clip = audioClips[_type];
            }
            return clip;
        }

        /// <summary>
        /// Types without a mapped path return null and are not cached, so they are tried again on
        /// each call.
        /// </summary>
        private AudioClip createAudioClip(UI_AUDIO_CLIP_TYPE _type)
        {
            AudioClip clip = null;
            switch (_type)
            {
                case UI_AUDIO_CLIP_TYPE.eCancel:
                    clip = (AudioClip)Resources.Load("Sound/UI_Common_Cancel", typeof(AudioClip));
                    break;
                case UI_AUDIO_CLIP_TYPE.eComfirm:
                    clip = (AudioClip)Resources.Load("Sound/UI_Common_Confirm", typeof(AudioClip));
                    break;
                case UI_AUDIO_CLIP_TYPE.ePopOut:
                    clip = (AudioClip)Resources.Load("Sound/UI_Common_PopOut", typeof(AudioClip));
                    break;
                case UI_AUDIO_CLIP_TYPE.eTap:
                    clip = (AudioClip)Resources.Load("Sound/UI_Common_Tab", typeof(AudioClip));
                    break;
                default:
                    break;
            }
            
            if (null != clip)
            {
                // Add runs only after the table lookup missed, so the key is not already present.
                audioClips.Add(_type, clip);
            }

            return clip;
        }
    }
}
