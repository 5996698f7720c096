/*
 * Computes transform layouts that fan menu items along a circular arc, and adds two scene helpers.
 * Each generator places item i at an angle proportional to its offset from the middle index, on a
 * circle whose zero-angle point is the local origin (0.4 higher when Util.NeedSafetyRegion is
 * set). Earlier items get a larger z. Each generator returns one TransformMetaData per item, in
 * index order. The *OriginalInfo variants give the evenly spaced rest layout, and the *Info
 * variants take a selected index and shift items around it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GallaNix
{
	public class MenuManagerUtil {
		public MenuManagerUtil() {}

		static public bool UNITYMSGRECIEVED {
			get { return ifMessageReceived; }
			set {ifMessageReceived = value;}
		}

		static bool ifMessageReceived = false;

		static public void ResetUnityMsgRecievingStatus()
		{
			ifMessageReceived = false;
		}


		/// <summary>
		/// Rest layout for the main menu: 4 degree steps on a radius of 20. Example with _count 5:
		/// the middle index is 2, so item 0 gets offset -2, an arc angle of -8 degrees, z 0.8 and a
		/// z rotation of +12 degrees. Item 2 sits at the origin with z 0.4. A _count of 0 or less
		/// returns an empty list.
		/// </summary>
		public static List<TransformMetaData> generateMenuItemOriginalInfo(int _count)
		{
			List<TransformMetaData> _originalDatas = new List<TransformMetaData>();

		// This is a half-integer for even counts, e.g. 1.5 for 4 items, so the arc stays symmetric
		// and no item sits exactly at angle 0.
		float _itemCenterIndex = (_count - 1) / 2.0f;

			// 默认情况下，每个角度差是4度
			float _perItemAngle = 4f;
			float _itemScale = 1.1f;

			// 中间的点是0， 然后两侧依次变化
			for (int _i = 0; _i < _count; ++_i)
			{
				float _index = _i - _itemCenterIndex;


				float _eachAngle = _index * _perItemAngle / 180.0f * 3.1415f;

				// 需要考虑逆时针方向转换
				Vector3 _axisValue = new Vector3(0, Util.NeedSafetyRegion ?  -(18.0f +2.0f ) +0.4f : -(18.0f +2.0f) , 0); // 对齐至原点，然后将它逆时针画园

				Vector3 _unitVector = new Vector3(Mathf.Sin(_eachAngle), Mathf.Cos(_eachAngle), 0); // 单位方向向量
				_unitVector.Normalize();

				TransformMetaData _transData = new TransformMetaData();

				// The centre at y -20 plus a radius-20 vector puts a zero-angle item at the
				// origin; positive angles move right and down the arc.
				_transData.localPosition = _axisValue + _unitVector * (18.0f +2.0f);

				_transData.localPosition.z = (0.2f) * (_count - 1 - _i);

				// The tilt is 1.5 times the placement angle, so items lean further than their
				// position on the arc alone would turn them.
				_transData.localEulerAngles = new Vector3(0, 0, -(_index * _perItemAngle * 1.5f)); // 根据圆周角画园，然後每个旋转与y方向的逆时针角度相等

				_transData.localScale = new Vector3(_itemScale, _itemScale, _itemScale);

				_originalDatas.Add(_transData);
			}

			return _originalDatas;
		} // end of generateMenuItemOriginalInfo



		/// <summary>
		/// Selected layout for the main menu. _sel must lie in 0.._count-1, or indexing
		/// _calculateAngles throws. The selection keeps its rest angle, and every other item adds
		/// 1.7/diff degrees, which pushes neighbours away, the nearest most. Example with _count 5
		/// and _sel 1: the selection stays at -4 degrees, item 0 goes to -9.7, item 2 to 1.7, item
		/// 3 to 4.85 and item 4 to about 8.57.
		/// </summary>
		public static List<TransformMetaData> generateMenuItemInfo(int _count, int _sel)
		{
			List<TransformMetaData> _originalDatas = new List<TransformMetaData>();


		float _itemCenterIndex = (_count - 1) / 2.0f;

		float _normalScaleValue = 1.1f;
		float _zoomStateScaleValue = 1.1f;

		// 默认情况下，每个角度差是4度
		float _perItemAngle = 4f;
		float _offSetV = 1.7f; // 额外加成
		List<float> _calculateAngles = new List<float>();
		while( _calculateAngles.Count != _count)
		{
			_calculateAngles.Add(0.0f);
		}

		_calculateAngles[_sel] = (_sel - _itemCenterIndex) * _perItemAngle;

		// sel左侧的角度计算
		for (int _i = 0; _i < _sel; ++_i)
		{
			float _diffIndex = _i - _sel;

			// _diffIndex is negative on this side, so the 1/_diffIndex term is negative too and
			// moves items further left.
			_calculateAngles[_i] = _calculateAngles[_sel]+ (_diffIndex * _perItemAngle) + (1f/_diffIndex) * _offSetV;
		}

		if(_sel < _count - 1)
		{
			// sel右侧的角度计算
			for(int _i = _sel +1; _i < _count; ++_i)
			{
				float _diffIndex = (_i - _sel);

				_calculateAngles[_i] = _calculateAngles[_sel]+ (_diffIndex * _perItemAngle) + (1f/_diffIndex) * _offSetV;
			}
		}

		for(int _i = 0; _i < _calculateAngles.Count ; ++ _i)
		{
			_calculateAngles[_i] = _calculateAngles[_i]*0.0174527778f;
		}

		// 中间的点是0， 然后两侧依次变化
		for (int _i = 0; _i < _count; ++_i)
		{
			float _eachAngle = _calculateAngles[_i];

			// 需要考虑逆时针方向转换
			Vector3 _axisValue = new Vector3(0, Util.NeedSafetyRegion ?  -(18.0f +2.0f ) +0.4f : -(18.0f +2.0f) , 0); 

			Vector3 _unitVector = new Vector3(Mathf.Sin(_eachAngle), Mathf.Cos(_eachAngle), 0); // 单位方向向量
			_unitVector.Normalize();

			TransformMetaData _transData = new TransformMetaData();

			_transData.localPosition = _axisValue + _unitVector * (18.0f + 2.0f);

			_transData.localPosition.z = (0.2f) * (_count - 1 - _i);

			// The tilt uses the unshifted rest angle, so spreading changes positions but not
			// tilts.
			_transData.localEulerAngles = new Vector3(0, 0, -((_i - _itemCenterIndex) * _perItemAngle * 1.5f)); // 根据圆周角画园，然後每个旋转与y方向的逆时针角度相等

			_transData.localScale = new Vector3(_normalScaleValue, _normalScaleValue, _normalScaleValue);

			// 选中状态的scale有少许变化
			if (_i == _sel)
			{
					// The pushed position stays on the same radius, 0.25 further out. The unit
					// vector has no z, so the z set above is kept.
					_transData.localPosition += _unitVector * 0.25f; // card and title move more right

					_transData.localScale = new Vector3(_zoomStateScaleValue, _zoomStateScaleValue, _zoomStateScaleValue);
				}

			_originalDatas.Add(_transData);
		}

		// pos值计算
		return _originalDatas;

	} // end of generateMenuItemInfo


		
		/// <summary>
		/// With _flag false, copies the cached TweenPosition onto Desktop/CardDeck and plays it
		/// forward. With _flag true, plays the object's existing tween in reverse. Nothing happens
		/// if the object or the cached tween is missing.
		/// </summary>
		public static void toggleCardDeck (bool _flag)
		{
			GameObject _cardDeckObj = GameObject.Find("Desktop/CardDeck");
			if (_cardDeckObj != null) {
				var res = MainMenuCardDeckTweenCache.Instance.getCardDeckTweenPos ();
				if (res != null) {
					if (!_flag) {
						MainMenuCardDeckTweenCache.CopyComponent< TweenPosition> (res, _cardDeckObj);
					}
					// 控制启用
					TweenPosition _tp = _cardDeckObj.GetComponent<TweenPosition> ();
					if (_flag == false) {
						_tp.PlayForward ();
					} else {
						_tp.PlayReverse ();
					}
				}
			}
		}

		public static TransformMetaData generateFirstLobbyMenuItemOriginalInfo()
		{
			return new TransformMetaData ()
			{
				localPosition = Vector3.zero, 
				localEulerAngles = Vector3.zero,
				localScale = new Vector3(0.8f, 0.8f, 0.8f)
			};
		}

		/// <summary>
		/// Rest layout for the lobby: 4.5 degree steps on a radius of 25, z steps of 0.06, scale
		/// 0.8, and a tilt equal to the placement angle. Example with _count 3: items sit at -4.5,
		/// 0 and 4.5 degrees with z 0.12, 0.06 and 0.
		/// </summary>
		public static List<TransformMetaData> generateLobbyMenuItemOriginalInfo(int _count)
		{
			List<TransformMetaData> _originalDatas = new List<TransformMetaData>();

			float _itemCenterIndex = (_count - 1) / 2.0f;

			// 默认情况下，每个角度差是4.5度
			float _perItemAngle = 4.5f;

			// 中间的点是0， 然后两侧依次变化
			for (int _i = 0; _i < _count; ++_i)
			{
				float _eachAngle = (_i - _itemCenterIndex) * _perItemAngle / 180.0f * 3.1415f;

				// 需要考虑逆时针方向转换
				Vector3 _axisValue = new Vector3(0, Util.NeedSafetyRegion ?   -(20.0f + 5.0f ) +0.4f : -(20.0f + 5.0f) , 0); // 对齐至原点，然后将它逆时针画园
				Vector3 _unitVector = new Vector3(Mathf.Sin(_eachAngle), Mathf.Cos(_eachAngle), 0); // 单位方向向量
				_unitVector.Normalize();

				TransformMetaData _transData = new TransformMetaData();

				_transData.localPosition = _axisValue + _unitVector * (20.0f + 5.0f);

				_transData.localPosition.z = (0.06f) *  (_count - 1 - _i);

				_transData.localEulerAngles = new Vector3(0, 0, -((_i - _itemCenterIndex) * _perItemAngle)); // 根据圆周角画园，然後每个旋转与y方向的逆时针角度相等

				_transData.localScale = new Vector3(0.8f, 0.8f, 0.8f);

				_originalDatas.Add(_transData);
			}

			return _originalDatas;
		} // end of generateLobbyMenuItemOriginalInfo


		/// <summary>
		/// Selected lobby layout. The first, last and selected items keep their rest angles. Every
		/// other item shifts away from the selection by up to 1.35 degrees, falling linearly to 0
		/// at the fixed ends. Example with _count 7 and _sel 3: items 1 and 2 move -0.45 and -0.9
		/// degrees, and items 4 and 5 move +0.9 and +0.45. An out-of-range _sel throws nothing but
		/// selects no item.
		/// </summary>
		public static List<TransformMetaData> generateLobbyMenuItemInfo(int _count, int _sel)
		{
			List<TransformMetaData> _originalDatas = new List<TransformMetaData>();

			float _itemCenterIndex = (_count - 1) / 2.0f;

			// 默认情况下，每个角度差是4.5度

			float _fixIndexFirst = 0;
			float _fixIndexLast = _count - 1;
			float _perItemAngle = 4.5f;
			float _totalDeltaAngle = 0.3f;
			float _deltaSizeAngle = 0.85600008f;

			// 中间的点是0， 然后两侧依次变化
			for (int _i = 0; _i < _count; ++_i)
			{
				float _eachAngle = (_i - _itemCenterIndex) * _perItemAngle / 180.0f * 3.1415f;

				bool _ifInMapCenterOrEdge = _i == _sel || _i == _fixIndexFirst || _i == _fixIndexLast;

				// Neither division below can be by zero: a left-sided item here has 0 < _i < _sel,
				// and a right-sided one has _sel < _i < _fixIndexLast.
				if (!_ifInMapCenterOrEdge)
				{
					//  i 值对应的角度值

					bool _ifIsLeftSided = _i < _sel;

					float _currentRotateAngle = 0;

					if (_ifIsLeftSided)
					{
						_currentRotateAngle = -_totalDeltaAngle * _perItemAngle * (_i - _fixIndexFirst) / (_sel - _fixIndexFirst);
					}
					else
					{
						_currentRotateAngle = _totalDeltaAngle * _perItemAngle * (_fixIndexLast - _i) / (_fixIndexLast - _sel);
					}

					// 添加修正量s
					_eachAngle += _currentRotateAngle / 180.0f * 3.1415f;
				}


				// 需要考虑逆时针方向转换
				Vector3 _axisValue = new Vector3(0, Util.NeedSafetyRegion ?  -(20.0f +5.0f) + 0.4f : -(20.0f +5.0f) , 0); // 对齐至原点，然后将它逆时针旋转
				Vector3 _unitVector = new Vector3(Mathf.Sin(_eachAngle), Mathf.Cos(_eachAngle), 0); // 单位方向向量
				_unitVector.Normalize();

				TransformMetaData _transData = new TransformMetaData();

				_transData.localPosition = _axisValue + _unitVector * (20.0f + 5.0f);

				_transData.localPosition.z = 0.06f * (_count - 1 - _i);

				_transData.localEulerAngles = new Vector3(0, 0, -((_i - _itemCenterIndex) * _perItemAngle)); // 根据圆周角画园，然後每个旋转与y方向的逆时针角度相等

				_transData.localScale = new Vector3(0.8f, 0.8f, 0.8f);

				// 选中状态的scale有少许变化
				if (_i == _sel)
				{
					_transData.localPosition += _unitVector * 0.25f; // card and title move more right
					// This z is below every other item's z, which is always 0 or more.
					_transData.localPosition.z = -0.1f;
					_transData.localScale = new Vector3(_deltaSizeAngle, _deltaSizeAngle, _deltaSizeAngle);
				}

				_originalDatas.Add(_transData);
			}

			// pos值计算
			return _originalDatas;
		} // end of generateLobbyMenuItemInfo



		// 添加一个GameObject 的查找函数，查找所有的场景object，而不是只有Active的

		public static GameObject FindGameObject (string _str)
		{
			// FindObjectsOfTypeAll also returns inactive objects, which GameObject.Find skips. The
			// first exact name match in the returned order wins, and null means no match.
			var res = Resources.FindObjectsOfTypeAll<Transform> ();
			foreach (Transform _transform in res) {
				if (_transform.gameObject.name == _str) {
					return _transform.gameObject;
				}
			}
			return null;
		} // end of FindGameObject

		/// <summary>
		/// For each direct child, this begins a TweenAlpha on _obj and then recurses into the
		/// child. _obj's tween is therefore begun once per child, and an object without children
		/// gets none.
		/// </summary>
		public static void disableObject (GameObject _obj) {
			for (int i = 0; i < _obj.transform.childCount; ++i) {
				TweenAlpha.Begin (_obj, 0f, 0.5f);
				MenuManagerUtil.disableObject(_obj.transform.GetChild(i).gameObject);
			}
		}

	}

}
