/*
 * Tracks whether the client is in a match and whether it joined by drop-in. Local callers set
 * these flags through the Begin, End and Reset methods, and a console sync message overwrites
 * IsInMatch and sets the online mode. The handler also turns the game-ready event into a
 * game-start event. Listeners are registered on awake and removed on destroy.
 */
using System;
using Valdemex.Util;
using Valdemex.Components;
using UnityEngine;

namespace GallaNix
{
    public class DropInHandler : SimpleSingleton<DropInHandler>
    {
        public bool IsDropIn
        {
            get { return m_isDropIn; }
        }

        public bool IsInMatch { get; private set; }

        /// <summary>
        /// Backs IsDropIn; only BeginDropIn sets it true.
        /// </summary>
        private bool m_isDropIn;

        protected override void OnAwake()
        {
            base.OnAwake();

            IsInMatch = false;

            NetworksManager.Instance.AddMessageListener(
                (UInt16)MessageId.ConsoleSend_SyncIsInMatch,
                onIsInMatch);
            EventManager.Instance.Subscribe(new GameReadyEvent(), onGameReady);
        }

        protected override void OnDestroy()
        {
            // Removing the same handler registered in OnAwake stops a destroyed instance from
            // still receiving sync messages.
            NetworksManager.Instance.RemoveMessageListener(
                (UInt16)MessageId.ConsoleSend_SyncIsInMatch,
                onIsInMatch);
            EventManager.Instance.Unsubscribe(new GameReadyEvent(), onGameReady);

            base.OnDestroy();
        }

        public void BeginDropIn()
        {
            Info("BeginDropIn");
            // A drop-in is also a match, so both flags are raised. EndDropIn clears only the
            // drop-in flag and leaves IsInMatch set.
            IsInMatch = true;
            m_isDropIn = true;
        }

        public void EndDropIn()
        {
            Info("EndDropIn");
            m_isDropIn = false;
        }

        public void BeginMatch()
        {
            Info("BeginMatch");
            IsInMatch = true;
        }

        public void Reset()
        {
            Info("Reset");
            m_isDropIn = false;
            IsInMatch = false;
        }

        /// <summary>
        /// The match scene is ready (its assets loaded and the console's start received): the game
        /// starts.
        /// </summary>
        private void onGameReady(EventBase _evt)
        {
            new GameStartEvent().Emit();
        }

        private void onIsInMatch(object _body)
        {
            // Bodies of any other type fall through the null check and are ignored.
            ConsoleSyncIsInMatch _msg = _body as ConsoleSyncIsInMatch;
            if (_msg != null)
            {
                Info("onIsInMatch-" + _msg.IsInMatch);
                IsInMatch = _msg.IsInMatch;
                GameSetting.CurrentOnlineMode = (GameSetting.OnlineMode)_msg.OnlineMode;
            }
        }
    }
}
