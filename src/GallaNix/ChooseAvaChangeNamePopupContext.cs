/*
 * Backs a popup where the player changes avatar and name. Clicks are relayed through
 * SelectedTarget, and ButtonMode switches which buttons the view shows. The update methods push a
 * changed avatar index or name to the network and then persist it in SaveData. Both update methods
 * compare against the current value first, so an unchanged choice sends and saves nothing. The
 * back and OK handlers close the popup before running their callback and then clear it, so each
 * callback must be assigned again before the next use.
 */
using UnityEngine;
using System.Collections.Generic;
using UIFramework;
using Valdemex.Util;
using UNOSave;

namespace GallaNix
{
    public class ChooseAvaChangeNamePopupContext : PopupBaseContext
	{
#region tutorial
		/// <summary>
		/// Each callback runs at most once per assignment, because onClickBack or onClickOK sets it
		/// to null after calling it.
		/// </summary>
		public delegate void CancleCallBack();
		public CancleCallBack OnCancleCallBack;
		public delegate void OKCallBack();
		public OKCallBack OnOKCallBack;
#endregion

        /// <summary>
        /// Holds the clicked object only for the moment of a click; OnTouched sets it and resets it
        /// to null straight away, so between clicks it is null.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();
		

        public override void InitContext( 
            eUIViewName _viewName,
            GameObject _viewIns,
            int _depth,
            eViewRenderCamera _renderCamera,
            List<EmbeddedViewData> _embeddedViews,
            System.Action<eUIViewName> _endOpenHandler,
            System.Action<eUIViewName> _endCloseHandler )
        {
            base.InitContext(
                _viewName,
                _viewIns,
                _depth,
                _renderCamera,
                _embeddedViews,
                _endOpenHandler,
                _endCloseHandler
                );
        
            SelectedTarget.Value = null;
        }
        
        public override void OnTouched( eTouchOperation _operation, GameObject _touchedObject )
        {
            base.OnTouched( _operation, _touchedObject );
        
            if ( _operation == eTouchOperation.Click )
            {
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }


       
        // functions:
        public void ButtonMode(bool _ForceModify)
        {
        	// Requires ViewObject to carry a ChooseAvaChangeNamePopupView; if it does not,
        	// GetComponent gives null and the SetActive calls below throw.
        	ChooseAvaChangeNamePopupView _popView = ViewObject.transform.GetComponent<ChooseAvaChangeNamePopupView>();
        	// Forced mode hides the normal done and close buttons and leaves only the separate
        	// forced-mode done button; normal mode is the exact reverse.
        	if (_ForceModify)
        	{
				_popView.m_DoneButton.SetActive(false);
				_popView.m_CloseButton.SetActive(false);
				_popView.DoneButtonInFocrceModify.SetActive(true);
        	}
        	else
        	{
        		_popView.m_DoneButton.SetActive(true);
				_popView.m_CloseButton.SetActive(true);
				_popView.DoneButtonInFocrceModify.SetActive(false);
        	}
        }
        
  
        
        public void onUpdateAvatar(int _avatarIndex)
        {
            // The current index comes from PlaylinkPlayerManager rather than SaveData, so the
            // comparison is against the live player state.
            int l_myIdx = PlaylinkPlayerManager.GetMyAvatarIndex();

            if (l_myIdx != _avatarIndex)
            {
                // The avatar index is sent before it is stored locally.
                SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.MobileSend_SyncPlayerAvatar, _avatarIndex);
                SaveData.Instance.SetValue(SaveDataKeys.PlayerChosenAvatarIndex, _avatarIndex);
                SaveData.Instance.Save();
            }

        }

        public void onUpdateName(string _name)
        {
            // save change to local
            string oldName = SaveData.Instance.GetValue(SaveDataKeys.PlayerEnterName, null) as string;

            // A missing saved name reads as null, so the first name entered is always sent; string
            // != compares contents, so re-entering the same text does nothing.
            if(oldName != _name)
            {
                SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.MobileSend_SyncPlayerName, _name);
                SaveData.Instance.SetValue(SaveDataKeys.PlayerEnterName, _name);
                SaveData.Instance.Save();
            }
        }

		public void onClickBack()
		{
			// Closing happens before the callback runs, and clearing the callback afterwards makes
			// it fire only once for this assignment.
			ClosePopupMe();
			if (OnCancleCallBack != null)
            {
                OnCancleCallBack();
                OnCancleCallBack = null;
            }
		}

		public void onClickOK()
		{
			ClosePopupMe();
			if (OnOKCallBack != null)
            {
                OnOKCallBack();
                OnOKCallBack = null;
            }
		}
    }
}
