/*
 * Forwards a click on this avatar item, with its own GameObject, to the popup view.
 */
using UnityEngine;

namespace GallaNix
{
    public class ChooseAvatarItem : MonoBehaviour
    {
        public ChooseAvaChangeNamePopupView scrollView;

        public void OnClicked()
        {
            scrollView.OnClickAvatar(this.gameObject);
        }
    }
}
