/*
 * Forwards arrow navigation keys to the first GeneralArrowSwitcher on this object or its children,
 * RightArrow calling ToggleRight and LeftArrow ToggleLeft. Other keys, or no switcher found, do
 * nothing; the search runs again on each key.
 */
using UnityEngine;
using Valdemex.Util;
using UNOSave;
using GallaNix;

public class GeneralArrowSwitcherController : MonoBehaviour {

    public GeneralArrowSwitcherController(){}	
	void Start () {
    }

    void OnNavigate(KeyCode _key)
    {
        if (_key == KeyCode.RightArrow)
        {
            GeneralArrowSwitcher switcher = GetComponentInChildren<GeneralArrowSwitcher>();
            if (switcher != null)
            {
                switcher.ToggleRight();
            }
        }

        if (_key == KeyCode.LeftArrow)
        {
            GeneralArrowSwitcher switcher = GetComponentInChildren<GeneralArrowSwitcher>();
            if (switcher != null)
            {
                switcher.ToggleLeft();
            }
        }
    }
}
