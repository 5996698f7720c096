using System;
using System.Collections.Generic;
using GallaNix.GamePlay;

namespace GallaNix
{
    /// <summary>
    /// One card as the console names it: its place in the match deck (IndexOfGuid) and its 16-bit
    /// id (CardGUID). The id carries the face: bits 8-11 the colour (COLORS, 4 for no colour),
    /// bits 4-7 the value (0-9 numbers, 10 skip, 11 reverse, 12 draw two, 13 wild, 14 wild draw
    /// four, 15 theme card) and bits 0-3 which copy of that face it is. For example 0x0170 is the
    /// first green 7, 0x14D2 the third wild and 0x34F1 a Rabbids theme card.
    /// </summary>
    [Serializable]
    public class CardDef : IComparable<CardDef>
    {
        /// <summary>
        /// Name of each deck position, as used in the names of the place holder objects
        /// ("card_deck", "card_bottom", ...) and of the cards.
        /// </summary>
        public static Dictionary<Deck_Enum, string> DeckDictionary = new Dictionary<Deck_Enum, string>
        {
            { Deck_Enum.top, "top" },
            { Deck_Enum.right, "right" },
            { Deck_Enum.bottom, "bottom" },
            { Deck_Enum.left, "left" },
            { Deck_Enum.deck, "deck" },
            { Deck_Enum.center, "center" },
        };

        /// <summary>
        /// The seats in play order, clockwise from the top.
        /// </summary>
        private static Deck_Enum[] s_deckDirectOrder = { Deck_Enum.top, Deck_Enum.right, Deck_Enum.bottom, Deck_Enum.left };

        /// <summary>
        /// A teaser card is a theme card of another theme shown in this match. Its action is read
        /// from the base theme logic, which knows the teaser cards by their whole id, whatever
        /// theme is running.
        /// </summary>
        private static ThemeCardLogicBase s_teaserThemeLogic = new ThemeCardLogicBase();

        public byte IndexOfGuid { get; private set; }

        public ushort CardGUID { get; private set; }

        public COLORS Color { get; private set; }

        public FUNCTIONAL Functional { get; private set; }

        /// <summary>
        /// The theme action name of a theme card (an eRabbidsFunction, eRaymanFunction or
        /// eJustDanceFunction name); empty for every other card.
        /// </summary>
        public string ThemeAction { get; private set; }

        /// <summary>
        /// The id comes from the deck index, except for a teaser card, whose id the console sends
        /// with it (_teaserGuid). Indexes past the classic cards are the current theme's cards.
        /// </summary>
        public CardDef(byte _indexOfGuid, ushort _teaserGuid, bool _isTeaser)
        {
            IndexOfGuid = _indexOfGuid;
            CardGUID = _isTeaser ? _teaserGuid : CardManager.Cards.GetCardGUID(_indexOfGuid);

            int colorValue = (CardGUID >> 8) & 0xF;
            Color = colorValue < (int)COLORS.NOColor ? (COLORS)colorValue : COLORS.NOColor;
            Functional = getFunctional((CardGUID >> 4) & 0xF);

            ThemeAction = string.Empty;
            if (Functional == FUNCTIONAL.theme_card)
            {
                ThemeCardLogicBase themeLogic = _isTeaser ? s_teaserThemeLogic : ThemeManager.Instance.themeCardLogicBase;
                ThemeAction = themeLogic.GetThemeActionType(CardGUID);
            }
        }

        /// <summary>
        /// The seat of the player at _order in play order; 0 is the top seat.
        /// </summary>
        public static Deck_Enum GetDeckDirectByOrder(int _order)
        {
            return s_deckDirectOrder[_order];
        }

        /// <summary>
        /// Value 0-9 is a number card; 10 to 15 follow FUNCTIONAL from skip, except that 14, the
        /// wild draw four, is the joker and 15 the theme card.
        /// </summary>
        private static FUNCTIONAL getFunctional(int _value)
        {
            switch (_value)
            {
                case 10: return FUNCTIONAL.skip;
                case 11: return FUNCTIONAL.reverse;
                case 12: return FUNCTIONAL.draw2;
                case 13: return FUNCTIONAL.wild;
                case 14: return FUNCTIONAL.joker;
                case 15: return FUNCTIONAL.theme_card;
                default: return FUNCTIONAL.normal;
            }
        }

        /// <summary>
        /// The face as text: colour and number ("red_7"), colour and function ("blue_skip",
        /// "NOColor_wild"), or colour and theme action ("NOColor_landmine"). Copies of a face
        /// describe the same.
        /// </summary>
        public string describe()
        {
            string face;
            switch (Functional)
            {
                case FUNCTIONAL.normal:
                    face = ((CardGUID >> 4) & 0xF).ToString();
                    break;
                case FUNCTIONAL.theme_card:
                    face = ThemeAction;
                    break;
                default:
                    face = Functional.ToString();
                    break;
            }
            return Color.ToString() + "_" + face;
        }

        public CardDef Clone()
        {
            return (CardDef)MemberwiseClone();
        }

        /// <summary>
        /// Hand order: by colour (NOColor cards last), then by id, which orders the faces of a
        /// colour by value and keeps copies together.
        /// </summary>
        public int CompareTo(CardDef _other)
        {
            if (Color != _other.Color)
            {
                return ((int)Color).CompareTo((int)_other.Color);
            }
            return CardGUID.CompareTo(_other.CardGUID);
        }
    }
}
