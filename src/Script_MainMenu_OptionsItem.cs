/*
 * Options entry that adds only a public constructor to MenuItemBase.
 */
using UnityEngine;
using Valdemex.Util;
using GallaNix;

public class Script_MainMenu_OptionsItem : MenuItemBase
{
    public Script_MainMenu_OptionsItem()
    { }
}
