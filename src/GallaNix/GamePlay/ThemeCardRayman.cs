/*
 * Rayman theme logic following the same pattern as ThemeCardRabbids: the low four bits of the
 * MenuPlayLinkWrapper mask choose which of four card GUIDs are enabled. The enabled list, built
 * through Initialize, drives the index, count and GUID lookups, with indices placed after the
 * classic cards. Prefab names come from the card definition's ThemeAction, and action names come
 * from a GUID's low byte.
 */
namespace GallaNix.GamePlay
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class ThemeCardRayman : ThemeCardLogicBase
    {
        /// <summary>
        /// 17652 &amp; 255 is 244, the escape entry in CardRaymanValue; the following GUIDs give
        /// 245 to 247.
        /// </summary>
        public static ushort ThemeCard_Escape = 17652;

        public static ushort ThemeCard_PunchingThings = 17653;

        public static ushort ThemeCard_Dragon = 17654;

        public static ushort ThemeCard_Mirror = 17655;

        /// <summary>
        /// Values 244 to 247 overlap the first four Alien values in ThemeCardJustDance, so the same
        /// low byte can name different actions in different themes.
        /// </summary>
        public static Dictionary<eRaymanFunction, int> CardRaymanValue = new Dictionary<eRaymanFunction, int>
        {
            {
                eRaymanFunction.escape,
                244
            },
            {
                eRaymanFunction.punchingthings,
                245
            },
            {
                eRaymanFunction.dragon,
                246
            },
            {
                eRaymanFunction.mirror,
                247
            }
        };

        public static Dictionary<eRaymanFunction, string> CardRaymanMap = new Dictionary<eRaymanFunction, string>
        {
            {
                eRaymanFunction.mirror,
                "Card_Rayman_Mirror"
            },
            {
                eRaymanFunction.dragon,
                "Card_Rayman_Dragon"
            },
            {
                eRaymanFunction.escape,
                "Card_Rayman_Escape"
            },
            {
                eRaymanFunction.punchingthings,
                "Card_Rayman_PunchingThings"
            }
        };

        /// <summary>
        /// Holds the enabled cards in bit order and stays empty until initThemeCardGUID runs.
        /// </summary>
        private List<ushort> RaymanCardGUIDs = new List<ushort>();

        protected override void loadColorTextures()
        {
        }

        //
        // メソッド
        //

        protected override void initThemeCardGUID()
        {
            byte currentThemeCardIdx = Valdemex.Util.SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentThemeCardIdx;
            Debug.Log("ThemeCardRayman : initThemeCardGUID: " + currentThemeCardIdx);
            this.RaymanCardGUIDs.Clear();
            // Bits 0 to 3 select Escape, PunchingThings, Dragon and Mirror. Example: mask 12
            // (binary 1100) gives [Dragon, Mirror]; bits above 3 are ignored.
            int escapeOn = currentThemeCardIdx & 1;
            int punchingThingsOn = (currentThemeCardIdx >> 1) & 1;
            int dragonOn = (currentThemeCardIdx >> 2) & 1;
            int mirrorOn = (currentThemeCardIdx >> 3) & 1;
            if (escapeOn != 0)
            {
                this.RaymanCardGUIDs.Add(ThemeCardRayman.ThemeCard_Escape);
            }
            if (punchingThingsOn != 0)
            {
                this.RaymanCardGUIDs.Add(ThemeCardRayman.ThemeCard_PunchingThings);
            }
            if (dragonOn != 0)
            {
                this.RaymanCardGUIDs.Add(ThemeCardRayman.ThemeCard_Dragon);
            }
            if (mirrorOn != 0)
            {
                this.RaymanCardGUIDs.Add(ThemeCardRayman.ThemeCard_Mirror);
            }
        }

        public override byte GetIndexOfGuid(ushort _guid)
        {
            int classicCount = CardManager.Cards.ClassicCardGUIDs.Length;
            for (int i = 0; i < this.RaymanCardGUIDs.Count; i++)
            {
                ushort guid = this.RaymanCardGUIDs[i];
                if (guid == _guid)
                {
                    // Dragon in that example is at position 0, so its index equals the classic
                    // card count. The byte cast wraps past 255.
                    return (byte)(i + classicCount);
                }
            }
            // Unknown GUIDs return 0 as well.
            return 0;
        }

        public override int GetThemeCardsCount()
        {
            return this.RaymanCardGUIDs.Count;
        }

        public override ushort GetCardGUID(int _index)
        {
            // Throws ArgumentOutOfRangeException for an index outside the enabled list.
            return this.RaymanCardGUIDs[_index];
        }

        public override string GetCardPrefabName(CardDef _def)
        {
            Type type = base.GetType();
            // Throws on a null or non-matching ThemeAction name; a parsed value that is not in
            // CardRaymanMap throws KeyNotFoundException.
            eRaymanFunction eRaymanFunction = (eRaymanFunction)Enum.Parse(typeof(eRaymanFunction), _def.ThemeAction);
            Debug.Log(type.Name + " : " + String.Format("GetCardPrefabName -> type is {0}", eRaymanFunction.ToString()));
            return CardRaymanMap[eRaymanFunction];
        }

        public override string GetThemeActionType(ushort _cardGUID)
        {
            string result = String.Empty;
            // Only the low byte is compared, so the high byte is ignored, and values outside 244
            // to 247 yield an empty string. The four branches test distinct values, so their order
            // does not change the result.
            byte b = (byte)(_cardGUID & 255);
            if (b == CardRaymanValue[eRaymanFunction.mirror])
            {
                result = eRaymanFunction.mirror.ToString();
            }
            else if (b == CardRaymanValue[eRaymanFunction.dragon])
            {
                result = eRaymanFunction.dragon.ToString();
            }
            else if (b == CardRaymanValue[eRaymanFunction.escape])
            {
                result = eRaymanFunction.escape.ToString();
            }
            else if (b == CardRaymanValue[eRaymanFunction.punchingthings])
            {
                result = eRaymanFunction.punchingthings.ToString();
            }
            return result;
        }
    }
}
