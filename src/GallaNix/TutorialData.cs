/*
 * Holds the fixed script for a four-player scripted game. For each player it keeps a starting
 * hand, the card choices and operations to use in turn, colour choices and cards to draw; it also
 * keeps the dealer's cards and the first card. InitOnTheFly fills every property from literal
 * arrays, with outer index 0 to 3 following the Player 1 to Player 4 blocks in order. TutorialID
 * starts as an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GallaNix {
	public class TutorialData
	{
		private string LogTag = "TutorialData";
		
		public ushort[] DealerCardsGuid { get; set; }
		
		public ushort[][][] ChoiceGuid { get; set; }
		
		public ushort[][] HandCardsGuid { get; set; }
		
		public COLORS[][] ColorChoice { get; set; }
		
		public Operation[][] Action { get; set; }
		
		public ushort[][] DrawCardsGuid { get; set; }
		
		public ushort FirstCardGuid { get; set; }
		
		public List<string> TutorialID { get; set; }
		
		public TutorialData()
		{
			TutorialID = new List<string>();
		}
		
		public void InitOnTheFly()
		{
			//-----------------------------------------------------------------------
			// Player 1
			//-----------------------------------------------------------------------
			ushort[] handCardsGuid = { 816, 48, 368, 97, 640, 641, 896 };
			// An array sized without values holds default Operation entries: seven here and eight
			// for player 2. Only players 3 and 4 list their operations explicitly.
			Operation[] actions = new Operation[7];
			// A single default-valued colour, since no colour is listed.
			COLORS[] colors = new COLORS[1];
			// Choice step counts differ from operation counts: players have 6, 6, 7 and 5 choice
			// steps against 7, 8, 9 and 6 operations.
			ushort[][] choiceGuid = { new ushort[]{ 97 }, new ushort[]{ 816 }, new ushort[]{ 896, 128, 384, 640 }, new ushort[]{ 641 }, new ushort[]{ 48 }, new ushort[]{ 368 } };
			ushort[] drawCardsGuid = { };
			
			//-----------------------------------------------------------------------
			// Player 2
			//-----------------------------------------------------------------------
			ushort[] handCardsGuid2 = { 768, 5344, 864, 288, 656, 832, 96 };
			Operation[] actions2 = new Operation[8];
			COLORS[] colors2 = { COLORS.yellow };
			ushort[][] choiceGuid2 = { new ushort[]{ 864 }, new ushort[]{ 768 }, new ushort[]{ 5344 }, new ushort[]{ 656 }, new ushort[]{ 816 }, new ushort[]{ 288 } };
			ushort[] drawCardsGuid2 = { 576, 593, 128, 785 };
			
			//-----------------------------------------------------------------------
			// Player 3
			//-----------------------------------------------------------------------
			ushort[] handCardsGuid3 = { 16, 5328, 560, 576, 304, 272, 960 };
			Operation[] actions3 = { Operation.ePLAY, Operation.ePLAY, Operation.ePLAY, Operation.eCHALLENGE_DRAW4, Operation.ePLAY, Operation.ePLAY, Operation.ePLAY, Operation.eCALL_UNO, Operation.ePLAY };
			COLORS[] colors3 = { COLORS.yellow, COLORS.blue, COLORS.red, COLORS.green };
			ushort[][] choiceGuid3 = { new ushort[]{ 16 }, new ushort[]{ 960 }, new ushort[]{ 5328 }, new ushort[]{ 560, 576 }, new ushort[]{ 560, 576 }, new ushort[]{ 304 }, new ushort[]{ 272 } };
			ushort[] drawCardsGuid3 = { 112, 5345 };
			
			//-----------------------------------------------------------------------
			// Player 4
			//-----------------------------------------------------------------------
			ushort[] handCardsGuid4 = { 64, 80, 336, 592, 848, 512, 560, 400 };
			Operation[] actions4 = { Operation.ePLAY, Operation.eDRAW2, Operation.ePLAY, Operation.ePLAY, Operation.ePLAY, Operation.ePLAY };
			// Player 4 has no colour choices.
			COLORS[] colors4 = new COLORS[0];
			ushort[][] choiceGuid4 = { new ushort[]{ 64 }, new ushort[]{ 80, 336, 592, 848 }, new ushort[]{ 512 }, new ushort[]{ 560 }, new ushort[]{ 400 } };
			ushort[] drawCardsGuid4 = { 545, 801 };
			
			DealerCardsGuid = new ushort[] { 416, 913, 5347, 577};
			// Every jagged array takes the four players in the same order, so one outer index
			// addresses the same player across HandCardsGuid, ChoiceGuid, ColorChoice, Action and
			// DrawCardsGuid.
			HandCardsGuid = new ushort[][]{ handCardsGuid, handCardsGuid2, handCardsGuid3, handCardsGuid4 };
			ChoiceGuid = new ushort[][][]{ choiceGuid, choiceGuid2, choiceGuid3, choiceGuid4 };
			ColorChoice = new COLORS[][]{ colors, colors2, colors3, colors4 };
			Action = new Operation[][]{ actions, actions2, actions3, actions4 };
			DrawCardsGuid = new ushort[][]{ drawCardsGuid, drawCardsGuid2, drawCardsGuid3, drawCardsGuid4 };
			// Set separately from the dealer cards; the same value also appears first in player
			// 3's draw list.
			FirstCardGuid = 112;
		}

		public void InitFromMeta()
		{
			
		}
		
		public bool DisPlayTutorial(string _id, GameManager _game, bool _autoHide = true)
		{
			return true;
		}
		
		private bool IsTutorialDisplayed(string _id)
		{
			
			int n = TutorialID.Count;
			for (int i = 0; i < n; i ++)
			{
				if (TutorialID[i] == _id)
				{
					return true;
				}
			}
			
			return false;
		}
		
		
		
	}
	
}
