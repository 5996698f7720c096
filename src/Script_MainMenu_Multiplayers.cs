/*
 * Multiplayer main-menu item whose availability is granted by a network pre-validate message that
 * names this class. When the base check also allows it, the item marks itself available, updates
 * the waiting mask with NeedSyncAck, resets NeedSyncAck to -1 and runs its own pre-validation,
 * which uses up the flag. Pressing it registers a validation step that subscribes MenuManager to
 * the go-validate result message. While its menu is shown, it keeps a player counter from
 * MenuManager and destroys it on hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valdemex.Util;
using GallaNix;
using UIFramework;
using GallaNix.Localization;

public class Script_MainMenu_Multiplayers : MenuItemBase
{
    public Script_MainMenu_Multiplayers()
    { }

    GameObject m_playerCounter;

    /// <summary>
    /// Passed to ToggleWaitingMask on the next accepted pre-validate message and then reset to -1;
    /// nothing in this class sets any other value.
    /// </summary>
    public double NeedSyncAck = -1;

    /// <summary>
    /// Set only by an accepted pre-validate message and cleared by OnItemPreValidate, so each
    /// message allows one pre-validation.
    /// </summary>
    public bool IsAvailable = false;
    
    void Awake()
    {
        // Added in Awake and removed in OnDestroy, so each pre-validate result goes to live items only.
        NetworksManager.Instance.AddMessageListener((ushort)MessageId.MainMenuCardPreValidate, OnRecvConsolePreValidateResult);
    }
    void OnDestroy()
    {
        NetworksManager.Instance.RemoveMessageListener((ushort)MessageId.MainMenuCardPreValidate, OnRecvConsolePreValidateResult);
    }

    void OnItemPressed()
    {
        MenuManager.Instance.beforeMenuHiddenByValidateCallBack += new MenuManager.beforeMenuHiddenCallBackDelegate(ValidationProcess);
    }

    private void ValidationProcess()
    {
        CheckOnChooseMultiplayer();
    }

    void OnItemSelected()
    {
        MenuManager.Instance.UpdateBtnWhenMainMenuItemsSwtich(MenuManager.Instance.currentMenu.BottonsContent);
    }

    public override void OnItemPreBack()
    {
        base.OnItemPreBack();
    }


    private void HandleCheckOperationSuccess()
    {
        MenuManager.Instance.menuHiddenbyValidateCallBackGo();
    }

    private void HandleCheckOperationFailed()
    {
        MenuManager.Instance.menuHiddenbyValidateFailureCallBackGo();
    }


    /// <summary>
    /// Hooks the go-validate result to the MenuManager handler every time validation runs.
    /// </summary>
    private void CheckOnChooseMultiplayer()
    {
        NetworksManager.Instance.AddMessageListener((ushort)MessageId.MenuGoValidateResult, MenuManager.Instance.OnRecvConsoleGoValidateResult);
    }

    IEnumerator ValidateFailureCallBackGo()
    {
        yield return new WaitForSeconds(0.1f);

        MenuManager.Instance.menuHiddenbyValidateFailureCallBackGo();
    }

    /// <summary>
    /// Both the base check and the network-granted flag must hold, so the item stays unavailable
    /// until a matching pre-validate message arrives.
    /// </summary>
    public override bool ValidateItemAvailable()
    {
        return base.ValidateItemAvailable() && IsAvailable;
    }

    public override void OnItemPreValidate()
    {
        if (IsAvailable)
        {
            // Cleared before calling the base, so a second call without a new message does
            // nothing.
            IsAvailable = false;

            base.OnItemPreValidate();
        }        
    }

    private void OnRecvConsolePreValidateResult(object _msg)
    {
        if (_msg != null)
        {
            if (_msg.GetType() == typeof(string))
            {
                string strItemName = _msg as string;
                // The payload must equal GetType().Name, the runtime class name, and the base
                // availability check must pass.
                if(strItemName == this.GetType().Name && base.ValidateItemAvailable())
                {
                    IsAvailable = true;

                    // If the view context is missing, IsAvailable stays true, NeedSyncAck is kept
                    // and no pre-validation runs.
                    MainMenu3DEmbeddedContext mainMenu3DContext = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
                    if (mainMenu3DContext != null)
                    {
                        mainMenu3DContext.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, NeedSyncAck, false);
                        NeedSyncAck = -1;

                        // OnItemPreValidate finds IsAvailable true here and clears it again.
                        OnItemPreValidate();
                    }
                }
            }            
        }
    }

    protected override void onMenuShown()
    {
        base.onMenuShown();
        // Kept so onMenuHides can destroy it and null the field, which makes a repeated hide
        // harmless.
        m_playerCounter = MenuManager.Instance.DisplayPlayerCounter(1, 4, transform);
    }

    protected override void onMenuHides()
    {
        base.onMenuHides();

        if (m_playerCounter != null)
        {
            Destroy(m_playerCounter);
            m_playerCounter = null;
        }

    }
}
