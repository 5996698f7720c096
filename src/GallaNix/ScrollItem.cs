/*
 * Forwards a click on this scroll item to its scroll view, passing its own GameObject.
 */
using UnityEngine;
using GallaNix;
using GallaNix.Localization;

namespace GallaNix
{
    public class ScrollItem : MonoBehaviour
    {
        public ScrollViewController scrollView;

        public void OnClicked()
        {
            scrollView.OnClickedItem(gameObject);
        }
    }
}
