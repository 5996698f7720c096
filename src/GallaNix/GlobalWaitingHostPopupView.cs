/*
 * Waiting-room popup where the local player toggles ready status and opens customization, with the
 * buttons kept in step with PlaylinkPlayerManager's ready state. InitView subscribes updateButton
 * to PlaylinkReadyStatusChangedEvent, and OnDestroy unsubscribes it, so ready changes from other
 * sources also refresh the buttons. CloseWithAnimation closes at once when the object is inactive,
 * or plays the "end" trigger and closes after 0.25 seconds. m_isClosed prevents a second animated
 * close and makes a later OnEnable close the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using Valdemex.Util;
using Valdemex.Components;

namespace GallaNix
{
	public class GlobalWaitingHostPopupView : PopupBaseView<GlobalWaitingHostPopupContext>
	{
		public PlaylinkPlayerInfoView m_PlayerInfoView = null;

		public GameObject m_ReadyIcon = null;

		public GameObject m_CustomizationButton = null;

		public GameObject m_ReadyButton = null;

		public GameObject m_CancelReadyButton = null;

		public Animator m_ColorCardAnimator = null;

		/// <summary>
		/// Set only by CloseWithAnimation; it stays true once set.
		/// </summary>
		public bool m_isClosed = false;

		ChildrenPopupManager m_childrenPopupManager = new ChildrenPopupManager();

		public override void InitView(eUIViewName _viewName, 
			int _depth, 
			eViewRenderCamera _renderCamera,
			AfterOpenViewHandler _openHandler, 
			AfterCloseViewHandler _closeHandler,
			ButtonPressedHandler _btnPressedHandler) 
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			base.binder.Add("SelectedTarget", onButtonClicked);

			registerUpdateReadyEvent();

			updatePlayerInfo();
			updateButton();
		}

		protected override void OnDestroy()
        {
            // Unsubscribing comes before base.OnDestroy, so the event no longer calls updateButton
            // on a destroyed view.
            unregisterUpdateReadyEvent();
			m_childrenPopupManager.ClearAllPopup();

            base.OnDestroy();
        }

        public override void OnShow()
		{
			base.OnShow();
			m_ColorCardAnimator.SetTrigger("start");
		}

        /// <summary>
        /// Covers a close requested while the object was inactive: enabling it again closes the
        /// popup immediately.
        /// </summary>
        protected virtual void OnEnable()
		{
			if (m_isClosed)
			{
				(BingdingContext as GlobalWaitingHostPopupContext).ClosePopupMe();
			}
		}

		private void updatePlayerInfo()
		{
			if(null != m_PlayerInfoView)
			{
				// Shows the local player as a human, identified by the network manager's SelfUId,
				// with UseForOnline off.
				PlayerDef playerDef = new PlayerDef();
				playerDef.PlayerUid = SimpleSingleton<NetworksManager>.Instance.SelfUId;
				playerDef.Type = PlayerDef.PlayerType.Human;

				m_PlayerInfoView.PlayerDef = playerDef;
				m_PlayerInfoView.UseForOnline = false;
			}
		}

		private void onButtonClicked(UnityEngine.GameObject _oldValue, UnityEngine.GameObject _newValue)
		{
			if(null != _newValue)
			{
				if (_newValue == m_CustomizationButton)
				{
					// Opens at depth 10 with ButtonMode(false) and is tracked so OnDestroy clears
					// it.
					ChooseAvaChangeNamePopupContext popup = UIPopupManager.Instance.OpenPopup(eUIViewName.ChooseAvaChangeNamePopupView, 10) as ChooseAvaChangeNamePopupContext;
                    popup.ButtonMode(false);
					m_childrenPopupManager.AddPopup(popup);
				}
				else if (_newValue == m_ReadyButton)
				{
					PlaylinkPlayerManager.Instance.SelfPlayerReady();

					// The buttons are refreshed right away from SelfPlayerIsReady, independent of
					// the status event.
					updateButton(null);
				}
				else if (_newValue == m_CancelReadyButton)
				{
					PlaylinkPlayerManager.Instance.SelfPlayerCancelReady();

					updateButton(null);
				}
			}
		}

        public void registerUpdateReadyEvent()
        {
            EventManager.Instance.Subscribe(new PlaylinkReadyStatusChangedEvent(), updateButton);
        }

        public void unregisterUpdateReadyEvent()
        {
            EventManager.Instance.Unsubscribe(new PlaylinkReadyStatusChangedEvent(), updateButton);
        }

		/// <summary>
		/// The event argument is ignored; the default null lets it be called directly. When ready,
		/// the cancel button and ready icon show, and customization is dimmed to half alpha with
		/// its collider off so it cannot be clicked. Otherwise everything is restored.
		/// </summary>
		void	updateButton(EventBase _evt = null)
		{
			if (PlaylinkPlayerManager.Instance.SelfPlayerIsReady())
			{
				m_ReadyButton.SetActive(false);
				m_CancelReadyButton.SetActive(true);
				m_ReadyIcon.SetActive(true);

			 	m_CustomizationButton.GetComponent<BoxCollider>().enabled = false;
				m_CustomizationButton.GetComponent<UISprite>().alpha = 0.5f;
			}
			else
			{
				m_ReadyButton.SetActive(true);
				m_CancelReadyButton.SetActive(false);
				m_ReadyIcon.SetActive(false);

				// Below code is to recover customization 
				m_CustomizationButton.SetActive(true);
				m_CustomizationButton.GetComponent<BoxCollider>().enabled = true;
				m_CustomizationButton.GetComponent<UISprite>().alpha = 1f;
			}
		}

		public void CloseWithAnimation()
		{
			// A coroutine cannot be started on an inactive GameObject, so this path skips the
			// animation and closes right away.
			if(!gameObject.activeSelf)
			{
				// We are in some process we do not need to show animation
				m_isClosed = true;
				(BingdingContext as GlobalWaitingHostPopupContext).ClosePopupMe();
				(BingdingContext as GlobalWaitingHostPopupContext).onDoClose();
			}
			else if(!m_isClosed)
			{
				m_isClosed = true;
				m_ColorCardAnimator.SetTrigger("end");

				// After 0.25 seconds for the "end" animation, closeImp calls ClosePopupMe and then
				// onDoClose on the context.
				StartCoroutine( closeImp() );
			}
		}

		private	IEnumerator closeImp()
		{
			yield return new WaitForSeconds(0.25f);
			
			(BingdingContext as GlobalWaitingHostPopupContext).ClosePopupMe();
			(BingdingContext as GlobalWaitingHostPopupContext).onDoClose();

			yield break;
		}
		
		/// <summary>
		/// Left empty so the base show animation is not played; the color card animation starts
		/// from OnShow instead.
		/// </summary>
		protected override void showWithAni()
		{

		}
	}
}
