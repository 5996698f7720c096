/*
 * Holds a scripted sequence of moves as four queues consumed from the front: the card choices for
 * each step, the operations, the cards to be drawn and the colours to pick. Callers fetch at index
 * 0 and then remove, so each Fetch must be followed by its Remove to advance the script.
 * GenerateDrawCard turns the draw queue into card indices in CardManager's deck list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GallaNix {
	public class ScriptData
	{
		private string LogTag = "ScriptData";
		
		public List<List<ushort>> CardOfEachStep;
		public List<Operation> OperatonArray;
		public List<ushort> DrawCardArray;
		public List<COLORS> ColorArray;
		
		public ScriptData()
		{
			CardOfEachStep = new List<List<ushort>>() ;
			OperatonArray = new List<Operation>();
			DrawCardArray = new List<ushort>();
			ColorArray = new List<COLORS>();

		}
		
		public Operation FetchOperation(int _index = 0)
		{
			// An index past the end yields eUNKNOWN instead of throwing, while a negative index
			// passes this test and throws in the indexer.
			if(OperatonArray.Count > _index)
				return OperatonArray[_index];
			else
				return Operation.eUNKNOWN;
		}
		
		public void RemoveOperation(int _index = 0)
		{
			OperatonArray.RemoveAt(_index);
		}
		
		public List<ushort> FetchCardChoice(int _index = 0)
		{
			return CardOfEachStep[_index];
		}
		
		public void RemoveCardChoice(int _index = 0)
		{
			CardOfEachStep.RemoveAt(_index);
		}
		
		public COLORS FetchColorChoice(int _index = 0)
		{
			return ColorArray[_index];
		}
		
		public void RemoveColorChoice(int _index = 0)
		{
			ColorArray.RemoveAt(_index);
		}
		
		public void PurgeCardChoice(ushort _guid)
		{
			
			int n = CardOfEachStep.Count;
			// The first step's list is left untouched; List.Remove drops only the first occurrence
			// of the guid in each later list.
			for (int i = 1; i < n; i ++)
			{
                List<ushort> _cards = CardOfEachStep[i];
				
                _cards.Remove(_guid);
			}
			
		}
		
		public void GenerateDrawCard(int _num = 1)
		{
			
			// The deck list is cleared first, so it ends up holding exactly _num entries. For
			// example, DrawCardArray {576, 593} with _num 3 gives the indices of 576 and 593, then
			// that of guid 0, and leaves the queue empty.
			CardManager.Instance.DeckCardIndex.Clear();
			
			for(int i = 0; i < _num; i ++)
			{
				if(DrawCardArray.Count == 0)
				{
					ushort l_folowingRandomCardWhenEmpty = 0;
					CardManager.Instance.DeckCardIndex.Add(CardManager.Cards.IndexOfGuid(l_folowingRandomCardWhenEmpty));
					
				}
				else
				{
					ushort l_card = DrawCardArray[0];
					
					CardManager.Instance.DeckCardIndex.Add( CardManager.Cards.IndexOfGuid(l_card));
					DrawCardArray.RemoveAt(0);
				}
			}
		}
		
	}
}
