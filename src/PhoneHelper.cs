/*
 * Wraps device-side services for the scenes: VideoAds calls that check for and play a rewarded
 * video, Tracker sends for events, logs and timings, a PlayerPrefs launch counter, the free disk
 * space under the persistent data path, and an MD5 hex digest. Of the public fields, only
 * m_StartTimeLoading is read here, as the start of the loading timing.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using AdNetwork;
using Analytics;

/// <summary>
/// The device side of the game: the rewarded-video SDK, analytics, free space, and the flags the
/// scenes share.
/// </summary>
public class PhoneHelper : MonoBehaviour
{
    public string ScenceType = "1";
    public int m_Theme = 0;
    public string IsADLobby = "false";
    public string IsADLoadingLobby = "false";
    public string IsADBackLobby = "false";
    public bool HasCheckAd = false;
    public bool HasCheckMission = false;
    public bool AutoCheckMission = false;
    public bool HasMissionInfo = false;
    public bool CheckingVersion = false;
    public bool reLoadOK = false;
    public bool canAutoLoad = true;
    public bool IfFacebookBonus = false;
    public int HasEnterGame = 0;
    public float MissionBoxSliderValue = 0f;
    public bool OnlyClickMission = false;
    public string ClickAdType = string.Empty;
    public bool m_IsCheckFrist2 = true;
    public float m_StartTimeLoading = 0f;

    //是否有视频广告
    public bool CheckAd(bool IfNotEnough)
    {
        return VideoAds.RequestOffer();
    }

    //播放视频广告，结果由SDK发回ControlManager
    public void StartADPlay()
    {
        VideoAds.Play();
    }

    //金币不足时第一次请求视频
    public void F_MoneyNotEnoughVideoFisrtRequest(bool IfNotEnough)
    {
        GetComponent<ControlManager>().StartAdFirst(IfNotEnough);
    }

    public void GetEventTrack(string action, string category, string label, int value)
    {
        Tracker.Send("event", action, category, label, value);
    }

    public void CallHolaAnalysislog(string type, string info)
    {
        Tracker.Send("log", type, info);
    }

    public void GetTimingTrackLoading()
    {
        // Sends the seconds since m_StartTimeLoading, then sets it back to 0; with a start of 3.5
        // and Time.time 10 it reports 6.5, and a second call with no new start measures from game
        // start.
        Tracker.Send("timing", "loading", Time.time - m_StartTimeLoading);
        m_StartTimeLoading = 0f;
    }

    public void GetTimingTrackQuit()
    {
        Tracker.Send("timing", "quit", Time.time);
    }

    //记录进入大厅的次数
    public void CheckAppNum()
    {
        // A missing key counts as 0, so the first call stores 1, and Save writes it out at once.
        PlayerPrefs.SetInt("AppNum", PlayerPrefs.GetInt("AppNum", 0) + 1);
        PlayerPrefs.Save();
    }

    //数据目录所在磁盘的剩余空间
    public long F_GetCanUseSpace()
    {
        // DriveInfo is built from the full path of the data folder and reports the bytes free to
        // the current user on that drive.
        return new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace;
    }

    public string CalculateMD5Hash(string input)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            // "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 hash becomes a
            // 32-character string.
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
