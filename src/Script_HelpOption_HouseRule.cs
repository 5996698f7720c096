/*
 * Help-menu item that adds only a public constructor to MenuItemBase.
 */
using UnityEngine;
using GallaNix;
using Valdemex.Util;

public class Script_HelpOption_HouseRule : MenuItemBase
{
	
    public Script_HelpOption_HouseRule()
    { }

       
}
