/*
 * Popup shown while the PlayLink instance searches for consoles over UDP. Opening it attaches
 * onListPS4 and starts the UDP search. The first non-empty list closes the popup and goes to
 * OnFoundGame. onTimeOut is called from outside; it closes the popup and raises OnTimeOut. Close
 * stops UDP and detaches the handler.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using Valdemex.Util;
using UnityEngine.SceneManagement;

namespace GallaNix
{
    public class SearchPs4PopupContext : PopupBaseContext
    {
        public delegate void FoundGame(List<ConsoleSystemInfo> _ps4List);
        public delegate void TimeOut();

        public SearchPs4PopupContext.FoundGame OnFoundGame;
        public SearchPs4PopupContext.TimeOut OnTimeOut;

        public SearchPs4PopupContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            // The handler is attached before InitUdpSoket, so a list reported from inside that
            // call is not missed.
            SimpleSingleton<PlayLink>.Instance.OnListPS4 += this.onListPS4;
            SimpleSingleton<PlayLink>.Instance.InitUdpSoket();

        }

        private void onListPS4(List<ConsoleSystemInfo> _ps4List)
        {
            // Null or empty lists are ignored and the popup stays open, waiting for a later list
            // or a timeout. A list of two consoles closes it and passes both on.
            if(null != _ps4List && _ps4List.Count > 0)
            {
                ClosePopupMe();
                if (OnFoundGame != null)
                {
                    OnFoundGame(_ps4List);
                }
            }
        }

        public void onTimeOut()
        {
            // A timeout closes the popup whether or not a listener is set.
            ClosePopupMe();
            if(OnTimeOut != null)
            {
                OnTimeOut();
            }
        }

        public override void Close()
        {
            base.Close();
            // This undoes both steps of InitContext: it stops the UDP search and then removes the
            // list handler, so no later list reaches a closed popup.
            SimpleSingleton<PlayLink>.Instance.StopUdp();
            SimpleSingleton<PlayLink>.Instance.OnListPS4 -= this.onListPS4;
        }

    }

}
