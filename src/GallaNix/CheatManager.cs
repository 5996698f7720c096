/*
 * Applies cheat results pushed from the console to the local game. On awake the singleton
 * registers itself with the root script under its tag and subscribes three handlers to
 * NetworksManager message ids. OnDestroy unsubscribes them before the base teardown. Each handler
 * accepts only a message whose runtime type exactly matches its expected class, then finds the
 * affected player through GameManager and updates that player's hand or play rules.
 */
using UnityEngine;
using System.Collections;
using Valdemex.Util;
using Hashtable = System.Collections.Hashtable;
using System.Collections.Generic;
using UIFramework;
using UNO;

namespace GallaNix
{
    public class CheatManager : Valdemex.Util.SimpleSingleton<CheatManager>
    {
        protected override void OnAwake()
        {
            base.OnAwake();
            ClassNameTag = "CheatManager";
            // ClassNameTag must be set before Register because it is the key passed in.
            RootScript.Instance.Register(ClassNameTag, this);
            RegistPlaylinkMsgListener();
        }
        //=====================================================
        protected override void OnDestroy()
        {
            ClearUp();
            base.OnDestroy();
        }

        private void ClearUp()
        {
            UnregistPlaylinkMsgListener();
        }

        #region Regist Playlink Messages
        public void RegistPlaylinkMsgListener()
        {
            NetworksManager.Instance.AddMessageListener((ushort)MessageId.ConsoleSend_CheatRemoveOneCard, OnRecvRemoveOneCardMsg);
            NetworksManager.Instance.AddMessageListener((ushort)MessageId.ConsoleSend_CheatDrawAnyCard, OnRecvCheatDrawAnyCard);
            NetworksManager.Instance.AddMessageListener((ushort)MessageId.ConsoleSend_CheatPlayCard, OnRecvCheatPlayCard);
        }

        public void UnregistPlaylinkMsgListener()
        {
            NetworksManager.Instance.RemoveMessageListener((ushort)MessageId.ConsoleSend_CheatRemoveOneCard, OnRecvRemoveOneCardMsg);
            NetworksManager.Instance.RemoveMessageListener((ushort)MessageId.ConsoleSend_CheatDrawAnyCard, OnRecvCheatDrawAnyCard);
            NetworksManager.Instance.RemoveMessageListener((ushort)MessageId.ConsoleSend_CheatPlayCard, OnRecvCheatPlayCard);
        }
        #endregion

        #region Callback From Playlink
        private void OnRecvRemoveOneCardMsg(object _msg)
        {
            // Comparing GetType for equality, instead of using is, rejects null and also any
            // subclass of the expected message, so a derived message type is ignored.
            if (_msg != null && _msg.GetType() == typeof(PL_MessageCheatRemoveOneCard))
            {
                PL_MessageCheatRemoveOneCard data = _msg as PL_MessageCheatRemoveOneCard;

                Player targetPlayer = null;
                List<Player> currentGamePlayers = GameManager.GetInstance().m_players;
                // Linear search by uid; the first match wins, and an unknown uid leaves every hand
                // untouched.
                for (int index = 0; index < currentGamePlayers.Count; index++)
                {
                    if (currentGamePlayers[index].Def.PlayerUid == data.TargetPlayerUid)
                    {
                        targetPlayer = currentGamePlayers[index];
                        break;
                    }
                }
                    
                if (null != targetPlayer)
                {
                    // The hand is re-dealt from the full list of card indexes sent in the message,
                    // which omits the removed card, instead of removing one card locally.
                    targetPlayer.DealReconnectCards(data.AllCardsIndexOfGuidExceptRemoveCard, true);
                }
            }
        }

        private void OnRecvCheatDrawAnyCard(object _msg)
        {
            if (_msg != null && _msg.GetType() == typeof(PL_MessageCheatDrawAnyCard))
            {
                PL_MessageCheatDrawAnyCard data = _msg as PL_MessageCheatDrawAnyCard;

                GameManager gameManager = GameManager.GetInstance();

                // Players here are looked up by seat position cast to Deck_Enum, not by uid as in
                // the remove-card handler.
                Player cheatPlayer = gameManager.GetPlayer((Deck_Enum)data.PlayerPosition);

                if (null != cheatPlayer)
                {
                    // The play rules for this seat are built from the current card indexes and
                    // their playable flags and set before the draw is processed. The play-card
                    // handler below uses the reverse order.
                    gameManager.SetPlayerCanPlayCard(cheatPlayer.Position, (COLORS)data.LastPlayedCardColor, GameMessageManager.MakePlayCardRuleDic(data.CurrentAllCardsIndexOfGuids, data.Playable));

                    cheatPlayer.ProcessCheatDrawAnyCard(data.CheatCardIndexOfGuid);
                    
                }
            }
        }

        private void OnRecvCheatPlayCard(object _msg)
        {
            if (_msg != null && _msg.GetType() == typeof(PL_MessageCheatPlayCard))
            {
                PL_MessageCheatPlayCard data = _msg as PL_MessageCheatPlayCard;

                GameManager gameManager = GameManager.GetInstance();

                Player cheatPlayer = gameManager.GetPlayer((Deck_Enum)data.PlayerPosition);

                if (null != cheatPlayer)
                {
                    // The card is played first, and the play rules are refreshed afterwards from
                    // the card list carried in the message.
                    cheatPlayer.PlayCard(data.CheatPlayCardIndexOfGuid, data.CurrentCheatPlayType);
                    gameManager.SetPlayerCanPlayCard(cheatPlayer.Position, (COLORS)data.LastPlayedCardColor, GameMessageManager.MakePlayCardRuleDic(data.CurrentAllCardsIndexOfGuids, data.Playable));
                }
            }
        }
        #endregion
    }
}
