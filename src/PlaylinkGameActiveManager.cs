/*
 * Forwards Unity's pause and resume to NetworksManager's game-active update.
 */
using UnityEngine;
using Valdemex.Util;
using GallaNix;

public class PlaylinkGameActiveManager : MonoBehaviour
{
    void OnApplicationPause(bool paused)
    {
        SimpleSingleton<NetworksManager>.Instance.OnGameActiveUpdated (paused);
    }
}
