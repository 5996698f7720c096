/*
 * Forwards arrow navigation keys to the first progressBarManager on this object or its children,
 * RightArrow calling increaseValue and LeftArrow decreaseValue. Other keys, or no progress bar
 * found, do nothing; the search runs again on each key.
 */
using UnityEngine;

public class HODirectionControllProgressBar : MonoBehaviour
{

    public HODirectionControllProgressBar() { }
    void Start()
    {

    }

    void OnNavigate(KeyCode _key)
    {
        if (_key == KeyCode.RightArrow)
        {
            progressBarManager progressBarMgr = GetComponentInChildren<progressBarManager>();
            if (progressBarMgr != null)
            {
                progressBarMgr.increaseValue();
            }
        }

        if (_key == KeyCode.LeftArrow)
        {
            progressBarManager progressBarMgr = GetComponentInChildren<progressBarManager>();
            if (progressBarMgr != null)
            {
                progressBarMgr.decreaseValue();
            }
        }
    }

}
