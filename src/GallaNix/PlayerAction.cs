using System;
using Valdemex.MobileGame.CardGame;
using Valdemex.MobileGame;
using Object = UnityEngine.Object;

#if MULTIPLAYER
using Valdemex.MultiPlayerNetcode;
#endif
using Valdemex.Util;
using GamepadInput;
using System.Xml.Serialization;
using UnityEngine;

using Valdemex.CardGame.UNO;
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
