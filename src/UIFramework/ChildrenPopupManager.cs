/*
 * Tracks open popup contexts for one owner so they can be closed together. AddPopup subscribes to
 * each context's OnCloseContext and records it. A popup that closes on its own removes itself
 * through onPopupClosed, and ClearAllPopup closes every recorded popup.
 */
using System.Collections.Generic;

namespace UIFramework
{
    /// <summary>
    /// Manager Popup Manager of one main view context: auto close all opened popups when main view close.
    /// </summary>
    internal class ChildrenPopupManager
    {
        private List<PopupBaseContext> m_openPopupContexts = new List<PopupBaseContext>();

        public ChildrenPopupManager()
        {

        }

        ~ChildrenPopupManager()
        {
            ClearAllPopup();
        }

        public void AddPopup(PopupBaseContext _context)
        {
            if (_context != null)
            {
                _context.OnCloseContext += onPopupClosed;
                m_openPopupContexts.Add(_context);
            }
        }

        public void ClearAllPopup()
        {
            // Copies and empties the list first, so removals made by onPopupClosed during closing
            // cannot change the list being iterated.
            List<PopupBaseContext> _contexts = new List<PopupBaseContext>();
            foreach (PopupBaseContext _context in m_openPopupContexts)
            {
                _contexts.Add(_context);
            }

            m_openPopupContexts.Clear();

            foreach (PopupBaseContext _context in _contexts)
            {
                _context.ClosePopupMe();
            }
            _contexts.Clear();
        }

        private void onPopupClosed(BaseContext _context)
        {
            foreach (PopupBaseContext _popup in m_openPopupContexts)
            {
                if (_popup == _context)
                {
                    // Breaks right after Remove, because continuing a foreach over a changed list
                    // throws.
                    m_openPopupContexts.Remove(_popup);
                    break;
                }
            }
        }
    }
}
