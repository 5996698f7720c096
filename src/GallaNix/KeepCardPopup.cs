/*
 * Confirm-or-cancel popup tied to one Card. A tap on the Confirm or Cancel object plays a sound
 * and reports the choice with the stored card through OnPopupChoose. ForceClose then clears the
 * callback, hides the background mask and recycles the object.
 */
using UnityEngine;

namespace GallaNix {
    public class KeepCardPopup : MonoBehaviour {
        public delegate void PopupChoose(bool _confirm, Card _card);
        public PopupChoose OnPopupChoose;

        private Card m_card;
        public Card card {
            set { m_card = value; } get { return m_card; }
        }

        private BgMask m_bgMaskView;
        public BgMask BgMaskView {
            set {
                m_bgMaskView = value;
                if(null != m_bgMaskView) {
                    m_bgMaskView.Show();
                }
            } get {
                return m_bgMaskView;
            }
        }

        /// <summary>
        /// Taps are ignored until a callback is attached. With one attached, a tap on any other
        /// named object still closes the popup, but reports nothing.
        /// </summary>
        public void OnClick(GameTouchAction _touchAction) {
            if(OnPopupChoose != null) {
                switch(_touchAction.gameObject.name) {
                    case "Confirm": {
                        UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
                        OnPopupChoose(true, m_card);
                        break;
                    }
                    case "Cancel": {
                        UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eCancel);
                        OnPopupChoose(false, m_card);
                        break;
                    }
                }

                ForceClose();
            }
        }

        /// <summary>
        /// Clearing the callback first means any later OnClick on this instance does nothing.
        /// </summary>
        public void ForceClose() {
            OnPopupChoose = null;

            if(null != m_bgMaskView) {
                m_bgMaskView.Hide();
            }

            gameObject.Recycle();
        }
    }
}
