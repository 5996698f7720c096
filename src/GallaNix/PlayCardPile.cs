/*
 * Keeps the visible play pile of at most PILE_SIZE cards, identifying cards by Def.IndexOfGuid. A
 * new card is appended after the bottom card is removed if the pile is full. A card already in the
 * pile just gets its position back. Each card receives a random Z tilt once, cached in
 * m_pileCardPositions, so it keeps that tilt whenever it is moved. Positions are recomputed from
 * the card's index along the pile's forward direction, so removing the bottom card shifts every
 * other card down one slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace GallaNix
{

public class PlayCardPile {

	private static int PILE_SIZE = 5;

	private static float CARD_DISTANCE = 0.001f;
	private static float CARD_MOVE_DURATION = 0.4f;

	private TransformData m_pileTransformData;

	private Vector3 m_pileDir;

	private List<Card> m_pileCards = new List<Card>();
	private Dictionary<byte,CardPosition> m_pileCardPositions = new Dictionary<byte,CardPosition>();

	private System.Random m_rand = new System.Random();

	
	public PlayCardPile( Transform _pileTransform)
	{
		m_pileTransformData = Util.CloneTransform(_pileTransform);
		// Forward direction is captured once here and reused for every position.
		m_pileDir = _pileTransform.forward;
	}

	public static int PileSizeMax
	{
		get { return PILE_SIZE; }
	}

	/// <summary>
	/// The same seed gives the same tilts, provided new cards arrive in the same order.
	/// </summary>
	public void InitRandom(int _seed)
	{
		m_rand = new System.Random(_seed);
	}

	public CardPosition AddCardToPile( Card _card )
	{
        if (null != _card)
        {

            _card.UpdateCardMaterial(false, 1.5f);
            
            _card.IsTouchEnabled = false;
            
            int cardIndex = getCardIndex(_card);

            if (cardIndex >= 0)
            {
                return getCardPosition(cardIndex, _card);
            }
            
            removeBottomCard();
            m_pileCards.Add(_card);
                
            return getCardPosition( m_pileCards.Count-1, _card);
        }

        // A null card gets a default CardPosition placed at index 0 and nothing is cached.
        return getCardPosition(0, null);
	}

	public Card GetTopCard()
	{
		Card topCard = null;
		if( m_pileCards.Count > 0 )
		{
			topCard = m_pileCards[ m_pileCards.Count - 1 ];
		}
		return topCard;
	}
	
	/// <summary>
	/// Linear search; returns the first match or null.
	/// </summary>
	public Card GetCardByIndexOfGuid(byte _indexOfGuid)
	{
		Card card = null;
		
		foreach( Card c in m_pileCards )
		{
			if ( c.Def.IndexOfGuid == _indexOfGuid){
				card = c;
				break;
			}
		}
		
		return card;
	}

    /// <summary>
    /// Recolours the top card only if it is a wild card; the joker variant below does the same for
    /// jokers.
    /// </summary>
    public void ChoosePileCardTopWildColor(COLORS _color)
    {
        Card topCard = GetTopCard();
        if (null != topCard && topCard.Def.Functional == FUNCTIONAL.wild)
        {
            topCard.SwitchColor(_color);
        }
    }

    public void ChoosePileCardTopJokerColor(COLORS _color)
    {
        Card topCard = GetTopCard();
        if (null != topCard && topCard.Def.Functional == FUNCTIONAL.joker)
        {
            topCard.SwitchColor(_color);

        }
    }

	/// <summary>
	/// Destroys cards immediately without animation and forgets their cached tilts.
	/// </summary>
	public void ClearPileCards()
	{
		while( m_pileCards.Count > 0){
			m_pileCardPositions.Remove(m_pileCards[0].Def.IndexOfGuid) ;
			m_pileCards[0].Destroy() ;
			m_pileCards.RemoveAt(0);
		}
	}

	private void removeBottomCard()
	{
		// Runs only when full: adding a sixth card removes the oldest first, so the count stays at
		// 5.
		if( m_pileCards.Count >= PILE_SIZE ){
            Card removeCard = m_pileCards[0] ;
			// Index -1 places the card one step behind the pile base while it fades over
			// CARD_MOVE_DURATION.
			moveByIndex( removeCard, -1 );
			removeCard.FadeAndDestroy( CARD_MOVE_DURATION ) ;
			m_pileCardPositions.Remove(removeCard.Def.IndexOfGuid) ;
            m_pileCards.RemoveAt(0);
			updateAllCardsPosition();
		}
	}

	private int getCardIndex( Card _card)
	{
		int cardIndex = -1;
		if (null != _card && m_pileCards.Count > 0) {
			for( int i = 0; i < m_pileCards.Count; ++i)
			{
				Card card = m_pileCards[i];
				if( card.Def.IndexOfGuid == _card.Def.IndexOfGuid )
				{
					cardIndex = i;
					break;
				}
			}
		}
		return cardIndex;
	}

	private CardPosition getCardPosition( int _index ,Card _card)
	{
		CardPosition cardPos = new CardPosition();
		
		if( null != _card && m_pileCardPositions.ContainsKey(_card.Def.IndexOfGuid) )
		{
			cardPos = m_pileCardPositions[_card.Def.IndexOfGuid];
		}
		else if( null != _card )
		{
			// Integer degrees from -90 to 89.
			float rotateZ = m_rand.Next( -90, 90 );
			Vector3 oldEuler = m_pileTransformData.rotation.eulerAngles;
			cardPos.q = Quaternion.Euler(new Vector3( oldEuler.x, oldEuler.y, oldEuler.z + rotateZ ) );
		
			if( _card.functional == FUNCTIONAL.normal )
			{
				Bounds cardBoundBox = CardManager.Instance.BoundBox;
				float radiusScale = 0.25f;
				cardPos.p.x += radiusScale * (float)Math.Sin(rotateZ);
				cardPos.p.y += radiusScale * (float)Math.Cos(rotateZ);
			}
			// The tilt stays cached until the card leaves through removeBottomCard or
			// ClearPileCards.
			m_pileCardPositions.Add( _card.Def.IndexOfGuid, cardPos);
		}
		
		// Position is always rebuilt from the index, cached or not: index 3 gives the base plus
		// forward times 0.003.
		cardPos.p = m_pileTransformData.position + m_pileDir * _index * CARD_DISTANCE;
		
		return cardPos;
	}

	private void moveByIndex( Card _card, int _index)
	{
		CardPosition cardPos = getCardPosition( _index, _card);		
		_card.MoveStraight( cardPos.p, cardPos.q, CARD_MOVE_DURATION);
	}

	private void updateAllCardsPosition()
	{
		for( int i = 0; i < m_pileCards.Count; ++i )
		{
			Card card = m_pileCards[i];
			moveByIndex( card, i);
		}
	}
}
}
