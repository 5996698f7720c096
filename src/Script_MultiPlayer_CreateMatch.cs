/*
 * Menu item that turns hyper jump on when selected and off when deselected, registers an empty
 * hidden callback when pressed, and always returns true from WillItemPreBack.
 */
using UnityEngine;
using GallaNix;

public class Script_MultiPlayer_CreateMatch : MenuItemBase
{
	void OnItemSelected()
    {
		MenuManager.Instance.ToggleHyperJump(true);
    }

	void OnItemDeselected()
    {
		MenuManager.Instance.ToggleHyperJump(false);
    }

  void OnItemPressed()
  {
    MenuManager.Instance.menuHiddenCallBack += new MenuManager.menuHiddenCallBackDelegate(ActionCallBack);
  }

  public override bool WillItemPreBack()
  {
    return true;
  }

	void ActionCallBack(){
	}
}
