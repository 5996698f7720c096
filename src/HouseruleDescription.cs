/*
 * Shows a house-rule description in a label and sets the label's width by lock state, driven by
 * static events from several house-rule sources. While the keep flag is set to true, both updates
 * are ignored and the label stays as it was.
 */
using UnityEngine;

public class HouseruleDescription : MonoBehaviour
{
    public GameObject   m_label;
	private	bool		m_isKeepGameobject = false;

	//=========================================================================
    //
    //  Private methods
    //
    //=========================================================================

    void Awake()
    {
        // Each subscription here is paired with a removal in OnDestroy. Without it, the static
        // events would keep a reference to this component after it is destroyed.
        Houserule.OnShowHouseruleDescriptionEvent       += OnShowHouseruleDescription;
        HouserulesController.OnShowHouseruleDescriptionEvent    += OnShowHouseruleDescription;
            
        Houserule.OnShowHouseruleLockStateEvent         += OnShowHouseruleLockState;
        HouserulesController.OnShowHouseruleLockStateEvent      += OnShowHouseruleLockState;

		MSManagerV2.OnKeepGameobjectEvent			+= OnKeepGameobject;
		HouserulesController.OnKeepGameobjectEvent	+= OnKeepGameobject;
		JIUplayScriptV2.OnKeepGameobjectEvent		+= OnKeepGameobject;
    }

    void OnDestroy()
    {
        Houserule.OnShowHouseruleDescriptionEvent       -= OnShowHouseruleDescription;
        HouserulesController.OnShowHouseruleDescriptionEvent    -= OnShowHouseruleDescription;
            
        Houserule.OnShowHouseruleLockStateEvent         -= OnShowHouseruleLockState;
        HouserulesController.OnShowHouseruleLockStateEvent      -= OnShowHouseruleLockState;
        
		MSManagerV2.OnKeepGameobjectEvent			-= OnKeepGameobject;
		HouserulesController.OnKeepGameobjectEvent	-= OnKeepGameobject;
		JIUplayScriptV2.OnKeepGameobjectEvent		-= OnKeepGameobject;
    }

	void OnKeepGameobject(bool _isKeep)
	{
        // The last sender wins: a false from any source clears the flag, even if a different
        // source set it.
        m_isKeepGameobject = _isKeep;
	}

    void    OnShowHouseruleDescription(string _key)
    {
		if (m_isKeepGameobject)
		{
			return;
		}
        m_label.GetComponent<UILabel>().text = _key;
	}

    void    OnShowHouseruleLockState(bool _isLocked)
    {
        if (m_isKeepGameobject)
        {
			return;
		}
        // A locked rule makes the label 800 wide, and an unlocked rule makes it 1000 wide.
        m_label.GetComponent<UIWidget>().width = _isLocked ? 800 : 1000;
	}
}
