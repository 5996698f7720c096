using GallaNix;
using UnityEngine;

namespace UNOSave
{
    /// <summary>
    /// Keys take their values by position. Append new keys at the end so existing members keep
    /// their numbers.
    /// </summary>
    public enum SaveDataKeys
    {
        EnterIpAddress,      //用户输入过的IP地址
        PlayerEnterName,    //用户名
        PlayerChosenAvatarIndex,    //用户头像
        IsShowPlaylinkTips,     //是否需要显示playlink tips
        IsChangedPlayerInfo,
        IsShowedRulebook,   //是否显示过规则书页
        IsShowedHotspot,    //是否显示过hotspot弹窗
        ReviewPlayMatchTimes,   //Review起初版本游戏局数
        MusicValue,         //当前音乐设置音量
        SoundValue,         //当前音效设置音量
        IsShowedReviewPopup //运行时记录当前时间段是否已经显示过了弹窗

    }
}
