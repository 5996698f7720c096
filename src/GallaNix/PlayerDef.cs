/*
 * Describes one player in a match: type, names, deck position, remaining cards, scores, turn
 * order, ids and pad index. It also holds profile statistics that carry NonSerialized so
 * serialization skips them. Clone copies most of these, deep-copies RemainCards through
 * CardDef.Clone, and leaves Portrait, PlayerUid, Order and PadIndex at their defaults.
 */
using System;
using System.Collections.Generic;
using GamepadInput;
using Valdemex.Util;
using UnityEngine;

namespace GallaNix
{
/// <summary>
/// Player定義クラス
/// </summary>
[Serializable]
public class PlayerDef
{
    /// <summary>
    /// -1 marks "no player" and "no pad".
    /// </summary>
    public const int kInvalidPlayerIndex = -1;
    public const int kInvalidPadIndex = -1;
    /// <summary>
    /// プレイヤーの最大数
    /// </summary>
    public const int PLAYER_COUNT = 4;
    /// <summary>
    /// プレイヤータイプ
    /// </summary>
    public enum PlayerType
    {
        /// <summary>
        /// AI
        /// </summary>
        AI,
        /// <summary>
        /// ホストプレイヤー
        /// </summary>
        Human,
        /// <summary>
        /// リモートプレイヤー
        /// </summary>
        Remote,
        /// <summary>
        /// Count equals the number of real types (3) and is not itself a player type.
        /// </summary>
        Count,
    }
    /// <summary>
    /// プレイヤーアバターの画像。以下のフォルダに置かれています：  "Assets/100.UI/600.Common/Atlas/Character/GamePlay/"
    /// </summary>
    public string Portrait
    {
        get;
        set;
    }

    public string AITextureName
    {
        get;
        set;
    }
	
	[NonSerialized]
	public float ClassicMissionUnlockRate;
	[NonSerialized]
	public float SocialMissionUnlockRate;
	[NonSerialized]
	public float FunMissionUnlockRate;
	[NonSerialized]
	public int WinMatchNum;
	[NonSerialized]
	public int LifeTimeScore;
	[NonSerialized]
	public int BluffDraw4Num;
    [NonSerialized]
    public bool UsePsnAvatar;
	
	public string PlatformId = String.Empty;
	[NonSerialized]
	public string FavouriteTitleName = String.Empty;
	[NonSerialized]
	public string FavouriteHouseRuleName = String.Empty;
    [NonSerialized]
    public int XPLevel = 1;
    /// <summary>
    /// Log tag
    /// </summary>
    private string LogTag = "PlayerDef";

	public string PlayerActualName
	{
		get ;
		set;
	}


	/// <summary>
	/// プレイヤーのDeck上の位置
	/// </summary>
	public Deck_Enum Position {
		get ;
		set;
	}


	/// <summary>
	/// プレイヤーの残りカード
	/// </summary>
	public List<CardDef> RemainCards {
		get ;
		set;
	}
    [NonSerialized]
    public int TeamIndex;
	/// <summary>
	/// ラウンドスコア
	/// </summary>
	public int RoundScore {
		get ;
		set;
	}
	
	public int TotalScore {
		get ;
		set;
	}

	/// <summary>
	/// プレイヤー順番
	/// </summary>
	public int Order {
		get ;
		set;
	}

	/// <summary>
	/// プレイヤータイプ
	/// </summary>
	public PlayerType Type {
		get ;
		set;
	}
	/// <summary>
	/// playerUid on PSN Host side
	/// used for UNOTablet inorder to 
	/// update Matchingdata
	/// obtain NpAvtar
	/// </summary>
	public int PlayerUid {
		get ;
		set;
	}
	/// <summary>
	/// プレイヤー識別子、パット
	/// </summary>
	public GamePad.Index PadIndex
	{
		get;
		set;
	}
	
	/// <summary>
	/// Write-only: adds 1 to a zero-based platform pad number, so 0 becomes (GamePad.Index)1.
	/// </summary>
	public byte PadIndexOnPlatform {
		set
		{
            PadIndex = (GamePad.Index)value + 1;
        }
	}

	/// <summary>
	/// プレイヤータイプをチェックする
	/// </summary>
	/// <returns><c>true</c>, if human player was ised, <c>false</c> otherwise.</returns>
	public bool IsHumanPlayer()
	{
        return Type == PlayerType.Human;
	}

	public bool IsAIPlayer()
	{
        return Type == PlayerType.AI;
	}
	
	public bool IsRemotePlayer()
	{
        return Type == PlayerType.Remote;
	}



	/// <summary>
 	/// ログ出す
	/// </summary>
	private void Info(string _content)
	{
		MSDebug.Log(LogTag +": "+_content);
	}

	public void Log()
	{
	}

	public PlayerDef Clone()
	{
		PlayerDef newPD = new PlayerDef();

		newPD.Type = Type;

		newPD.PlayerActualName = PlayerActualName;
		newPD.PlatformId = PlatformId;
		newPD.AITextureName = AITextureName;
		newPD.Position = Position;
		newPD.RoundScore = RoundScore;
		newPD.TotalScore = TotalScore;
        newPD.XPLevel = XPLevel;
        newPD.FavouriteTitleName = FavouriteTitleName;
        newPD.FavouriteHouseRuleName = FavouriteHouseRuleName;
		newPD.ClassicMissionUnlockRate = ClassicMissionUnlockRate;
		newPD.SocialMissionUnlockRate = SocialMissionUnlockRate;
		newPD.FunMissionUnlockRate = FunMissionUnlockRate;
		newPD.WinMatchNum = WinMatchNum;
		newPD.LifeTimeScore = LifeTimeScore;
		newPD.BluffDraw4Num = BluffDraw4Num;
        newPD.UsePsnAvatar = UsePsnAvatar;
        newPD.TeamIndex = TeamIndex;
        

		// A null card list stays null in the copy; otherwise each CardDef is cloned so the lists
		// share no entries.
		if( null != RemainCards ){
			newPD.RemainCards = new List<CardDef>();
			foreach( CardDef cardDef in RemainCards){
				newPD.RemainCards.Add (cardDef.Clone ());
			}
		}

		return newPD;
	}
}
}
