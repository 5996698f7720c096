using System;
using System.Collections.Generic;
using UnityEngine;

namespace GallaNix
{
    /// <summary>
    /// The card table of a match and the cards queued on the draw deck. A card's deck index
    /// (IndexOfGuid) is its place in the classic cards, followed by the current theme's cards as
    /// the theme card logic numbers them.
    /// </summary>
    public class CardManager
    {
        /// <summary>
        /// The card ids by deck index. The classic deck is, per colour red, green, yellow, blue:
        /// one 0, two each of 1 to 9, two skips, two reverses and two draw twos (25 cards); then
        /// four wilds and four wild draw fours, 108 cards in all.
        /// </summary>
        public static class Cards
        {
            private const int kColorCount = 4;
            private const int kDrawTwoValue = 12;
            private const int kWildValue = 13;
            private const int kWildDrawFourValue = 14;
            private const int kBlackCopies = 4;
            /// <summary>
            /// Wild and wild draw four ids carry this set bit over colour NOColor, e.g. 0x14D0.
            /// </summary>
            private const int kBlackCardSet = 0x1000;

            public static readonly ushort[] ClassicCardGUIDs = buildClassicCardGUIDs();

            private static ushort[] buildClassicCardGUIDs()
            {
                List<ushort> guids = new List<ushort>();
                for (int color = 0; color < kColorCount; color++)
                {
                    guids.Add(makeGUID(0, color, 0, 0));
                    for (int value = 1; value <= kDrawTwoValue; value++)
                    {
                        guids.Add(makeGUID(0, color, value, 0));
                        guids.Add(makeGUID(0, color, value, 1));
                    }
                }
                for (int value = kWildValue; value <= kWildDrawFourValue; value++)
                {
                    for (int copy = 0; copy < kBlackCopies; copy++)
                    {
                        guids.Add(makeGUID(kBlackCardSet, (int)COLORS.NOColor, value, copy));
                    }
                }
                return guids.ToArray();
            }

            private static ushort makeGUID(int _set, int _color, int _value, int _copy)
            {
                return (ushort)(_set | (_color << 8) | (_value << 4) | _copy);
            }

            /// <summary>
            /// Deck index of a card id: a classic card's place in ClassicCardGUIDs, otherwise what
            /// the current theme card logic gives (0 for an id it does not know).
            /// </summary>
            public static byte IndexOfGuid(ushort _guid)
            {
                int index = Array.IndexOf(ClassicCardGUIDs, _guid);
                if (index >= 0)
                {
                    return (byte)index;
                }
                return ThemeManager.Instance.themeCardLogicBase.GetIndexOfGuid(_guid);
            }

            /// <summary>
            /// Card id at a deck index; indexes past the classic cards are asked of the current
            /// theme card logic, counted from its first card.
            /// </summary>
            public static ushort GetCardGUID(byte _indexOfGuid)
            {
                if (_indexOfGuid < ClassicCardGUIDs.Length)
                {
                    return ClassicCardGUIDs[_indexOfGuid];
                }
                return ThemeManager.Instance.themeCardLogicBase.GetCardGUID(_indexOfGuid - ClassicCardGUIDs.Length);
            }
        }

        private static CardManager _instance;

        public static CardManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CardManager();
                }
                return _instance;
            }
        }

        public CardManager()
        {
            DeckCardIndex = new List<byte>();
        }

        /// <summary>
        /// Deck indexes of the cards queued on the draw deck, next draw first.
        /// </summary>
        public List<byte> DeckCardIndex { get; private set; }

        public bool IsDeckEmpty()
        {
            return DeckCardIndex.Count == 0;
        }

        /// <summary>
        /// Extent of one card, measured on the classic card mesh set (every face shares the card's
        /// outline).
        /// </summary>
        public Bounds BoundBox
        {
            get
            {
                GameObject meshHolder = ThemeManager.Instance.GetCardMesh(true);
                Bounds bounds = meshHolder.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh.bounds;
                meshHolder.Recycle();
                return bounds;
            }
        }
    }
}
