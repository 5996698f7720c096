/*
 * Holds the chosen lobby and match modes as static settings read across the menus, such as
 * LobbyItem checking for 2v2.
 */
using UnityEngine;

public class LobbyMenuGlobalConfig
{
	public enum EMatchMode
	{
		eClassic,
		e2V2,
		eInvalid
	}

	public enum ELobbyMode
	{
		eCreate,
		eJoin,
		eInvited,
		eInvalid
	}

	public static LobbyMenuGlobalConfig.ELobbyMode LobbyMode
	{
		get;
		set;
	}

	public static LobbyMenuGlobalConfig.EMatchMode MatchMode
	{
		get;
		set;
	}
}
