/*
 * Menu item for the classic medal title. When the menu shows, it spawns the medal-state prefab as
 * a child, sets its scale, position and title type, and shows it; when the menu hides, it destroys
 * the prefab. Selecting turns hyper jump on and deselecting turns it off. After a press, the
 * current title type is set to Classic only once the menu has finished hiding.
 */
using GallaNix;
using UnityEngine;
using UNO.GamePlay;

public class Script_MedalSystem_Classic : MenuItemBase
{	
    public GameObject m_medalSystemState;
	public Vector3 m_localScale;
	public Vector3 m_localPosition;
	public ETitleType m_titleType;

    private GameObject m_spawnedItemObject;


	protected override void onMenuShown ()
	{
		base.onMenuShown ();
        m_spawnedItemObject = GameObject.Instantiate(m_medalSystemState);
        // Passing false keeps the prefab's local values, which are then replaced with the
        // configured scale and position.
        m_spawnedItemObject.transform.SetParent(transform, false);
        m_spawnedItemObject.transform.localScale = m_localScale;
        m_spawnedItemObject.transform.localPosition = m_localPosition;
		m_spawnedItemObject.GetComponent<MedalTypeState> ().m_titleType = m_titleType;
        
		m_spawnedItemObject.GetComponent<MedalTypeState>().ShowState();

		// On screens other than phone screens, the item object is switched on here and off again
		// in onMenuHides.
		if(! Util.IsUsePhoneScreen)
		{
			gameObject.SetActive(true);
		}
	}

    private void OnItemSelected()
    {	
		MenuManager.Instance.ToggleHyperJump(true);
    }

    private void OnItemDeselected()
    {	
		MenuManager.Instance.ToggleHyperJump(false);
    }

    void OnItemPressed()
    {
		MenuManager.Instance.menuHiddenCallBack += new MenuManager.menuHiddenCallBackDelegate( ActionCallBack );
    }

	void ActionCallBack()
	{
		processNextScene();
	}

	void processNextScene()
	{
        MedalSystemManager.m_currentTitleType = ETitleType.Classic;
	}

	protected override void onMenuHides ()
	{
		base.onMenuHides ();

        GameObject.Destroy(m_spawnedItemObject);
        m_spawnedItemObject = null; 

		if(! Util.IsUsePhoneScreen)
		{
			gameObject.SetActive(false);
		}
	}
}
