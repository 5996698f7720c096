/*
 * Backs the avatar picker popup. Clicks pass through SelectedTarget, onUpdateAvatar sends and
 * saves a newly chosen avatar index, and onClickBack closes the popup and fires a one-shot close
 * callback. When onUpdateAvatar is asked to close, it does so before comparing, sending or saving.
 * As a result, the close callback runs while SaveData still holds the previous index.
 */
using UnityEngine;
using System.Collections.Generic;
using UIFramework;
using Valdemex.Util;
using UNOSave;


namespace GallaNix {
	public class ChooseAvatarPopupContext : PopupBaseContext
	{
		
		public delegate void CloseCallBack();
		public CloseCallBack OnCloseCallBack;
		
		public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public override void InitContext( 
                                         eUIViewName _viewName,
                                         GameObject _viewIns,
                                         int _depth,
                                         eViewRenderCamera _renderCamera,
                                         List<EmbeddedViewData> _embeddedViews,
                                         System.Action<eUIViewName> _endOpenHandler,
                                         System.Action<eUIViewName> _endCloseHandler)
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
        
        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject )
        {
            base.OnTouched( _operation, _touchedObject );
            
            if ( _operation == eTouchOperation.Click )
            {
                // Setting and then clearing means observers see each click as a change from null,
                // even a repeated click on the same object.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }
        
        public void onUpdateAvatar(int _avatarIndex, bool _needClose = false)
        {
            if(_needClose)
            {
				onClickBack();
            }
            int l_myIdx = PlaylinkPlayerManager.GetMyAvatarIndex();
            
            // Nothing happens when the chosen index equals the live one from
            // PlaylinkPlayerManager; otherwise the network is told and the index is then written
            // and persisted.
            if (l_myIdx != _avatarIndex)
            {
                SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.MobileSend_SyncPlayerAvatar, _avatarIndex);
                SaveData.Instance.SetValue(SaveDataKeys.PlayerChosenAvatarIndex, _avatarIndex);
                SaveData.Instance.Save();
            }
            
        }

        
        public void onClickBack()
        {

			ClosePopupMe();
			// The callback is cleared after one call, so a caller must assign it again for each
			// opening.
			if (OnCloseCallBack != null)
            {
                OnCloseCallBack();
                OnCloseCallBack = null;
            }
            
        }
		
		
    }
}
