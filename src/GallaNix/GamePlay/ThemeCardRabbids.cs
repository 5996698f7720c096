/*
 * Rabbids counterpart of ThemeCardJustDance: initThemeCardGUID turns the low four bits of the
 * MenuPlayLinkWrapper mask into an ordered list of enabled card GUIDs. The lookups translate
 * between those GUIDs, card indices placed after the classic cards, prefab names and action names.
 * There is no extra fixed group, so indices and counts come only from the enabled list, which must
 * be built through Initialize first.
 */
namespace GallaNix.GamePlay
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class ThemeCardRabbids : ThemeCardLogicBase
    {
        /// <summary>
        /// 13552 &amp; 255 is 240, which GetThemeActionType reads as pepperjuice; the next three
        /// GUIDs give 241 to 243 in turn.
        /// </summary>
        public static ushort ThemeCard_PepperJuice = 13552;

        public static ushort ThemeCard_LandMine = 13553;

        public static ushort ThemeCard_ComingThrough = 13554;

        public static ushort ThemeCard_WildBlueYonder = 13555;

        /// <summary>
        /// These low-byte values overlap the ones ThemeCardJustDance uses, so the result depends on
        /// which theme's object is asked.
        /// </summary>
        public static Dictionary<eRabbidsFunction, int> CardRabbidsValue = new Dictionary<eRabbidsFunction, int>
        {
            {
                eRabbidsFunction.pepperjuice,
                240
            },
            {
                eRabbidsFunction.landmine,
                241
            },
            {
                eRabbidsFunction.comingthrough,
                242
            },
            {
                eRabbidsFunction.wildblueyonder,
                243
            }
        };

        public static Dictionary<eRabbidsFunction, string> CardRabbidsMap = new Dictionary<eRabbidsFunction, string>
        {
            {
                eRabbidsFunction.landmine,
                "Card_Rabbids_LandMine"
            },
            {
                eRabbidsFunction.pepperjuice,
                "Card_Rabbids_PepperJuice"
            },
            {
                eRabbidsFunction.comingthrough,
                "Card_Rabbids_ComingThrough"
            },
            {
                eRabbidsFunction.wildblueyonder,
                "Card_Rabbids_WildBlueYonder"
            }
        };

        /// <summary>
        /// Holds the enabled cards in bit order and stays empty until initThemeCardGUID runs.
        /// </summary>
        private List<ushort> RabbidCardGUIDs = new List<ushort>();

        protected override void loadColorTextures()
        {
        }

        //
        // メソッド
        //

        protected override void initThemeCardGUID()
        {
            byte currentThemeCardIdx = Valdemex.Util.SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentThemeCardIdx;
            Debug.Log("ThemeCardRabbids : initThemeCardGUID: " + currentThemeCardIdx);
            this.RabbidCardGUIDs.Clear();
            // Bit 0 is PepperJuice, and bits 1 to 3 are LandMine, ComingThrough and
            // WildBlueYonder. Example: mask 5 (binary 0101) yields [PepperJuice, ComingThrough],
            // so ComingThrough sits at list position 1.
            int pepperJuiceOn = currentThemeCardIdx & 1;
            int landMineOn = (currentThemeCardIdx >> 1) & 1;
            int comingThroughOn = (currentThemeCardIdx >> 2) & 1;
            int wildBlueYonderOn = (currentThemeCardIdx >> 3) & 1;
            if (pepperJuiceOn != 0)
            {
                this.RabbidCardGUIDs.Add(ThemeCardRabbids.ThemeCard_PepperJuice);
            }
            if (landMineOn != 0)
            {
                this.RabbidCardGUIDs.Add(ThemeCardRabbids.ThemeCard_LandMine);
            }
            if (comingThroughOn != 0)
            {
                this.RabbidCardGUIDs.Add(ThemeCardRabbids.ThemeCard_ComingThrough);
            }
            if (wildBlueYonderOn != 0)
            {
                this.RabbidCardGUIDs.Add(ThemeCardRabbids.ThemeCard_WildBlueYonder);
            }
        }

        public override byte GetIndexOfGuid(ushort _guid)
        {
            int classicCount = CardManager.Cards.ClassicCardGUIDs.Length;
            for (int i = 0; i < this.RabbidCardGUIDs.Count; i++)
            {
                ushort guid = this.RabbidCardGUIDs[i];
                if (guid == _guid)
                {
                    // The index is the list position plus the classic card count, so ComingThrough
                    // in the example above gets the classic count plus 1. The byte cast wraps past
                    // 255.
                    return (byte)(i + classicCount);
                }
            }
            // A GUID that is not in the list also returns 0.
            return 0;
        }

        public override int GetThemeCardsCount()
        {
            return this.RabbidCardGUIDs.Count;
        }

        public override ushort GetCardGUID(int _index)
        {
            // Any index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
            return this.RabbidCardGUIDs[_index];
        }

        public override string GetCardPrefabName(CardDef _def)
        {
            Type type = base.GetType();
            // Throws if ThemeAction is null or is not an eRabbidsFunction name (the match is
            // case-sensitive); a value absent from CardRabbidsMap throws KeyNotFoundException.
            eRabbidsFunction eRabbidsFunction = (eRabbidsFunction)Enum.Parse(typeof(eRabbidsFunction), _def.ThemeAction);
            Debug.Log(type.Name + " : " + string.Format("GetCardPrefabName -> type is {0}", eRabbidsFunction.ToString()));
            return CardRabbidsMap[eRabbidsFunction];
        }

        public override string GetThemeActionType(ushort _cardGUID)
        {
            string result = string.Empty;
            // Low bytes 240 to 243 pick an action whatever the high byte is; any other value
            // returns an empty string.
            byte b = (byte)(_cardGUID & 255);
            if (b == CardRabbidsValue[eRabbidsFunction.landmine])
            {
                result = eRabbidsFunction.landmine.ToString();
            }
            else if (b == CardRabbidsValue[eRabbidsFunction.pepperjuice])
            {
                result = eRabbidsFunction.pepperjuice.ToString();
            }
            else if (b == CardRabbidsValue[eRabbidsFunction.comingthrough])
            {
                result = eRabbidsFunction.comingthrough.ToString();
            }
            else if (b == CardRabbidsValue[eRabbidsFunction.wildblueyonder])
            {
                result = eRabbidsFunction.wildblueyonder.ToString();
            }
            return result;
        }
    }
}
