/*
 * Serializable cheat message for drawing a chosen card: player position, card index, the hand's
 * card indexes with playable flags, and the last played color. The constructor zeroes or nulls all
 * of them.
 */
namespace GallaNix
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class PL_MessageCheatDrawAnyCard : PL_MessageBase
    {
        public Byte PlayerPosition;
        public Byte CheatCardIndexOfGuid;
        public List<byte> CurrentAllCardsIndexOfGuids;
        public List<Boolean> Playable;
        public byte LastPlayedCardColor;
		public PL_MessageCheatDrawAnyCard()
		{
			PlayerPosition = 0;
        CheatCardIndexOfGuid = 0;
        CurrentAllCardsIndexOfGuids = null;
        Playable = null;
        LastPlayedCardColor = 0;
		}
    }
}
