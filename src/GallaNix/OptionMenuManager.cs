/*
 * Exposes the last awakened instance through static Instance, which is null before Awake and after
 * any instance is destroyed. Both virtual hooks are empty unless overridden.
 */
using UnityEngine;

namespace GallaNix
{
	public class OptionMenuManager : MonoBehaviour
	{
		protected static OptionMenuManager _instance;

		public static OptionMenuManager Instance
		{
			get
			{
				return _instance;
			}
		}

		void Awake()
		{
			_instance = this;
		}

		void OnDestroy()
		{
			_instance = null;
		}





		public virtual void OnEnterScreenAdjust() 
		{
		}



		public virtual void OnBackScreenAdjust()
		{
		}
	}
}
