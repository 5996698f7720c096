/*
 * Waiting popup that shows the info of the player whose uid is NetworksManager's SelfUId, plus a
 * look-up-to-TV hint. The hint's type follows the context's CurrentPopupType. The hint is reset to
 * eNone on init and hidden on destroy, and Unknown values are ignored. The opening animation and
 * escape listener hooks of the base popup are overridden with empty bodies.
 */
using UnityEngine;
using System;
using Valdemex.Util;

namespace GallaNix
{
    public class WaitingHostPopupView : UIFramework.PopupBaseView<WaitingHostPopupContext>
    {
        public PlaylinkPlayerInfoView m_PlayerInfoView;
        public LookUpToTV m_LookUpToTV;

        public override void InitView(UIFramework.eUIViewName _viewName, int _depth, UIFramework.eViewRenderCamera _renderCamera, UIFramework.AfterOpenViewHandler _openHandler, UIFramework.AfterCloseViewHandler _closeHandler, UIFramework.ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            binder.Add<LOOKUP_TV_TYPE>("CurrentPopupType", OnPopupTypeChanged);

            if(null != m_LookUpToTV)
                m_LookUpToTV.Show(LOOKUP_TV_TYPE.eNone);

            updatePlayerInfo();
        }

        private void updatePlayerInfo()
        {
            if(null != m_PlayerInfoView)
            {
                // Builds a Human PlayerDef for SelfUId; assigning it to PlayerDef hands it to the
                // info view.
                PlayerDef otherPlayer = new PlayerDef();
                otherPlayer.PlayerUid = SimpleSingleton<NetworksManager>.Instance.SelfUId;
                otherPlayer.Type = PlayerDef.PlayerType.Human;
                m_PlayerInfoView.PlayerDef = otherPlayer;
            }
        }

        protected override void OnDestroy()
        {
            if (null != m_LookUpToTV)
                m_LookUpToTV.Hide();
            base.OnDestroy();
        }

        protected override void showWithAni()
        {

        }

        private void OnPopupTypeChanged(LOOKUP_TV_TYPE _oldValue, LOOKUP_TV_TYPE _newValue)
        {
            if(null != m_LookUpToTV)
            {
                // Unknown leaves the hint showing whatever it showed before.
                if(_newValue != LOOKUP_TV_TYPE.Unknown)
                    m_LookUpToTV.Show(_newValue);
            }
        }

        /// <summary>
        /// Empty overrides: this popup registers and removes no escape listener of its own.
        /// </summary>
        protected override void registerEscapeListener()
        {
        }

        protected override void unregisterEscapeListener()
        {
        }
    }
}
