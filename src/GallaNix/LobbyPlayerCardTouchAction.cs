/*
 * Turns taps on lobby player cards into simulated controller messages sent through
 * NetworksManager. Shared state lives on LobbyMenuManager: CurrentClickedIndex holds the last
 * tapped card and IsPlayerCardPopUpExist holds whether its popup is open, and Start resets both. A
 * tap on a new card selects it with ClickMainMenuCard and opens its popup later through
 * DelaySendSimulatePressButton. A repeat tap on the same card toggles the popup with LeftShoulder
 * or B.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GamepadInput;

namespace GallaNix
{
    public class LobbyPlayerCardTouchAction : MonoBehaviour
    {
        /// <summary>
        /// Pending delayed popup-open from the last tap on a new card, kept so that the next tap
        /// can stop it.
        /// </summary>
        private Coroutine m_DelaySendCoroutine;

        void Start()
        {
            LobbyMenuManager.Instance.IsPlayerCardPopUpExist = false;
            LobbyMenuManager.Instance.CurrentClickedIndex = 0;
        }

        void Update()
        {
        }

        /// <summary>
        /// After 0.5 s, sends LeftShoulder and marks the popup open, but only when the card's
        /// PlayerActualName is non-null; otherwise nothing is sent and the flag is left alone.
        /// </summary>
        public IEnumerator DelaySendSimulatePressButton(LobbyItem item)
        {
            yield return new WaitForSeconds(0.5f);
            if (item.playerDef.PlayerActualName != null)
            {
                PL_MessageBase _msg = new PL_MessageBase(GamePad.Button.LeftShoulder, GamePad.Trigger.None, GamePad.Axis.None);
                Valdemex.Util.SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.SimulationControllerInput, _msg);
                LobbyMenuManager.Instance.IsPlayerCardPopUpExist = true;
            }
        }
        public void OnClick()
        {
            Debug.LogError("OnClick");
            // Disabled clicks change nothing: no message is sent, no coroutine is cancelled and
            // the index is not updated.
            if (LobbyMenuManager.Instance.DisablePlayerCardClick)
            {
                return;
            }
            var go = UICamera.selectedObject;
            // If no LobbyItem sits above the selected object, item is null and the next line
            // throws.
            var item = go.transform.GetComponentInParent<LobbyItem>();
            LobbyMenuManager.Instance.HoverClickedItem(item.ItemIndex);

            // A pending delayed send from an earlier tap is dropped before this tap is handled.
            if (m_DelaySendCoroutine != null)
            {
                StopCoroutine(m_DelaySendCoroutine);
                m_DelaySendCoroutine = null;
            }

            // Example from the Start state (index 0, popup closed): tapping card 2 sends
            // ClickMainMenuCard(2) and schedules the open. Tapping card 2 again within 0.5 s
            // cancels that and opens the popup at once in the else branch. A third tap sends B to
            // close it. A first tap on card 0 opens its popup directly with no selection message.
            if (LobbyMenuManager.Instance.CurrentClickedIndex != item.ItemIndex)
            {
                // A popup still open on the previous card is closed with B before the new card is
                // selected.
                if (LobbyMenuManager.Instance.IsPlayerCardPopUpExist)
                {
                    PL_MessageBase _msgB = new PL_MessageBase(GamePad.Button.B, GamePad.Trigger.None, GamePad.Axis.None);
                    Valdemex.Util.SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.SimulationControllerInput, _msgB);
                    LobbyMenuManager.Instance.IsPlayerCardPopUpExist = false;
                }
                PL_MessageMainMenuCard _msgM = new PL_MessageMainMenuCard(item.ItemIndex, GamePad.Button.None, GamePad.Trigger.None, GamePad.Axis.None);
                Valdemex.Util.SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.ClickMainMenuCard, _msgM);
                if (item.playerDef.PlayerActualName != null)
                {
                    MainMenu3DEmbeddedContext _context = UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
                    if (_context != null)
                    {
                        _context.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle);
                    }
                }

                m_DelaySendCoroutine = StartCoroutine(DelaySendSimulatePressButton(item));
            }
            else
            {
                if (!LobbyMenuManager.Instance.IsPlayerCardPopUpExist)
                {
                    if (item.playerDef.PlayerActualName != null)
                    {
                        MainMenu3DEmbeddedContext _context = UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
                        if (_context != null)
                        {
                            _context.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle);
                        }

                        PL_MessageBase _msg = new PL_MessageBase(GamePad.Button.LeftShoulder, GamePad.Trigger.None, GamePad.Axis.None);
                        Valdemex.Util.SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.SimulationControllerInput, _msg);
                        LobbyMenuManager.Instance.IsPlayerCardPopUpExist = true;
                    }
                }
                else
                {
                    PL_MessageBase _msgB = new PL_MessageBase(GamePad.Button.B, GamePad.Trigger.None, GamePad.Axis.None);
                    Valdemex.Util.SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.SimulationControllerInput, _msgB);
                    LobbyMenuManager.Instance.IsPlayerCardPopUpExist = false;
                }
            }
            // Recorded on every tap that gets past the disable check, so the next tap compares
            // against this card.
            LobbyMenuManager.Instance.CurrentClickedIndex = item.ItemIndex;
        }
    }
}
