/*
 * Sends a HELP_OPTIONS package through the NetworksManager instance when a toggle arrow is
 * pressed, carrying an operation code and the name of the GameObject this component sits on, so
 * the receiver can tell which control was used.
 */
using UnityEngine;
using GallaNix;
using Valdemex.Util;

namespace GallaNix
{
    public class HelpOptionPlayLinkNotifier : MonoBehaviour
    {
        public HelpOptionPlayLinkNotifier() { }

        public void PlayLinkToggleLeft()
        {
            PL_MessageHelpOption _currentButtonInfo = new PL_MessageHelpOption();
            // Operation 0 marks the left toggle; PlayLinkToggleRight sends 1.
            _currentButtonInfo.CurrentOperation = 0;
            _currentButtonInfo.CurrentOperateObjName = transform.gameObject.name;
            SimpleSingleton<NetworksManager>.Instance.SendData(DataPackageType.HELP_OPTIONS, _currentButtonInfo);
        }

        public void PlayLinkToggleRight()
        {
            PL_MessageHelpOption _currentButtonInfo = new PL_MessageHelpOption();
            _currentButtonInfo.CurrentOperation = 1;
            _currentButtonInfo.CurrentOperateObjName = transform.gameObject.name;
            SimpleSingleton<NetworksManager>.Instance.SendData(DataPackageType.HELP_OPTIONS, _currentButtonInfo);

        }
    }
}
