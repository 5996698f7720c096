/*
 * Keeps a copy of this object's TweenPosition on a separate, shared GameObject so it can be read
 * back later through the static instance. Awake creates the holder once and records the latest
 * instance, and Start then copies the tween onto it.
 */
using UnityEngine;
using System.Reflection;

namespace GallaNix
{
	public class MainMenuCardDeckTweenCache : MonoBehaviour
	{
		public static MainMenuCardDeckTweenCache _instance;

		public static GameObject tpContainer;

		public static MainMenuCardDeckTweenCache	Instance
		{
			get
			{
				return _instance;
			}
		}

		// Use this for initialization
		void Start () {
			storeCardDeckTweenPos ();
		}

		void	Awake()
		{
			// The holder is static, so later instances reuse it instead of creating another one.
			if( tpContainer == null)
			{
				tpContainer = new GameObject ("StoreTweenPosContainer");
			}
			_instance = this;
		}

		public void storeCardDeckTweenPos()
		{	TweenPosition tweenPosComp = transform.GetComponent<TweenPosition>();

			CopyComponent (tweenPosComp, tpContainer);
		}

		public TweenPosition 	getCardDeckTweenPos()
		{	return tpContainer.GetComponent<TweenPosition> ();
		}


		public static T CopyComponent<T> (T original, GameObject destination) where T : Component
		{
			System.Type type = original.GetType ();
			Component copy = destination.GetComponent (type);
			if (copy != null) 
			{
				GameObject.DestroyImmediate (copy);
			}
			// Any earlier copy is removed first, so the holder carries only the newest copy of
			// this type. Only the public fields returned by GetFields are copied, not properties.
			copy = destination.AddComponent (type);
			System.Reflection.FieldInfo[] fields = type.GetFields ();
			foreach (System.Reflection.FieldInfo field in fields) 
			{
				field.SetValue (copy, field.GetValue (original));
			}

			return copy as T;
		}
	}
}
