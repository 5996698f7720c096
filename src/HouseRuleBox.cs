/*
 * Panel showing which house rules a game setting enables, plus an unlock button with a scrolling
 * hint label. ShowHouseRule brightens or dims six items through HouseRuleBoxItem, using
 * MSAdapter's current setting when none is passed. ShowUnlockBtn shows the button and private
 * background, resets the label and starts the scroll coroutine. PressedUnLockLobby notifies
 * LobbyMenuManager, swaps to the public background and stops the coroutine. Start caches the label
 * and its start position, so it must run before ShowUnLockLabel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GallaNix;

public class HouseRuleBox : MonoBehaviour {

    public GameObject JumpIn = null;
    public GameObject Stacking = null;
    public GameObject ForcePlay = null;
    public GameObject FreeDraw4 = null;
    public GameObject DrawToMatch = null;
    public GameObject SevenZero = null;

    public float UnlockHintLabelSpeed;

    private Vector3 m_UnlockHintOrgStartPos;
    private Coroutine m_UnlockAnim;
    private GameObject UnlockHintLabel;

	void Start () {
        UnlockHintLabel = transform.Find("UnlockContent/MainMenuCommonBtn/RollLabel/Label").gameObject;
        m_UnlockHintOrgStartPos = UnlockHintLabel.transform.localPosition;
        m_UnlockAnim = null;
	}

    public void ShowHouseRule(GameSetting setting = null)
    {
        if (null == setting)
        {
            setting = MSAdapter.Instance.GetGameSetting();
        }

        processItem(SevenZero, setting.IsSevenZero());
        processItem(Stacking, setting.IsStacking() );
        processItem(JumpIn, setting.IsJumpIn() );
        processItem(ForcePlay, setting.IsForcePlay());
        processItem(FreeDraw4, setting.IsFreeWildDraw4());
        processItem(DrawToMatch, setting.IsDrawToMatch());
    }

    public void ShowUnlockBtn()
    {
        transform.Find("UnlockContent/MainMenuCommonBtn").gameObject.SetActive(true);
        transform.Find("UnlockContent/PrivateBG").gameObject.SetActive(true);
        transform.Find("UnlockContent/PublicBG").gameObject.SetActive(false);
        ShowUnLockLabel();
    }

    public void ShowUnLockLabel()
    {
        UnlockHintLabel.transform.localPosition = m_UnlockHintOrgStartPos;
        // The guard keeps a single scroll coroutine; the handle is cleared when PressedUnLockLobby
        // stops it.
        if (null == m_UnlockAnim)
        {
            m_UnlockAnim = StartCoroutine(RollLabel());
        }

    }

    /// <summary>
    /// Each physics step moves the label left by UnlockHintLabelSpeed until x drops below -1300,
    /// then returns it to the start. From x 0 at speed 5, it moves to -1305 and resets on the next
    /// step.
    /// </summary>
    public IEnumerator RollLabel()
    {
        while (true)
        {
            yield return new WaitForFixedUpdate();
            Vector3 curPos = UnlockHintLabel.transform.localPosition;
            if (curPos.x >= -1300f)
            {
                UnlockHintLabel.transform.localPosition = curPos - new Vector3(UnlockHintLabelSpeed, 0, 0);
            }
            else
            {
                UnlockHintLabel.transform.localPosition = m_UnlockHintOrgStartPos;
            }
        }
    }

    public void PressedUnLockLobby()
    {
		LobbyMenuManager.Instance.lobbyPlayerListener(UIFramework.eTouchOperation.Click, MainMenu3DEmbeddedContext.eMainMenuButtonType.UnlockLobby);
        transform.Find("UnlockContent/MainMenuCommonBtn").gameObject.SetActive(false);
        transform.Find("UnlockContent/PrivateBG").gameObject.SetActive(false);
        transform.Find("UnlockContent/PublicBG").gameObject.SetActive(true);
        if (null != m_UnlockAnim)
        {
            StopCoroutine(m_UnlockAnim);
            m_UnlockAnim = null;
        }
    }

    /// <summary>
    /// Every item object must carry a HouseRuleBoxItem component.
    /// </summary>
    private void processItem(GameObject _item, bool _active)
    {
        if (_active)
        {
            _item.GetComponent<HouseRuleBoxItem>().SetEnable();
        }
        else
        {
            _item.GetComponent<HouseRuleBoxItem>().SetDisable();
        }
    }
}
