/*
 * Help-menu item that adds only a public constructor to MenuItemBase.
 */
using Valdemex.Util;
using UnityEngine;
using GallaNix;
using GallaNix.Localization;

public class Script_HelpOption_RuleBook : MenuItemBase
{
    public Script_HelpOption_RuleBook()
    { }
}
