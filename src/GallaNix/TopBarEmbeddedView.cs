/*
 * Runs the top bar icons: news, player card, friends, hotspot info and email. A click arrives
 * through the context's SelectedTarget and is turned into an IconType, which is passed once to the
 * IconInfo's callback. The hotspot button shows only while PlaylinkPlayerManager reports an open
 * hotspot. Until the player taps it, an Animator trigger plays a tip animation, with the seen
 * state kept in SaveData as IsShowedHotspot. Hotspot-status and host-player events are subscribed
 * in InitView and unsubscribed in CloseView, and both refresh the buttons.
 */
using System;
using System.Collections;
using UnityEngine;
using Valdemex.Util;
using Valdemex.Components;
using UNOSave;

namespace GallaNix
{
    public class TopBarEmbeddedView : UIFramework.BaseView<TopBarEmbeddedContext>
    {
        public GameObject News;
        public GameObject PlayerCard;
        public GameObject Friends;
        public GameObject HotspotInfoButton;
        public GameObject EmailInfoButton;
        public UILabel NewsNumber;
        public UILabel NewsPreview;

        /// <summary>
        /// Non-null only while ProcessTargetClicked is running; a new click stops it and resets the
        /// icon scales.
        /// </summary>
        private Coroutine m_clickEffectCoroutine = null;

        public override void InitView(UIFramework.eUIViewName _viewName, int _depth, UIFramework.eViewRenderCamera _renderCamera, UIFramework.AfterOpenViewHandler _openHandler, UIFramework.AfterCloseViewHandler _closeHandler, UIFramework.ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            binder.Add<TopBarEmbeddedContext.IconInfo>("SelectedTarget", OnTopBarClicked);

            // CloseView unsubscribes the same event types and handlers; both pairs need to stay
            // matched.
            SimpleSingleton<EventManager>.Instance.Subscribe(new HotspotStatusChangedEvent(), onUpdateHotspotInfoButton);
            SimpleSingleton<EventManager>.Instance.Subscribe(new HostPlayerChangedEvent(), onHostPlayerChangedHandler);

            initHotspotAni();
            refreshView();
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Re-checks the hotspot status each time the object becomes active.
        /// </summary>
        private void OnEnable()
        {
            onUpdateHotspotInfoButton();
        }

        public override void OnShow()
        {
            refreshView();
            base.OnShow();
        }

        public override void CloseView()
        {
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new HotspotStatusChangedEvent(), onUpdateHotspotInfoButton);
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new HostPlayerChangedEvent(), onHostPlayerChangedHandler);
            base.CloseView();
        }

        private void initHotspotAni()
        {
            bool isShow = (bool)SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.IsShowedHotspot, false);
        }

        /// <summary>
        /// Ignores an IconInfo with no target or no callback. Any running click-effect coroutine is
        /// stopped and the scales reset before the new click is handled directly.
        /// </summary>
        private void OnTopBarClicked(TopBarEmbeddedContext.IconInfo _oldValue, TopBarEmbeddedContext.IconInfo _newValue)
        {
            if (_newValue.TargetObject != null && _newValue.TargetCallBack != null)
            {
                if (m_clickEffectCoroutine != null)
                {
                    StopCoroutine(m_clickEffectCoroutine);
                    m_clickEffectCoroutine = null;
                    Reset();
                }
                onClick(_newValue);
            }
        }

        /// <summary>
        /// Plays the icon's TweenScale forward, waits 0.15 s, restores scale 1 and clears the
        /// coroutine field, then dispatches the click.
        /// </summary>
        private IEnumerator ProcessTargetClicked(TopBarEmbeddedContext.IconInfo _target)
        {
            _target.TargetObject.transform.GetComponent<TweenScale>().PlayForward();

            yield return new WaitForSeconds(0.15f);
            _target.TargetObject.transform.localScale = Vector3.one;
            m_clickEffectCoroutine = null;

            onClick(_target);
        }

        /// <summary>
        /// Maps the clicked object to an icon type; any other object yields eUnknown. The callback is
        /// cleared after use, so one IconInfo fires at most once.
        /// </summary>
        private void onClick(TopBarEmbeddedContext.IconInfo _target)
        {
            if (_target.TargetCallBack != null)
            {
                UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                var type = _target.TargetObject == News ? TopBarEmbeddedContext.IconType.eNews :
                        _target.TargetObject == PlayerCard ? TopBarEmbeddedContext.IconType.ePlayerCard :
                        _target.TargetObject == HotspotInfoButton ? TopBarEmbeddedContext.IconType.eHotspot :
                        _target.TargetObject == EmailInfoButton ? TopBarEmbeddedContext.IconType.eEmail :
                        _target.TargetObject == Friends ? TopBarEmbeddedContext.IconType.eFriends :
                        TopBarEmbeddedContext.IconType.eUnknown;
                // Tapping the hotspot button ends the tip animation and saves IsShowedHotspot, so
                // onUpdateHotspotInfoButton no longer starts the tip.
                if (type == TopBarEmbeddedContext.IconType.eHotspot)
                {
                    hideHotspotInfoTipsAnimation();
                    SimpleSingleton<SaveData>.Instance.SetValue(SaveDataKeys.IsShowedHotspot, true);
                    SimpleSingleton<SaveData>.Instance.Save();
                }
                _target.TargetCallBack.Invoke(type);
                _target.TargetCallBack = null;
            }
        }

        /// <summary>
        /// Restores the scale that a click tween may have left on News, PlayerCard and Friends.
        /// </summary>
        private void Reset()
        {
            News.transform.localScale = Vector3.one;
            PlayerCard.transform.localScale = Vector3.one;
            Friends.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// News and PlayerCard are shown and Friends is hidden on every refresh, after the hotspot
        /// button is re-evaluated.
        /// </summary>
        private void refreshView()
        {
            onUpdateHotspotInfoButton();
            News.SetActive(true);
            PlayerCard.SetActive(true);
            Friends.SetActive(false);
        }

        private void onHostPlayerChangedHandler(EventBase _evt)
        {
            refreshView();
        }

        /// <summary>
        /// _evt defaults to null so OnEnable and refreshView can call this directly; the event
        /// payload is not read.
        /// </summary>
        private void onUpdateHotspotInfoButton(EventBase _evt = null)
        {
            if (SimpleSingleton<PlaylinkPlayerManager>.Instance.IsOpenHotspot)
            {
                bool isShow = (bool)SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.IsShowedHotspot, false);
                if(!isShow)
                    showHotspotInfoTipsAnimation();
                HotspotInfoButton.SetActive(true);
            }
            else
                HotspotInfoButton.SetActive(false);
        }

        /// <summary>
        /// Fires the Animator trigger "start" on this object; hideHotspotInfoTipsAnimation fires
        /// "begin".
        /// </summary>
        private void showHotspotInfoTipsAnimation()
        {
            gameObject.GetComponent<Animator>().SetTrigger("start");
        }

        private void hideHotspotInfoTipsAnimation()
        {
            gameObject.GetComponent<Animator>().SetTrigger("begin");
        }

    }
}
