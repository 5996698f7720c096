using System;
using Object = UnityEngine.Object;

#if MULTIPLAYER
#endif
using Valdemex.Util;
using GamepadInput;
using System.Xml.Serialization;
using UnityEngine;

namespace GallaNix
{
	public class PlayerAction
	{
		public string ActionName;
		public object[] Parms;
		
		public PlayerAction( string name,object[] parms)
		{
			ActionName = name;
			Parms = parms;
		}
	}
}
