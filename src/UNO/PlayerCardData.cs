/*
 * Serializable profile-card statistics read by PlayerCardTitle and PlayerCardMatchData;
 * FavorHouseRule defaults to a localization term key.
 */
using System;

namespace UNO
{

[Serializable]
public class PlayerCardData
{
	public float TitleProgression;
	public float ClassicProgression;
	public float SocialProgression;
	public float FunProgression;
	public int MatchWinCount;
	public int LifeTimeScore;
	public int JokerCount;
	public bool IsUnoMaster;
	public float LevelProgression;
	public string PlayerName = string.Empty;
	public int Level = 1;
	public string FavorHouseRule = "PC_TITLE_CLASSIC";
	public string TitleName = string.Empty;
	public string ProfileId = string.Empty;
}
}
