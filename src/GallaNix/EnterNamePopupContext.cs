/*
 * Backs the name entry popup. onUpdateName syncs a changed name over the network and saves it, and
 * onClickBack closes the popup and runs a one-shot close callback. With _needClose set, closing
 * and the callback happen first, before the name is compared or saved. This means the callback
 * still sees the old saved name.
 */
using UnityEngine;
using System.Collections.Generic;
using UIFramework;
using Valdemex.Util;
using UNOSave;

namespace GallaNix {
	public class EnterNamePopupContext : PopupBaseContext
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
            
            // Clears any leftover selection from a previous use of this context.
            SelectedTarget.Value = null;
        }
        
        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject )
        {
            base.OnTouched( _operation, _touchedObject );
            
            if ( _operation == eTouchOperation.Click )
            {
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }
        
        public void onUpdateName(string _name, bool _needClose = false)
        {
            if(_needClose)
            {
                onClickBack();
            }
            // save change to local
            string oldName = SaveData.Instance.GetValue(SaveDataKeys.PlayerEnterName, null) as string;
            
            // The null that SaveData returns when no name was stored never equals a non-null name,
            // so the first entry is always synced; an identical name is skipped.
            if(oldName != _name)
            {
                // The name is sent before it is saved locally.
                SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.MobileSend_SyncPlayerName, _name);
                SaveData.Instance.SetValue(SaveDataKeys.PlayerEnterName, _name);
                SaveData.Instance.Save();
            }
        }
        
        public void onClickBack()
        {
            ClosePopupMe();
            // Clearing the callback after the call keeps it from firing on a later close unless it
            // is reassigned.
            if (OnCloseCallBack != null)
            {
                OnCloseCallBack();
                OnCloseCallBack = null;
            }
        }
		
		
    }
}
