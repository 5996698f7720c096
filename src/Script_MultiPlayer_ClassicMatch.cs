/*
 * Menu item for an online classic match. While the menu shows, it keeps a player counter built
 * with the arguments 1 and 4 under this transform, and destroys it on hide. Selecting registers a
 * hidden callback that only unsubscribes itself. Pressing registers a before-hidden-by-validate
 * callback that removes itself and listens for the authentication-ticket message. Pre-validation
 * listens for the can-join check before calling the base.
 */
using UnityEngine;
using GallaNix;
using Valdemex.Util;

public class Script_MultiPlayer_ClassicMatch : MenuItemBase
{

    private GameObject m_playerCounter;

    void OnItemSelected()
    {
      // Remove-then-add means repeated selections leave a single subscription, since equal
      // delegates match on target and method.
      MenuManager.Instance.menuHiddenCallBack -= new MenuManager.menuHiddenCallBackDelegate(ActionCallBack);
      MenuManager.Instance.menuHiddenCallBack += new MenuManager.menuHiddenCallBackDelegate(ActionCallBack);
    }

  void OnItemPressed()
  {
		MenuManager.Instance.beforeMenuHiddenByValidateCallBack -=  new MenuManager.beforeMenuHiddenCallBackDelegate(ValidationProcess);	
		MenuManager.Instance.beforeMenuHiddenByValidateCallBack +=  new MenuManager.beforeMenuHiddenCallBackDelegate(ValidationProcess);
  }

	void ActionCallBack(){
		MenuManager.Instance.menuHiddenCallBack -= new MenuManager.menuHiddenCallBackDelegate(ActionCallBack);
	}

	void ValidationProcess()
	{
		// Unsubscribing first makes this run once for each validated hide.
		MenuManager.Instance.beforeMenuHiddenByValidateCallBack -=  new MenuManager.beforeMenuHiddenCallBackDelegate(ValidationProcess);
		SimpleSingleton<NetworksManager>.Instance.AddMessageListener((ushort)eNetworkMessageID.GetOnlineAuthenticationTicket, MenuManager.Instance.OnRecvConsoleGoValidateResult);
	}
 
    public override void OnItemPreValidate()
    {   
      SimpleSingleton<NetworksManager>.Instance.AddMessageListener((ushort)eNetworkMessageID.CheckCanJoinOnlineMatch, MenuManager.Instance.OnRecvCheckCanJoinOnlineMatch);
      base.OnItemPreValidate();
    }

    protected override void onMenuShown()
    {
        base.onMenuShown();
        m_playerCounter = MenuManager.Instance.DisplayPlayerCounter(1, 4, transform);
    }

    protected override void onMenuHides()
    {
        base.onMenuHides();

        if (m_playerCounter != null)
        {
            GameObject.Destroy(m_playerCounter);
            m_playerCounter = null;
        }
    }
}
