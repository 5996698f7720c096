/*
 * Builds the list of enabled theme card GUIDs from a bit mask held by MenuPlayLinkWrapper, and
 * maps between those GUIDs, the card indices the game uses and action names. Initialize from the
 * base class runs initThemeCardGUID, which must happen before index or GUID lookups because they
 * read the per-instance list. Indices place classic cards first, then enabled theme cards in bit
 * order, then the fixed Alien cards, and GetIndexOfGuid and GetCardGUID follow that same layout.
 * Action names come from the low byte of a GUID.
 */
namespace GallaNix.GamePlay
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    public class ThemeCardJustDance : ThemeCardLogicBase
    {
        /// <summary>
        /// GetThemeActionType reads only the low byte of these GUIDs: 21744 &amp; 255 is 240, which
        /// is the getdown entry in CardJustDanceValue.
        /// </summary>
        public static ushort ThemeCard_GetDown = 21744;

        public static ushort ThemeCard_HotNumber = 21745;

        public static ushort ThemeCard_CrossFade = 21746;

        public static ushort ThemeCard_Invader = 21747;

        /// <summary>
        /// These are available whatever the mask holds; their low bytes run from 244 to 255 in
        /// order, matching CardAlienValue.
        /// </summary>
        public static List<ushort> ThemeCard_Alien = new List<ushort> {
            21748,
            21749,
            21750,
            21751,
            21752,
            21753,
            21754,
            21755,
            21756,
            21757,
            21758,
            21759
        };

        public static Dictionary<eJustDanceFunction, int> CardJustDanceValue = new Dictionary<eJustDanceFunction, int>
        {
            {
                eJustDanceFunction.getdown,
                240
            },
            {
                eJustDanceFunction.hotnumber,
                241
            },
            {
                eJustDanceFunction.crossfade,
                242
            },
            {
                eJustDanceFunction.invader,
                243
            }
        };

        public static List<int> CardAlienValue = new List<int> {
            244,
            245,
            246,
            247,
            248,
            249,
            250,
            251,
            252,
            253,
            254,
            255
        };

        public static Dictionary<eJustDanceFunction, string> CardJustDanceMap = new Dictionary<eJustDanceFunction, string>
        {
            {
                eJustDanceFunction.getdown,
                "Card_JustDance_GetDown"
            },
            {
                eJustDanceFunction.hotnumber,
                "Card_JustDance_HotNumber"
            },
            {
                eJustDanceFunction.crossfade,
                "Card_JustDance_CrossFade"
            },
            {
                eJustDanceFunction.invader,
                "Card_JustDance_Invader"
            },
            {
                eJustDanceFunction.alien,
                "Card_JustDance_Alien"
            }
        };

        /// <summary>
        /// Holds the enabled theme cards in mask bit order; it is filled by initThemeCardGUID and
        /// is empty until then.
        /// </summary>
        private List<ushort> JustDanceCardGUIDs = new List<ushort>();

        protected override void loadColorTextures()
        {
        }

        //
        // メソッド
        //

        protected override void initThemeCardGUID()
        {
            byte currentThemeCardIdx = Valdemex.Util.SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentThemeCardIdx;
            Debug.Log("ThemeCardJustDance : initThemeCardGUID: " + currentThemeCardIdx);
            this.JustDanceCardGUIDs.Clear();
            // Bits 0 to 3 enable GetDown, HotNumber, CrossFade and Invader, and higher bits are
            // ignored. Example: a mask of 10 (binary 1010) gives [HotNumber, Invader], so
            // HotNumber takes the first theme slot.
            int getDownOn = currentThemeCardIdx & 1;
            int hotNumberOn = (currentThemeCardIdx >> 1) & 1;
            int crossFadeOn = (currentThemeCardIdx >> 2) & 1;
            int invaderOn = (currentThemeCardIdx >> 3) & 1;
            if (getDownOn != 0)
            {
                this.JustDanceCardGUIDs.Add(ThemeCardJustDance.ThemeCard_GetDown);
            }
            if (hotNumberOn != 0)
            {
                this.JustDanceCardGUIDs.Add(ThemeCardJustDance.ThemeCard_HotNumber);
            }
            if (crossFadeOn != 0)
            {
                this.JustDanceCardGUIDs.Add(ThemeCardJustDance.ThemeCard_CrossFade);
            }
            if (invaderOn != 0)
            {
                this.JustDanceCardGUIDs.Add(ThemeCardJustDance.ThemeCard_Invader);
            }
        }

        public override byte GetIndexOfGuid(ushort _guid)
        {
            if (ThemeCard_Alien.Contains(_guid))
            {
                for (int i = 0; i < ThemeCard_Alien.Count; i++)
                {
                    if (ThemeCard_Alien[i] == _guid)
                    {
                        // Alien cards follow every enabled theme card: with two enabled, 21750
                        // (position 2) gets the classic count plus 4. The byte cast wraps past
                        // 255.
                        return (byte)(CardManager.Cards.ClassicCardGUIDs.Length + this.JustDanceCardGUIDs.Count + i);
                    }
                }
            }
            int classicCount = CardManager.Cards.ClassicCardGUIDs.Length;
            for (int j = 0; j < this.JustDanceCardGUIDs.Count; j++)
            {
                ushort guid = this.JustDanceCardGUIDs[j];
                if (guid == _guid)
                {
                    return (byte)(j + classicCount);
                }
            }
            // Unknown GUIDs also yield 0.
            return 0;
        }

        public override int GetThemeCardsCount()
        {
            // Counts only the enabled cards, not the Alien cards that GetCardGUID can also return.
            return this.JustDanceCardGUIDs.Count;
        }

        public override ushort GetCardGUID(int _index)
        {
            if (_index >= JustDanceCardGUIDs.Count)
            {
                // Indices past the enabled cards address ThemeCard_Alien. With two cards enabled,
                // index 2 returns 21748, while index 14 falls through to the error and returns 0.
                // A negative index throws from the list indexer.
                int index = _index - this.JustDanceCardGUIDs.Count;
                if (index < ThemeCard_Alien.Count)
                {
                    return ThemeCard_Alien[index];
                }
                Debug.LogError("ThemeCardJustDance=>GetCardGUID : Why [retIndex >= ThemeCard_Alien.Count] ?");
                return 0;
            }
            return this.JustDanceCardGUIDs[_index];
        }

        public override string GetCardPrefabName(CardDef _def)
        {
            // Enum.Parse is case-sensitive and throws if ThemeAction is null or is not an
            // eJustDanceFunction name; a parsed value missing from CardJustDanceMap throws
            // KeyNotFoundException.
            eJustDanceFunction eJustDanceFunction = (eJustDanceFunction)Enum.Parse(typeof(eJustDanceFunction), _def.ThemeAction);
            Debug.Log("ThemeCardJustDance : " + String.Format("GetCardPrefabName -> type is {0}", eJustDanceFunction.ToString()));
            return CardJustDanceMap[eJustDanceFunction];
        }

        public override string GetThemeActionType(ushort _cardGUID)
        {
            string result = String.Empty;
            // Only the low byte matters, so any GUID ending in 240 to 243 maps to a named action
            // and one ending in 244 to 255 maps to alien. Anything else gives an empty string.
            byte b = (byte)(_cardGUID & 255);
            if (b == CardJustDanceValue[eJustDanceFunction.getdown])
            {
                result = eJustDanceFunction.getdown.ToString();
            }
            else if (b == CardJustDanceValue[eJustDanceFunction.hotnumber])
            {
                result = eJustDanceFunction.hotnumber.ToString();
            }
            else if (b == CardJustDanceValue[eJustDanceFunction.crossfade])
            {
                result = eJustDanceFunction.crossfade.ToString();
            }
            else if (b == CardJustDanceValue[eJustDanceFunction.invader])
            {
                result = eJustDanceFunction.invader.ToString();
            }
            else if (CardAlienValue.Contains(b))
            {
                result = eJustDanceFunction.alien.ToString();
            }
            return result;
        }
    }
}
