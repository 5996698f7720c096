/*
 * Holds one lobby entry's id, name, host flag, avatar, menu state and player type; the constructor
 * sets all of these except PlatformId, which stays at its default until assigned.
 */
using UnityEngine;

using GamepadInput;
namespace GallaNix
{
public class LocalLobbyPlayer
{
	public int id;
	public string name;
	public bool isHost;
	public string avatar;
	public LocalLobbyCtrl.ELocalLobbyMenuState state;
	public GallaNix.PlayerDef.PlayerType type;

	public platformId_Orbis PlatformId;



	public LocalLobbyPlayer(int _id, string _name, bool _isHost, string _avatar, LocalLobbyCtrl.ELocalLobbyMenuState _state, GallaNix.PlayerDef.PlayerType _type)
	{
		id = _id;
		name = _name;
		isHost = _isHost;
		avatar = _avatar;
		state = _state;
		type = _type;
	}
}
}
