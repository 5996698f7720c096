/*
 * Works out screen-dependent hand layout sizes once and then places a player's hand cards by
 * walking and reading the player's shared standard transform. InitScreenWidthScale must run first,
 * because every position method reads the static widths and counts it sets. GetCardsNormalPosition
 * and GetCardBottomPosition pick a layout. Up to CollapseCardsCount cards are spread evenly.
 * Larger hands are grouped by color. Both layouts move the standard transform, so a caller that
 * relies on its pose must reset it afterwards. The remaining helpers set render layers, blur
 * cameras, trim strings, shuffle lists and hide the Android splash.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;


namespace GallaNix
{
    public class Util
    {
    		#region Screen Adapt
		private const float HAND_CARDS_WIDTH = 7.6f;
		private const float HAND_CARD_WIDTH = 0.8f;
		private const float SELECTED_CARD_OFFSET = 0.2f;
	
		private const int COLLAPSE_CARDS_COUNT_MAX = 15;

		private const float SCREEN_RATIO_MIDDLE = 0.65f;
		private const float SCREEN_SAFETY_REGION_LIMIT = 0.5f;

		public static float ScreenWidthAdaptorScale{ get; set;}
		public static float ScreenAdaptorWidthScale{ get; set;}
		public static int CollapseCardsCount{ get; set;}
		public static float HandCardsWidth{ get; set;}
		public static float HandCardWidth{ get; set;}
		public static int HandCardCount{ get; set;}

		public static float CollapseNoSelectColorWidth{ get; set; }
		public static float CollapseNoSelectColorDistance{ get; set;}
		public static float CollapseSelectColorWidth{ get; set;}
		public static float CollapseSelectColorCardWidth{ get; set;}
		public static int CollapseSelectColorCount{ get; set;}

		public static bool IsUsePhoneScreen{ get; set;}
        public static float ScreenWidthScale{ get; private set;}
        public static bool NeedSafetyRegion{ get; private set;}

        public static Quaternion PlayLinkHideCardQuat = Quaternion.Euler(new Vector3(0, 180, 0));
        public static float IPHONEX_LEFT_RIGHT_OFFSET = 0.036124796f;
        public static float IPHONEX_BOTTOM_OFFSET = 0.053333335f;

		/// <summary>
		/// Inits the screen width scale.
		/// </summary>
		public static void InitScreenWidthScale()
		{
			// Aspect ratio relative to 16:9: 1920x1080 gives 1080/9 = 120, 1920/120 = 16, 16/16 =
			// 1, while 1024x768 gives 0.75.
			ScreenWidthScale = Screen.width / ((float)Screen.height / 9f) / 16f;

			CollapseNoSelectColorWidth = 0.078f;
			CollapseNoSelectColorDistance = 0.25f;

			// Wider than 16:9 is capped at a factor of 1, so a scale of 0.75 gives (int)(15 *
			// 0.75) = 11 cards before collapsing, and 1 or more gives 15.
			CollapseCardsCount = (int)(COLLAPSE_CARDS_COUNT_MAX * (ScreenWidthScale >= 1 ? 1 : ScreenWidthScale));
			HandCardsWidth = HAND_CARDS_WIDTH * (ScreenWidthScale >= 1 ? 1 : ScreenWidthScale);
			// At a scale of 1, 7.6 becomes 5.9; at 0.75, 5.7 becomes 4.0.
			if(HandCardsWidth > 1.7f)
			{
				HandCardsWidth -= 1.7f;
			}


			// The floor (0.078 + 0.25) * 5 + 0.078 = 1.718 keeps room for five color groups in the
			// collapsed layout.
			if(HandCardsWidth < (CollapseNoSelectColorWidth + CollapseNoSelectColorDistance)*5 + CollapseNoSelectColorWidth)
			{
				HandCardsWidth = (CollapseNoSelectColorWidth + CollapseNoSelectColorDistance)*5 + CollapseNoSelectColorWidth;
			}
			
			// The selected color gets what is left after four unselected groups and one more group
			// width, e.g. 5.9 - 1.312 - 0.078 = 4.51.
			CollapseSelectColorWidth = HandCardsWidth - (CollapseNoSelectColorWidth + CollapseNoSelectColorDistance)*4 - CollapseNoSelectColorWidth;
			CollapseSelectColorCardWidth = 0.5f;
			// Example: (int)(4.51 / 0.5) = 9 cards of the selected color fit at full spacing
			// before they are squeezed.
			CollapseSelectColorCount = (int)(CollapseSelectColorWidth/CollapseSelectColorCardWidth);
			
			HandCardWidth = HAND_CARD_WIDTH;
			// Example: (int)(5.9 / 0.8) = 7 cards fit at full width in the even layout; more cards
			// shrink the spacing.
			HandCardCount = (int)(HandCardsWidth / HandCardWidth);

			float ratio = (float)Screen.height / (float)Screen.width;
			// Height over width: 16:9 gives 0.5625, which counts as a phone screen, while 4:3
			// gives 0.75, which does not.
			if(ratio > SCREEN_RATIO_MIDDLE)
			{
				IsUsePhoneScreen = false;
			}
			else
			{
				IsUsePhoneScreen = true;
			}

			// A safety region is needed only at 0.5 or below, e.g. 19.5:9 gives about 0.46.
			if(ratio > SCREEN_SAFETY_REGION_LIMIT)
			{
				NeedSafetyRegion = false;
			}
			else
			{
				NeedSafetyRegion = true;
			}


			// 16:9 gives exactly 1 and wider screens give more. ScreenAdaptorWidthScale keeps that
			// unclamped value, while ScreenWidthAdaptorScale is clamped to 1 below.
			ScreenWidthAdaptorScale = (9f / 16f) / ratio;
			ScreenAdaptorWidthScale = ScreenWidthAdaptorScale;
			
			if(ScreenWidthAdaptorScale > 1)
			{
				ScreenWidthAdaptorScale = 1;
			}
		}
		#endregion
        /// <summary>
        /// Reads a public instance property by reflection; if none has that name, GetProperty
        /// returns null and the call throws.
        /// </summary>
        public static object GetPropertyValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }

        /// <summary>
        /// Snapshots the transform's values; parent is the same Transform reference, not a copy.
        /// </summary>
        public static TransformData CloneTransform(Transform target)
        {
            TransformData data = new TransformData();
            data.position = target.position;
            data.localPosition = target.localPosition;
            data.rotation = target.rotation;
            data.localRotation = target.localRotation;
            data.localScale = target.localScale;
            data.parent = target.parent;

            return data;
        }

        /// <summary>
        /// Builds the whole layout for cardsNum cards and copies out one entry; for an index
        /// outside the layout, pos is left as it was passed in.
        /// </summary>
        public static void GetCardBottomPosition(ref CardPosition pos, int cardsNum, int index, Player player)
        {
            Dictionary<int, CardPosition> listPos = new Dictionary<int, CardPosition>();

            if (cardsNum > CollapseCardsCount)
            {
                GetCollapseCardsButtomPosition(ref listPos, cardsNum, player);
            }
            else
            {
                GetCardsBottomPosition(ref listPos, cardsNum, player);
            }

            if (index < listPos.Count && index >= 0)
            { 
                pos.p = listPos[index].p;
                pos.q = listPos[index].q;
            }
        }

        /// <summary>
        /// Walks the five colors in enum order along the standard transform, assigning keys 0 to
        /// total-1 in that order. The selected color is spread at CollapseSelectColorCardWidth, or
        /// squeezed to fit CollapseSelectColorWidth. Each other color is packed into
        /// CollapseNoSelectColorWidth. Groups are separated by CollapseNoSelectColorDistance. The x
        /// positions are then recentred on the midpoint between the first and last card.
        /// </summary>
        public static void GetCollapseCardsButtomPosition(ref Dictionary<int, CardPosition> listPos, int cardsNum, Player player)
        {                      
            Transform standardTransform = player.StandardTransform;       
            CardPosition cardPos = new CardPosition();

            Dictionary<COLORS, int> colorLocate = new Dictionary<COLORS, int>();
            player.GetCardColorLocate(ref colorLocate);

            Dictionary<int, CardPosition> _listPos = new Dictionary<int, CardPosition>();
            int curCardColor = player.GetCurrentCardColor();
            int _cardsNum = player.GetAllCardsCount();

            float leftMax = 0f;
            float rightMax = 0f;

            int recordNum = 0;

            // Translations below accumulate, so the walk must start from the reset pose.
            player.ResetStandardTransform();
            for (int i = 0; i < 5; i++)
            {
                int tmpColor = i;
                // colorLocate needs an entry for each of the five colors 0 to 4, or this indexer
                // throws.
                int num = colorLocate[(COLORS) tmpColor];
                float spaceMult = 0f;

                if (tmpColor == curCardColor)
                { 
                    spaceMult = CollapseSelectColorCardWidth;
                    if (num > CollapseSelectColorCount)
                    { 
                        // Example: 12 selected cards with room for 9 use 4.51 / 12 ≈ 0.376 per
                        // card instead of 0.5.
                        spaceMult = CollapseSelectColorWidth / num;
                    }
                }
                else
                { 
                    if (num > 1)
                    { 
                        // Spreads the group across exactly the group width, e.g. 3 cards step by
                        // 0.039 to span 0.078.
                        spaceMult = CollapseNoSelectColorWidth / (num - 1); 
                    }
                    else
                    {
                        spaceMult = CollapseNoSelectColorWidth;
                    }
                }

                for (int j = 0; j < num; j++)
                {
                    // With applyOnce, only the card right after the selected one gets the 0.2
                    // shift. Because translations accumulate, every later card moves with it.
                    float tmpOffset = CalcUnselectCardOffset(recordNum, player.CurrentCardIndex, SELECTED_CARD_OFFSET, true);
                    standardTransform.Translate(tmpOffset, 0, 0);

                    // The first card of a group sits where the previous gap ended; later cards
                    // step by spaceMult.
                    if (j != 0)
                    {
                        standardTransform.Translate(spaceMult, 0, 0);
                    }
                    cardPos = new CardPosition();
                    cardPos.p = standardTransform.position;

                    // The first and last x values give the span that is recentred after the walk;
                    // the last index comes from the player's total card count.
                    if (recordNum == 0)
                    {
                        leftMax = cardPos.p.x;
                    }
                    else if (recordNum == _cardsNum - 1)
                    {
                        rightMax = cardPos.p.x;
                    }

                    // Tilts by 5 degrees only to capture the card's rotation, then undoes it so
                    // the walk keeps moving along the untilted axis.
                    standardTransform.Rotate(0, 5, 0);
                    cardPos.q = standardTransform.rotation;
                    standardTransform.Rotate(0, -5, 0);
                    _listPos[recordNum] = cardPos;

                    recordNum++;
                }

                // Empty colors add no space. After a non-empty group, the selected color adds one
                // more card step and other colors add the group gap.
                if (num > 0)
                {
                    if(tmpColor == curCardColor)
                    {
                        standardTransform.Translate(spaceMult, 0, 0);
                    }
                    else
                    {
                        standardTransform.Translate(CollapseNoSelectColorDistance, 0, 0);
                    }
                }                
            }

            // re-caculate all positions
            float middle = (rightMax - leftMax) / 2 + leftMax;

            // Shifts only x by the midpoint: first at -3 and last at 5 gives a middle of 1, so the
            // cards span -4 to 4.
            foreach (KeyValuePair<int, CardPosition> pair in _listPos)
            {
                CardPosition dstPos = pair.Value;
                dstPos.p = new Vector3(dstPos.p.x - middle, dstPos.p.y, dstPos.p.z);

                listPos[pair.Key] = dstPos;
            }  

        }
        

        /// <summary>
        /// Spreads cards symmetrically around index middle, resetting the transform for every card
        /// so offsets do not accumulate. Example: 5 cards give middle 2 and offsets -2 to 2 times
        /// width.
        /// </summary>
        public static void GetCardsBottomPosition(ref Dictionary<int, CardPosition> listPos, int cardsNum, Player player, bool dealCard = false)
        {           
            float middle = (cardsNum - 1) / 2.0f;
            Transform standardTransform = player.StandardTransform;
            CardPosition p;
            p = new CardPosition();

            float width = HandCardWidth;

            // Example: 10 cards with HandCardCount 7 shrink the spacing to 5.9 / 10 = 0.59.
            if (cardsNum > HandCardCount)
            {
                width = HandCardsWidth / cardsNum;
            }

            for (int i = 0; i < cardsNum; i++)
            {
                player.ResetStandardTransform();

                float offset = i - middle;
                float dir = -1;
                int j = i;

                // Key j still ends up with offset j - middle, as in the normal branch, but with no
                // selection shift; only the fill order is reversed. Example: 4 cards, i = 0 gives
                // offset 1.5 and j = 3, and 3 - 1.5 = 1.5.
                if (dealCard)
                {
                    offset = -offset; // reverse
                    j = cardsNum - 1 - i; // reverse
                    standardTransform.Translate(offset * width, 0, 0);
                    // -1 * -90 / 18 evaluates to 5 degrees, the same tilt as the other branch,
                    // where (-90) / 18 is the integer -5.
                    standardTransform.Rotate(0, dir * (-90) / 18, 0);
                }
                else
                {
                    // Cards left of the selected card shift by -0.1 and cards right of it by +0.1;
                    // with no selection there is no shift.
                    float tmpOffset = CalcUnselectCardOffset(i, player.CurrentCardIndex, 0.1f);
                    standardTransform.Translate(offset * width + tmpOffset, 0, 0);
                    standardTransform.Rotate(0, dir * ((-90) / 18), 0);
                }

                p = new CardPosition();
                p.p = standardTransform.position;
                p.q = standardTransform.rotation;

                listPos[j] = p;
            }
        }

        /// <summary>
        /// dealCard only affects the even layout; the collapsed layout ignores it.
        /// </summary>
        public static Dictionary<int, CardPosition> GetCardsNormalPosition(int cardsNum, Player player, bool dealCard = false)
        {         
            Dictionary<int, CardPosition> listPos = new Dictionary<int, CardPosition>();
            
            if (cardsNum > CollapseCardsCount)
            {
                GetCollapseCardsButtomPosition(ref listPos, cardsNum, player);
            }
            else
            {
                GetCardsBottomPosition(ref listPos, cardsNum, player, dealCard);
            }

            return listPos;
        }

        /// <summary>
        /// Moves every card except the one at index to the layout for the current count, and stops
        /// early if the layout has fewer entries than there are cards.
        /// </summary>
        public static void UpdateCardsPositionForDrawCards(List<Card> cards, Player player, int index, float _duration = 0.2f)
        {
            int num = cards.Count;
            Dictionary<int, CardPosition> listPos = GetCardsNormalPosition(num, player);

            for (int i = 0; i < num && i < listPos.Count; i++)
            {
                if (i != index)
                {
                    cards[i].updateCardPosition(listPos[i].p, listPos[i].q, _duration);
                }
            }
        }

        /// <summary>
        /// Each card's position is recomputed through a full layout, lifted if the card is being
        /// chosen, then offset by _distance.
        /// </summary>
        public static void MoveCard(Player _player, Vector3 _distance, float _duaration)
        {
            List<Card> lstCards = _player.cards;
            int lstSize = lstCards.Count;

            for (int i = 0; i < lstSize; ++i)
            {
                Card tCard = lstCards[i];
                CardPosition cardPos;
                if (tCard.Choosing)
                {
                    cardPos = GetCardSelectedPosition(lstSize, i, _player);
                }
                else
                {
                    cardPos = GetCardNormalPosition(lstSize, i, _player);
                }
                
                cardPos.p += _distance;
                tCard.MoveCard(cardPos.p, cardPos.q, _duaration, true);
            }
        }
        
		
		/// <summary>
		/// Leaves the player's standard transform at the given pose and writes the transform's
		/// resulting position and rotation back into the ref arguments.
		/// </summary>
		public static void MovePositionForDrawCard(ref Vector3 _pos, ref Quaternion _rot, Player _player)
		{
			GameManager gm = _player.GameManagers;
	
			_player.ResetStandardTransform();
			Transform standardTransform = _player.StandardTransform;
			standardTransform.position = _pos;
			standardTransform.rotation = _rot;
			
			_pos = standardTransform.position;
			_rot = standardTransform.rotation;
		}

        // <summary>
        // get card normal position
        // </summary>
        // <returns>The normal card position.</returns>
        // <param name="cardsNum">Cards number.</param>
        // <param name="index">Index.</param>
        public static CardPosition GetCardNormalPosition(int cardsNum, int index, Player player)
        {
            // A negative index passes this check and yields a default CardPosition, since
            // GetCardBottomPosition ignores out-of-range indexes.
            if (cardsNum <= 0 || index >= cardsNum)
            {
                throw new ArgumentException("cardsNum <=0 || index >= cardsNum");
            }

            CardPosition pos;
            pos = new CardPosition();
            GetCardBottomPosition(ref pos, cardsNum, index, player);

            return pos;
        }


        // <summary>
        // get card selected position
        // </summary>
        // <returns>The selected card position.</returns>
        // <param name="cardsNum">Cards number.</param>
        // <param name="index">Index.</param>
        public static CardPosition GetCardSelectedPosition(int cardsNum, int index, Player player)
        {
            CardPosition pos = GetCardNormalPosition(cardsNum, index, player);
            float normalAngleDegree = 40f;
            float normalAngle = normalAngleDegree * Mathf.Deg2Rad;

            float radius = 50.0f / 100.0f;

            float dx = radius * Mathf.Cos(normalAngle);
            float dy = radius * Mathf.Sin(normalAngle);

            // Lifts the card by 0.5 * cos(40°) ≈ 0.383 on y.
            pos.p.y += dx;

            return pos;
        }
        
        /// <summary>
        /// Same result as GetCardNormalPosition but without its argument check.
        /// </summary>
        public static CardPosition GetUnFoldCardsPosition(int cardsNum, int index, Player player)
        {
            CardPosition pos;
            pos = new CardPosition();
            GetCardBottomPosition(ref pos, cardsNum, index, player);

            return pos;
        }

        /// <summary>
        /// Formats each byte as unpadded lowercase hex over the whole array, e.g. {1, 255} gives "[
        /// 0x1 0xff ]", and null gives "[ ]".
        /// </summary>
        public static string ByteArrayToH16String(byte[] _arr, int _len)
        {
            string tStr = "[ ";
            if (_arr != null)
            {
                for (int i = 0; i < _arr.Length; i++)
                {
                    tStr = tStr + ("0x" + System.Convert.ToString(_arr[i], 16) + " ");
                }
            }
            tStr = tStr + ("]");
            return tStr;
        }

        public static void SetLayerRecursively(GameObject _go, int _layerNumber)
        {
            // Passing true includes inactive children, and the result includes _go's own
            // transform.
            foreach (Transform trans in _go.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = _layerNumber;
            }
        }

        /// <summary>
        /// A selection of -1 means no card is selected. With applyOnce, only the card right after
        /// the selection gets the offset, e.g. selection 3 shifts only card 4. Otherwise cards
        /// before the selection get -offset and cards after it get +offset.
        /// </summary>
        private static float CalcUnselectCardOffset(int cardIndex, int selection, float offset, bool applyOnce = false)
        {
            if (selection == -1)
            {
                return 0;
            }

            if (applyOnce)
            {
                if (cardIndex == selection + 1)
                {
                    return offset;
                }

                return 0;
            }
            else
            {
                if (cardIndex < selection)
                {
                    return -offset;
                }
                else if (cardIndex > selection)
                {
                    return offset;
                }

                return 0;
            }
        }

        /// <summary>
        /// Fisher–Yates shuffle: each step swaps position n with a random index from 0 to n.
        /// </summary>
        public static void Shuffle<T>(List<T> _list)
        {
            System.Random rng = new System.Random();
            int n = _list.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                T tmpValue = _list[k];
                _list[k] = _list[n];
                _list[n] = tmpValue;
            }
        }
        
        public static Transform BringMeshToFrontOfNGUI(Transform _trans)
        {
            // Without the includeInactive flag, renderers on inactive children are skipped.
            Renderer[] lstRenderer = _trans.GetComponentsInChildren<Renderer>();

            foreach (Renderer render in lstRenderer)
            {
                render.sortingLayerName = "Overlay";
            }

            // Returns the same transform so the call can be chained.
            return _trans;
        }

        public static void BlurMainCamera(bool _toBlur)
        {
            if (_toBlur)
            {
                // Camera.main must exist, or this throws.
                TweenBlur.Begin(Camera.main.gameObject, 0.25f, 8.0f);
            }
            else
            {
                TweenBlur.Off(Camera.main);
            }
        }

        public static void UnBlurSpecificCamera(Camera _cam)
        {
            // Returns quietly when there is no camera to act on.
            if (_cam == null || _cam.gameObject == null)
            {
                return;
            }

            TweenBlur.Begin(_cam.gameObject, 0.2f, 0);
        }

        public static string GetPlayerDisplayName(string _name)
        {
            int maxLength = 16;
            // Names longer than 16 characters keep their first 16 and get "..." appended; a null
            // name throws.
            if (_name.Length <= maxLength)
            {
                return _name;
            }
            else
            {
                return _name.Substring(0, maxLength) + "...";
            }
        }

        /// <summary>
        /// Returns the key unchanged.
        /// </summary>
        public static KeyCode GetNGUIKeyCodeByRegion(KeyCode _key)
        {
            return _key;
        }

        /// <summary>
        /// Returns the url unchanged.
        /// </summary>
        public static string GetButtonMaterialUrlByRegion(string _btnType, string _url)
        {
            return _url;
        }

        /// <summary>
        /// Returns the id unchanged.
        /// </summary>
        public static string GetButtonAudioEventIDByRegion(string _btnType, string _id)
        {
            return _id;
        }

        /// <summary>
        /// Returns the key unchanged.
        /// </summary>
        public static string GetLocalizationKeyForController(string _key)
        {
            return _key;
        }

        public static string GetTrimedString(string _text)
        {
            string tText = string.Empty;

            // Trailing periods go first, then every U+2026 ellipsis anywhere is removed:
            // "Wait…..." becomes "Wait…" and then "Wait".
            tText = _text.TrimEnd('.');

            Regex tRegex = new Regex(@"\u2026");
            tText = tRegex.Replace(tText, string.Empty);

            return tText;
        }

        public static T ParseEnum<T>(string value)
        {
            // Parsing ignores case and throws if the name matches no member of T.
            return (T) Enum.Parse(typeof(T), value, true);
        }

        public static void SetRenderLayer(GameObject _gameObject, string _layerName)
        {
            int _layerIndex = LayerMask.NameToLayer(_layerName);

            _gameObject.layer = _layerIndex;
            // The result includes _gameObject itself, so the root is set twice.
            Transform[] tChildRen = _gameObject.GetComponentsInChildren<Transform>(true);

            foreach (Transform each in tChildRen)
            {
                each.gameObject.layer = _layerIndex;
            }
        }

        public static void SetRenderLayer(GameObject _gameObject, int _layerIndex)
        {
            _gameObject.layer = _layerIndex;
            Transform[] tChildRen = _gameObject.GetComponentsInChildren<Transform>(true);

            foreach (Transform each in tChildRen)
            {
                each.gameObject.layer = _layerIndex;
            }
        }

        public static void ShakePlayerHandCards(Player _target)
        {
            for (int i = 0, cShakeCard = _target.cards.Count; i < cShakeCard; i++)
            {
                // Only the first card gets true.
                _target.cards[i].ShakeAroundForward(i == 0);
            }
        }

        /// <summary>
        /// Close Android Splash
        /// </summary>
        public static void CloseAndroidSplash()
        {
            // Does nothing on other platforms. The using blocks release the JNI references to the
            // Unity player class and the current activity.
            if (Application.platform.Equals(RuntimePlatform.Android))
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("onHideSplash");
                    }
                }
            }
        }
    }
}
