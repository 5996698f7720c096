/*
 * Serializable cheat message for playing a chosen card: player position, card index, an Int32 play
 * type, the hand's card indexes with playable flags, and the last played color. The constructor
 * zeroes or nulls them all, so the lists stay null until they are filled.
 */
namespace GallaNix
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class PL_MessageCheatPlayCard : PL_MessageBase
    {
        public Byte PlayerPosition;
        public Byte CheatPlayCardIndexOfGuid;
        public Int32 CurrentCheatPlayType;
        public List<Byte> CurrentAllCardsIndexOfGuids;

        public List<Boolean> Playable;
        public byte LastPlayedCardColor;
		public PL_MessageCheatPlayCard()
		{
			PlayerPosition = 0;
        CheatPlayCardIndexOfGuid = 0;
        CurrentCheatPlayType = 0;
        CurrentAllCardsIndexOfGuids = null;
        Playable = null;
        LastPlayedCardColor = 0;
		}
    }
}
