namespace UNO
{

/// <summary>
/// The card themes. A theme's name is also the name of its resource folder ("Theme/Rabbids/...")
/// and the suffix of its logic classes (ThemeCardRabbids, PlayerLogicRabbids, CardLogicRabbids),
/// and its value indexes per-theme arrays such as the deck materials, so Classic is 0 and the
/// default of a fresh setting. None is last and means no theme is selected.
/// </summary>
public enum Theme_Enum
{
	Classic,
	Rabbids,
	Rayman,
	JustDance,
	Winter,
	None,
}

}
