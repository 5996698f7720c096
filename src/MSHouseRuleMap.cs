/*
 * Static tables that map each house-rule or play-mode value to the text shown for it. The static
 * constructor fills them once, before the class is first used. Most entries are localization keys,
 * but score limits above 0 map to their own number as literal text. SortedList keeps keys
 * ascending, so iterating a table yields options in value order.
 */
using System.Collections.Generic;

public class MSHouseRuleMap
{
    public static SortedList<int, string> PLAYMODE_MAP = new SortedList<int, string>();
    public static SortedList<int, string> STACKING_MAP = new SortedList<int, string>();
    public static SortedList<int, string> SEVENZERO_MAP = new SortedList<int, string>();
    public static SortedList<int, string> JUMPIN_MAP = new SortedList<int, string>();
    public static SortedList<int, string> FORCEPLAY_MAP = new SortedList<int, string>();
    public static SortedList<int, string> FREEWILDDRAWFOUR_MAP = new SortedList<int, string>();
    public static SortedList<int, string> DRAW2MATCH_MAP = new SortedList<int, string>();
    public static SortedList<int, string> SCORELIMIT_MAP = new SortedList<int, string>();

    /// <summary>
    /// Add throws on a duplicate key, so each value can appear only once per table.
    /// </summary>
    static MSHouseRuleMap()
    {
        PLAYMODE_MAP.Add(0, "UI_MATCHSETUP_MENU_TIP_CLASSIC");
        PLAYMODE_MAP.Add(1, "UI_MATCHSETUP_MENU_TIP_2V2");

        // The on/off rules share one pair of keys: 0 maps to CHOICEB and 1 to CHOICEA.
        STACKING_MAP.Add(0, "UI_HELPOPTIONS_03_OPTIONC_CHOICEB");
        STACKING_MAP.Add(1, "UI_HELPOPTIONS_03_OPTIONC_CHOICEA");

        SEVENZERO_MAP.Add(0, "UI_HELPOPTIONS_03_OPTIONC_CHOICEB");
        SEVENZERO_MAP.Add(1, "UI_HELPOPTIONS_03_OPTIONC_CHOICEA");

        JUMPIN_MAP.Add(0, "UI_HELPOPTIONS_03_OPTIONC_CHOICEB");
        JUMPIN_MAP.Add(1, "UI_HELPOPTIONS_03_OPTIONC_CHOICEA");

        FORCEPLAY_MAP.Add(0, "UI_HELPOPTIONS_03_OPTIONC_CHOICEB");
        FORCEPLAY_MAP.Add(1, "UI_HELPOPTIONS_03_OPTIONC_CHOICEA");

        FREEWILDDRAWFOUR_MAP.Add(0, "UI_HELPOPTIONS_03_OPTIONC_CHOICEB");
        FREEWILDDRAWFOUR_MAP.Add(1, "UI_HELPOPTIONS_03_OPTIONC_CHOICEA");

        DRAW2MATCH_MAP.Add(0, "UI_HELPOPTIONS_03_OPTIONC_CHOICEB");
        DRAW2MATCH_MAP.Add(1, "UI_HELPOPTIONS_03_OPTIONC_CHOICEA");

        // Score limit 0 is the only non-numeric option, matching MSAdapter's use of 0 as the
        // default.
        SCORELIMIT_MAP.Add(0, "UI_MATCHSETUP_MENU_TIP_ONE_ROUND");
        SCORELIMIT_MAP.Add(200, "200");
        SCORELIMIT_MAP.Add(300, "300");
        SCORELIMIT_MAP.Add(500, "500");
    }
}
