/*
 * Connects the credits screen to the network and the embedded 3D main menu. While enabled it
 * listens for the credits-finished sync message and shows the look-up-to-TV prompt. ClearUp
 * removes that listener and hides the prompt; it runs on disable, on destroy and on both ways out
 * of the screen. Leaving by the back button or by the finished message ends with the bottom-right
 * waiting circle, timed by the menu manager's return value or by the message's CurrentSyn.
 */
using UnityEngine;
using GallaNix;
using Valdemex.Util;

public class CredtisController : MonoBehaviour {
	void OnDestroy()
	{
		ClearUp();
	}

	/// <summary>
	/// The listener is added on every enable and removed in ClearUp, so disabling and re-enabling
	/// the component registers it again.
	/// </summary>
	void OnEnable()
	{
		//add isSync Finish message Listener
		SimpleSingleton<NetworksManager>.Instance.AddMessageListener((ushort)MessageId.SyncCreditsPlayFinished, OnRecvSyncCreditsFinishedMsg);

		//show lookup to tv 
		GallaNix.MainMenu3DEmbeddedContext mainmenu3DCtx = (GallaNix.MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
		if(mainmenu3DCtx!=null)
			mainmenu3DCtx.ShowLookUpToTV(LOOKUP_TV_TYPE.eOpenCredits);
	}

	void OnDisable()
	{
		ClearUp();
	}

	/** 
	 * Send the press speed btn msg
	 */
	public void PressSpeedUpCreditsBtn(PL_MessageSyncCreditsOperation.CreditsOperaion _currentPlayState)
	{
		// The message carries the requested playback state; the input fields are sent empty.
		SimpleSingleton<NetworksManager>.Instance.SendData(
			(ushort)MessageId.SyncCreditsOperation,
			new PL_MessageSyncCreditsOperation(_currentPlayState, GamepadInput.GamePad.Button.None, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0, 0));
	}

	/**
	 * Sent the press back btn msg
	 */
	public  void PressCreditsBackBtn()
	{	
		ClearUp();	
		// ClearUp runs before the back input is forwarded, so the finished listener is removed
		// before leaving; the returned value is the wait in seconds for the mask below.
		double waitingTimeInSeconds = HOMenuManager.Instance.HOInputListener(UIFramework.eTouchOperation.Click, MainMenu3DEmbeddedContext.eMainMenuButtonType.Back);
		
		GallaNix.MainMenu3DEmbeddedContext mainmenu3DCtx = (GallaNix.MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
		if(mainmenu3DCtx!=null)
			mainmenu3DCtx.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, waitingTimeInSeconds);
	}

	/**
	 * Clear up
	 */
	private void ClearUp()
	{
		SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener((ushort)MessageId.SyncCreditsPlayFinished);
		
		GallaNix.MainMenu3DEmbeddedContext mainmenu3DCtx = (GallaNix.MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
		if(mainmenu3DCtx!=null)
			mainmenu3DCtx.HideLookUpToTV();
	}

	/**
	 * Recv the sync isFinished, send the playState to TV and back to main menu
	 */
	private void OnRecvSyncCreditsFinishedMsg(object _msg) {
		// Acts only when the payload's runtime type is exactly bool, whatever its value; any other
		// payload is ignored and the listener stays registered.
		if(_msg!=null && _msg.GetType() == typeof(bool)) {
			// A message with no button, trigger or axis input is sent on the controller-input
			// channel before leaving, and its CurrentSyn then sets the waiting-circle duration.
			PL_MessageBase msg = new PL_MessageBase(GamepadInput.GamePad.Button.None, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0, 0);
			SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.SimulationControllerInput, msg);
			ClearUp();	
			HOMenuManager.Instance.BackBtnHandler();

			GallaNix.MainMenu3DEmbeddedContext mainmenu3DCtx = (GallaNix.MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
			if(mainmenu3DCtx!=null)
				mainmenu3DCtx.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, msg.CurrentSyn);
		}
	}
}
