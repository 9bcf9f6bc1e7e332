/*
 * Runs the lobby scene. Start resets slot and race session fields, restores the cached avatar,
 * sends the server sync (SyncMissionAndPay), picks a themed background, starts music, sends
 * tutorial tracking events and re-checks a stored pending purchase. Update drives a periodic ad
 * refresh, the mission-download overlay, the back key, a re-sync every 120 seconds once the first
 * reply has arrived, and a delayed cleanup of old files. The server reply in
 * MissionAndPay_CallBack feeds every database parser and sets the flags Update needs.
 * CheckNeedShowOtherWin is a popup chain: each step shows at most one alert whose named close
 * callback calls the chain again, and per-instance flags stop steps from repeating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Facebook;

//登录场景
public class ScenceView : ViewBase, EventHandler
{
    #region unity可见的变量    
    /// <summary>
    /// Toggled both by the timed ad block in Update and at the end of CheckNeedShowOtherWin, using
    /// the same three-part condition; the null checks let the scene run without it.
    /// </summary>
    public GameObject SenceAdObj;//进场景ad的对象
    public GameObject SettingEff;//设置里面的特效对象

    public GameObject ScencePanelFather;//场景大Panel
    public GameObject CheckMisDownLoadBg;
    public GameObject CheckMisInfoBg;
    public UIAtlas[] slotsAtlasArr;//slots资源图集

    public GameObject SettingPanel;
    public GameObject ControlPanel;
    public GameObject waitAnim;
    public GameObject SnowDown;//雪花动画
    public UIAtlas BackGroundAtlas;//背景大图集
    public GameObject SnowDownEff;
    public UISprite BackGround;//背景图片
    public GameObject Center;

    public bool m_ShowSetting;
    public bool m_NeedShowDayBonus;

    /// <summary>
    /// One-shot guards. The bag and FB-invite flags are set on the first call to their check. The
    /// start-game-bag flag is set once every start-game bag has been tried or none remain.
    /// </summary>
    private bool m_checkBagFirst;
    private bool m_checkFBInviteFirst;
    private bool m_checkStartGameBagFirst;
    #endregion
    #region 必须的变量
    /// <summary>
    /// Stays false until the first MissionAndPay_CallBack. While it is false, Update holds
    /// m_PassTime at 0, so no periodic re-sync can start.
    /// </summary>
    public bool CanReUpdate;

    /// <summary>
    /// Seconds since the last sync, compared against m_ReUpdate (120). When auto-load is blocked it
    /// is reset to 30, so the next try comes 120 - 30 = 90 seconds later.
    /// </summary>
    public float m_PassTime;//每次下载的间隔
    /// <summary>
    /// Set by CheckNeedToClean. Update then counts m_CleanPassTime up to m_CleanDelay before
    /// deleting files.
    /// </summary>
    bool CleanOldRes;
    float m_CleanPassTime;//每次删除的间隔
    /// <summary>
    /// Sprite names looked up in BackGroundAtlas. A themed name falls back to m_BigBg when the
    /// atlas lacks it.
    /// </summary>
    private string m_BigBg = "big_bg";
    private string m_BigBgSnow = "big_bg_snow";
    private string m_BigBgNewYear = "big_bg_newyear";
    private string m_BigBgLove = "big_bg_Love";

    private float m_ReUpdate = 120;
    private float m_CleanDelay = 5;

    /// <summary>
    /// Starts true, so the first chain pass that gets past the card and fund steps runs
    /// CheckFirstBuy and returns. Later passes skip that step.
    /// </summary>
    private bool m_ifCheckFirstBuy = true;
    private bool m_IfCheck;

    private bool ifBag;
    /// <summary>
    /// startGameBagNum is captured in Start. numGoing counts finished gift attempts, successful or
    /// failed, and CheckStartGameBag stops offering once the count reaches it.
    /// </summary>
    private int startGameBagNum;
    private int numGoing;

    #endregion
    #region 活动
    /// <summary>
    /// Set by Update when the mission check first finishes. CheckNeedShowOtherWin consumes it to
    /// start activity popups from index 0.
    /// </summary>
    public bool m_ifCheckActive;
    /// <summary>
    /// Scratch fields overwritten on each iteration of the activity-image loop in the ActiveOk
    /// handler.
    /// </summary>
    private string m_BackImg = string.Empty;
    private string m_GoToImg = string.Empty;
    private SettingDB.ActivityInfo m_activityTemp;
    private int m_ActivityNum;

    private string m_CloseImg = string.Empty;

    #endregion
    #region 签到变量
    public UILabel ExpLabX2;
    public UILabel DoubleCoinX2;
    #endregion
    #region FB头像
    public GameObject FBkuang;
    public UITexture HeadIcon;
    private string PathFile = "PlayerIcon/FBIcon.png";
    #endregion
    #region 检查分包
    /// <summary>
    /// The counter starts at 5 and the limit is 15, so the first ad refresh comes 10 seconds after
    /// V_IFAd turns true and then every 15 seconds.
    /// </summary>
    private float m_ChangeTimeGo = 5f;
    private float m_ChangeTime = 15f;
    private bool m_StartCheck = false;
    /// <summary>
    /// Ensures CheckNeedShowOtherWin is scheduled only once per view instance, on the first frame
    /// the overlay conditions hold.
    /// </summary>
    private bool CheckMissionOK = false;
    /// <summary>
    /// The overlay is closed once the download queue is still empty at the end of a 1-second
    /// window. CheckMisInfoOverStart guards the 50-second fallback Invoke so it is scheduled only
    /// once per overlay cycle.
    /// </summary>
    private float CheckMisInfoBgClickTime = 1f;
    private float CheckMisInfoBgClickTimeGo = 0f;
    private bool CheckMisInfoOverStart = true;

    /// <summary>
    /// Set by DownLoadNextLevel and read by IsEnoughFreeSpace, so the space check must run after
    /// this has been assigned.
    /// </summary>
    private MissionDB.MissionInfo m_missionInfo;
    private string m_MissionResPackPath;

    private float m_CheckDownLoadNextLvlTime = 10f;
    private float m_CheckDownLoadNextLvlGo = 10f;
    /// <summary>
    /// Limit the card popup and the fund popup to one showing each per view instance.
    /// </summary>
    private bool CheckOnceCard = false;
    private bool CheckOnceFund = false;
    #endregion
    #region 背景音乐
    /// <summary>
    /// Index 1 is used when V_NeedMissionType is "3", otherwise index 0. With that mission type the
    /// array needs at least two clips.
    /// </summary>
    public AudioClip[] BGSound;//背景音乐数组
    private AudioSource m_BGSound;
    private int BGSoundIndex;
    #endregion
    #region OnClick
    #region   Unity Function
    void Start()
    {
        safeUseDB();
        // The overlay starts visible. Update hides it once the download queue drains, or after 50
        // seconds.
        CheckMisInfoBg.SetActive(true);
        // Clears the slots and race activity type and the collect and jackpot flags when the lobby
        // starts.
        m_ControlMgr.m_DBMgr.m_slotsDB.M_RandomActivityType = string.Empty;
        m_ControlMgr.m_DBMgr.m_RaceDB.M_RandomActivityType = string.Empty;
        m_ControlMgr.m_DBMgr.m_slotsDB.UockSpin = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.HasCollectIconJackPot = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.HasCollectWild = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.HasTopCollect = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.m_hasOnceJackPotCollect = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.m_hasCollectSprite = false;

        m_ControlMgr.m_PhoneHelper.canAutoLoad = true;

        // "false" is the default used when the key is absent. A cached avatar is applied before
        // the server replies, and MissionAndPay_CallBack compares the server value against this
        // cached key later.
        if (PlayerPrefs.GetString("PlayIconNum", "false") != "false")
        {
            m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar = PlayerPrefs.GetString("PlayIconNum");
            SetIcon();
        }

        // With HasCheckMission false, SyncMissionAndPay passes true as the last argument of
        // F_PostInfoGetResult. When it is true, false is passed.
        m_ControlMgr.m_PhoneHelper.HasCheckMission = false;
        SyncMissionAndPay();

        // Drops the main texture of each slots atlas material.
        for (int i = 0; i < slotsAtlasArr.Length; i++)
        {
            slotsAtlasArr[i].spriteMaterial.mainTexture = null;
        }

        // Only sends timing tracking when a loading start time was recorded.
        if (m_ControlMgr.m_PhoneHelper.m_StartTimeLoading != 0)
        {
            m_ControlMgr.m_PhoneHelper.GetTimingTrackLoading();
        }

        // Every registered event is delivered to HandleEventMsg.
        RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus, this);
        RegisterEventHandle(EM_GAMEEVENT.VipInfoOk, this);
        RegisterEventHandle(EM_GAMEEVENT.GetBagOK, this);
        RegisterEventHandle(EM_GAMEEVENT.GetBagNotOK, this);
        RegisterEventHandle(EM_GAMEEVENT.ActiveOk, this);
        RegisterEventHandle(EM_GAMEEVENT.ClearScence, this);
        RegisterEventHandle(EM_GAMEEVENT.ChangeSound, this);
        RegisterEventHandle(EM_GAMEEVENT.ScenceViewRace, this);
        RegisterEventHandle(EM_GAMEEVENT.FacebookBonusEvent, this);

        if (m_ControlMgr.m_DBMgr.m_LvDB.V_isNew)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.WelcomeBonus, string.Empty);
        }
        startGameBagNum = m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum;
        numGoing = 0;
        ShowSetIsNew();
        ShowVipInfo();

        // Theme 1 uses the snow background and also turns on both snow objects, even when the snow
        // sprite is missing. Themes 2 and 3 use their own sprite, and any other theme uses big_bg.
        // For example, theme 1 with an atlas lacking "big_bg_snow" shows big_bg with snow falling.
        if (m_ControlMgr.m_PhoneHelper.m_Theme == 0)
        {
            BackGround.spriteName = m_BigBg;
        }
        else if (m_ControlMgr.m_PhoneHelper.m_Theme == 1)
        {
            if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgSnow))
            {
                BackGround.spriteName = m_BigBgSnow;
            }
            else
            {
                BackGround.spriteName = m_BigBg;
            }
            SnowDown.SetActive(true);
            SnowDownEff.SetActive(true);
        }
        else if (m_ControlMgr.m_PhoneHelper.m_Theme == 2)
        {
            if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgNewYear))
            {
                BackGround.spriteName = m_BigBgNewYear;
            }
            else
            {
                BackGround.spriteName = m_BigBg;
            }
        }
        else if (m_ControlMgr.m_PhoneHelper.m_Theme == 3)
        {
            if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgLove))
            {
                BackGround.spriteName = m_BigBgLove;
            }
            else
            {
                BackGround.spriteName = m_BigBg;
            }
        }
        else
        {
            BackGround.spriteName = m_BigBg;
        }

        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
        {
        }

        m_ControlMgr.m_WebHelper.V_IfDisconnect = true;

        PlayBGSound();

        // Sends the choose-game tutorial event once: only when V_TestInfo is "0" and V_TestSttep3
        // is still set, which is then cleared. The label is "Tutorial" at level 1 and
        // "Tutorial_Old" above it; levels below 1 send nothing.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0")//新手完成
            {
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3)
                {
                    m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3 = false;
                    m_ControlMgr.m_PhoneHelper.GetEventTrack("2_ChooseGame_N", "TutorialStep", "Tutorial", 1);
                }
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0")//新手完成
            {
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3)
                {
                    m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3 = false;
                    m_ControlMgr.m_PhoneHelper.GetEventTrack("2_ChooseGame_N", "TutorialStep", "Tutorial_Old", 1);
                }
            }
        }
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.SaveNoviceTipsInfo();
        }

        if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(4))
        {

        }

        m_ControlMgr.m_DBMgr.m_MissionDB.F_GetMissionDownload(m_ControlMgr.m_DBMgr.m_LvDB.V_Level);

        // Each new-tutorial flag is set to 1 when first seen at 0, so the step-7 event is sent
        // only once.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 = 1;
        }
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_7 == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_7 = 1;
            m_ControlMgr.m_PhoneHelper.GetEventTrack("7_BackHome", "TutorialStepNew", "TutorialNew", 1);
        }
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.SaveNewNoviceTipsInfo();
        }
        CheckADHasPlay();

        m_ControlMgr.m_PhoneHelper.CheckAppNum();
        // Recovers a stored purchase record. Pig and Activity purchases are re-verified with their
        // stored values, Video and FirstBuy records are deleted, and other types are left as they
        // are.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.IfLastPurchase())
        {
            switch (m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseType)
            {
                case (int)PurchaseType.Pig:
                    m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessPig2(m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue3, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue1, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue2);
                    break;
                case (int)PurchaseType.Video:
                    m_ControlMgr.m_DBMgr.m_SettingDB.DeleteLastPurchase();
                    break;
                case (int)PurchaseType.Activity:
                    m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccess2(m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue4, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue1, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue2, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue3);
                    break;
                case (int)PurchaseType.FirstBuy:
                    m_ControlMgr.m_DBMgr.m_SettingDB.DeleteLastPurchase();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 检查广告是否看过
    /// </summary>
    private void CheckADHasPlay()
    {
        // Consumes the stored ad marker: copies it into ClickAdType, sets V_NoAlertCoins to "1"
        // and deletes the key so a later Start does not repeat it.
        if ((PlayerPrefs.GetString("HasPlayAd", "false") != "false"))
        {
            m_ControlMgr.m_PhoneHelper.ClickAdType = PlayerPrefs.GetString("HasPlayAd");
            m_ControlMgr.m_DBMgr.m_SettingDB.V_NoAlertCoins = "1";
            PlayerPrefs.DeleteKey("HasPlayAd");
            PlayerPrefs.Save();
        }
    }

    //检查剩余空间是否足够下载关卡资源
    private bool IsEnoughFreeSpace()
    {
        // Compares free space with the mission pack size and records the size for the download
        // only when there is room. For example, a free value of 50,000,000 against a FileSize of
        // 80,000,000 returns false and records nothing.
        long freeSpace = m_ControlMgr.m_PhoneHelper.F_GetCanUseSpace();
        if (freeSpace < m_missionInfo.FileSize)
        {
            return false;
        }
        m_ControlMgr.m_ResHelper.V_DownFileSize = m_missionInfo.FileSize;
        return true;
    }

    private void DownLoadFinsh_CallBack(string xml)
    {
        // int.Parse throws a FormatException if the reply is not an integer.
        int result = int.Parse(xml);
        switch (result)
        {
            case 0:
                break;
            case 1:
                break;
        }
    }

    //下载下一关的资源包
    private void DownLoadNextLevel()
    {
        // Works on the head of V_NextOpenMission and builds the path "ms/<name>.assetbundle". If
        // the pack file already exists locally, the head is removed and the method recurses to the
        // next mission. Otherwise a download starts only when none is running and space suffices,
        // and the entry stays at the head.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission.Count > 0)
        {
            m_missionInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission[0]);
            if (m_missionInfo != null)
            {
                m_MissionResPackPath = "ms/" + m_missionInfo.name + ".assetbundle";
                if (!m_ControlMgr.m_ResHelper.F_IsHasMissionRes(m_missionInfo.name))
                {
                    if (!m_ControlMgr.m_ResHelper.F_IsExitsResPackFile(m_missionInfo.name))
                    {
                        if (!m_ControlMgr.m_ResHelper.V_IsDownFile && IsEnoughFreeSpace())
                        {
                            m_ControlMgr.m_ResHelper.m_IfDownLoadNExtLevel = true;
                            m_ControlMgr.m_ResHelper.F_StartDownLoadResPack(m_missionInfo.DownUrl, m_MissionResPackPath, m_missionInfo.name, new NetManager.RequestCallbackStringTable(DownLoadFinsh_CallBack));
                        }
                    }
                    else
                    {
                        m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission.RemoveAt(0);
                        DownLoadNextLevel();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fallback invoked 50 seconds after the overlay opens. It hides the overlay and re-arms
    /// CheckMisInfoOverStart so the next sync can schedule it again.
    /// </summary>
    private void CheckMisInfoOver()
    {
        CheckMisInfoBg.SetActive(false);
        CheckMisInfoBgClickTimeGo = 0;
        m_ControlMgr.m_ResHelper.IconDownLoadStart = false;
        CheckMisInfoOverStart = true;
    }

    //每隔3天清理一次旧资源
    private void CheckNeedToClean()
    {
        // The 1990 default makes the first run clean up. The threshold is strictly more than 3
        // days, so a last clean 3.5 days ago triggers cleanup. The timestamp is saved at once,
        // while the actual deletion waits for Update's delay.
        DateTime now = DateTime.Now;
        if (now.Subtract(Convert.ToDateTime(PlayerPrefs.GetString("CleanOldRes", "1990-1-1 00:00:00"))).TotalDays > 3)
        {
            PlayerPrefs.SetString("CleanOldRes", DateTime.Now.ToString());
            PlayerPrefs.Save();
            CleanOldRes = true;
            Debuger.Log("又到了删除旧资源的日子了");
        }
    }

    private void Update()
    {
        // Ad refresh, active only while V_IFAd is set.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IFAd)
        {
            m_ChangeTimeGo += Time.deltaTime;//时间走
            if (m_ChangeTimeGo >= m_ChangeTime)
            {
                m_ChangeTimeGo = 0;

                m_ControlMgr.m_PhoneHelper.F_MoneyNotEnoughVideoFisrtRequest(false);

                if ((SenceAdObj != null) && m_ControlMgr.m_DBMgr.m_LvDB.HasFirstNoOffersYesAD && m_ControlMgr.m_PhoneHelper.IsADLobby == "true")
                {
                    SenceAdObj.SetActive(true);
                }
                else if (SenceAdObj != null)
                {
                    SenceAdObj.SetActive(false);
                }
            }
        }

        // Runs every frame while the overlay is shown and both mission flags are set. It keeps the
        // main panel visible and keeps icon downloads running.
        if (CheckMisInfoBg.activeSelf && m_ControlMgr.m_PhoneHelper.HasCheckMission && m_ControlMgr.m_PhoneHelper.AutoCheckMission)
        {
            ScencePanelFather.SetActive(true);
            if (CheckMisInfoOverStart)
            {
                CheckMisInfoOverStart = false;
                Invoke("CheckMisInfoOver", 50f);
            }
            // On the first such frame, marks the next activity pass as the first one and starts
            // the popup chain after 0.5 seconds.
            if (!CheckMissionOK)
            {
                CheckMissionOK = true;
                m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne = true;
                m_ifCheckActive = true;
                Invoke("CheckNeedShowOtherWin", 0.5f);
            }
            m_ControlMgr.m_ResHelper.IconDownLoadStart = true;
            if (CheckMisInfoBg.activeSelf)//下载量值变化
            {//还在监测中
                // At the end of each full second the download queue is checked. If it is empty,
                // the overlay closes, the 50-second fallback is cancelled and the cleanup date is
                // checked. If it is not empty, another second is counted.
                CheckMisInfoBgClickTimeGo += Time.deltaTime;
                if (CheckMisInfoBgClickTimeGo >= CheckMisInfoBgClickTime)//1秒的监测时间完成
                {//1秒的下载列表空当就判断没得下了
                    CheckMisInfoBgClickTimeGo = 0;
                    if (m_ControlMgr.m_ResHelper.ListQueue.Count == 0)
                    {
                        CancelInvoke("CheckMisInfoOver");
                        CheckMisInfoOverStart = true;
                        m_ControlMgr.m_ResHelper.IconDownLoadStart = false;
                        CheckMisInfoBg.SetActive(false);
                        CheckNeedToClean();
                    }
                }
            }
        }

        // On Android, Escape and Home each send a quit tracking event. Escape is then also handled
        // below on every platform.
        if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Escape))
        {
            m_ControlMgr.m_PhoneHelper.GetEventTrack("back_home", "QUIT", "QUIT", 1);
        }
        if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Home))
        {
            m_ControlMgr.m_PhoneHelper.GetEventTrack("back_home", "QUIT", "QUIT", 1);
        }
        // Escape closes the open alert through an event if one exists, otherwise it opens the quit
        // confirmation.
        if (Input.GetKeyDown(KeyCode.Escape))//退出游戏
        {
            if (m_ControlMgr.m_AlertMgr.F_IsHasAlert())
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert);
            }
            else
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuitConfirm, string.Empty);
                m_ControlMgr.m_PhoneHelper.GetTimingTrackQuit();
            }
        }

        // Periodic re-sync: after 120 seconds it hides nothing, reopens the overlay, clears
        // AutoCheckMission and posts again. Clearing AutoCheckMission stops the overlay block
        // until the reply sets it back.
        if (CanReUpdate)
        {
            m_PassTime += Time.deltaTime;
            if (m_PassTime >= m_ReUpdate)
            {
                if (m_ControlMgr.m_PhoneHelper.canAutoLoad)
                {
                    m_PassTime = 0;
                    m_ControlMgr.m_PhoneHelper.AutoCheckMission = false;
                    CheckMisInfoBg.SetActive(true);
                    SyncMissionAndPay();
                }
                else
                {
                    m_PassTime = 30;
                }
            }
        }
        else
        {
            m_PassTime = 0;
        }
        if (CleanOldRes)
        {
            m_CleanPassTime += Time.deltaTime;
            // File deletion waits m_CleanDelay seconds, which is 5, after the cleanup is flagged.
            if (m_CleanPassTime >= m_CleanDelay)
            {
                m_CleanPassTime = 0;
                CleanOldRes = false;
                m_ControlMgr.m_ResHelper.F_DeleteOldFile("active", 10);/*活动的文件夹*/
                m_ControlMgr.m_ResHelper.F_DeleteOldFile("panel", 10);
                m_ControlMgr.m_ResHelper.F_DeleteOldFile("shopNew", 10);/*商城的文件夹*/
            }
        }
    }
    #endregion
    /// <summary>
    /// Dispatches the events registered in Start.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        if (EventId == EM_GAMEEVENT.CheckDayBonus)
        {
            ShowPlayerDayBonusNew();
        }
        else if (EventId == EM_GAMEEVENT.VipInfoOk)
        {
            ShowVipInfo();
        }
        else if (EventId == EM_GAMEEVENT.GetBagOK)
        {
            // GetBagOK only counts when ifBag was set by CheckStartGameBag, and the flag is
            // cleared after one use.
            if (ifBag)
            {
                getStartGameBag();
                ifBag = false;
            }
        }
        else if (EventId == EM_GAMEEVENT.GetBagNotOK)
        {
            getRewardNotSuccess();
        }
        else if (EventId == EM_GAMEEVENT.ClearScence)
        {
            Destroy(Center.gameObject);
        }
        else if (EventId == EM_GAMEEVENT.ChangeSound)
        {
            // "0" stops the music and "1" restarts it; any other value is ignored.
            if (Parameter1 == "0")
            {
                StopBGSound();
            }
            else if (Parameter1 == "1")
            {
                PlayBGSound();
            }
        }
        else if (EventId == EM_GAMEEVENT.ActiveOk)
        {

            // F_GetActiveEff returns -1 when there is no active effect of that type.
            float number = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff(6);//活动返回类型是6
            if (number != -1)
            {
                if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(3))
                {
                }
            }
            else
            {
                if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(3))
                {
                }
            }

            number = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff(1);//活动返回类型是1
            if (number != -1)
            {
                // Type 1 fills the experience label with thousands separators via "n0". Type 8
                // fills the coin label with plain ToString.
                ExpLabX2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10144), number.ToString("n0"));//经验X2
            }

            number = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff(8);//活动返回类型是8
            if (number != -1)
            {
                DoubleCoinX2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10143), number.ToString());//金币X2
            }

            number = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff(9);//活动返回类型是9
            if (number != -1)
            {

            }
            // For each activity, the two image URLs are hashed with MD5 into file names under
            // "active/". Both images are downloaded whenever the back image is missing; the go-to
            // image is not checked separately.
            m_ActivityNum = m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum;//其他活动
            if (m_ActivityNum > 0)
            {
                for (int i = 0; i < m_ActivityNum; i++)
                {
                    m_activityTemp = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(i);
                    m_BackImg = "active/" + m_ControlMgr.m_PhoneHelper.CalculateMD5Hash(m_activityTemp.ActiveImgAdd);
                    m_GoToImg = "active/" + m_ControlMgr.m_PhoneHelper.CalculateMD5Hash(m_activityTemp.GotoImgAdd);
                    if (!m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg))
                    {
                        m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.ActiveImgAdd, m_BackImg, null);
                        m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.GotoImgAdd, m_GoToImg, null);
                    }
                }
            }

            m_ControlMgr.m_ResHelper.F_DownLoadFile("Go.png", string.Empty, null);/*下载Go的按钮图片*/
        }
        else if (EventId == EM_GAMEEVENT.ScenceViewRace)
        {
            // Shows the race bonus alert only when a rank bonus exists and end info is present.
            if (m_ControlMgr.m_DBMgr.m_RaceDB.V_HasRankBonus() && (m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo != null))
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.EndHasBonus, "0");
            }
        }
        else if (EventId == EM_GAMEEVENT.FacebookBonusEvent)
        {
            // "-1" clears the pending flag and shows the Facebook bonus alert, whose close
            // re-enters the popup chain.
            if (Parameter1 == "-1")
            {
                m_ControlMgr.m_PhoneHelper.IfFacebookBonus = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FaceBookBonus, "0", gameObject, "CloseOtherWin");
            }
        }
    }
    #endregion
    #region onClick
    void OnClickGetMoreGold()//拿取免费金币
    {
        // Adds 2000 points through F_ChangePlayerPoint.
        m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(2000);
    }
    void OnClickAbout()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs, string.Empty);
    }
    void OnClickSign()
    {
    }
    void OnClickRank()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Top100, string.Empty);
        m_ControlMgr.m_PhoneHelper.CallHolaAnalysislog("T06", "03");
    }
    void OnClickQuit()
    {
        m_ControlMgr.m_DBMgr.F_ChangeScence("Quit", false, true, false, false);
    }
    void OnClickOpenVip()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.VipShowInfo, string.Empty);
        m_ControlMgr.m_PhoneHelper.CallHolaAnalysislog("T06", "02");
    }

    /// <summary>
    /// Returns true only when every activity has already been handled (index not below the count).
    /// Otherwise it returns false after either showing the alert or calling CloseActive. The first
    /// pass after a sync uses RateFirst and later passes use Rate; for example, RateFirst 0.3 with
    /// a draw of 0.42 skips that activity.
    /// </summary>
    public bool StartShowActive()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex < m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum)//显示活动图片
        {
            float rate = UnityEngine.Random.Range(0f, 1f);
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne)
            {
                if (rate < m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex).RateFirst)
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfoBox, m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex.ToString(), gameObject, "CloseActive");
                    return false;
                }
                else
                {
                    CloseActive();
                    return false;
                }
            }
            else
            {
                if (rate < m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex).Rate)
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfoBox, m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex.ToString(), gameObject, "CloseActive");
                    return false;
                }
                else
                {
                    CloseActive();
                    return false;
                }
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Advances to the next activity. Once the index reaches the count, it resumes the chain, which
    /// then skips the activity step because m_ifCheckActive is already false.
    /// </summary>
    void CloseActive()
    {
        m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex++;
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex < m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum)
        {
            StartShowActive();
        }
        else
        {
            CloseOtherWin();
        }
    }

    /// <summary>
    /// 新闻
    /// </summary>
    void ShowSetIsNew()
    {
        // News times are stored as six underscore-separated integers, year to second. A first
        // field of "0" returns early, and int.Parse or the DateTime constructor throw on malformed
        // or short values. The stored time is compared with the time of news entry 0.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewInfoNum > 0)
        {
            List<int> temInts = new List<int>();
            string[] mLocalDateTime = m_ControlMgr.m_DBMgr.m_SettingDB.V_NewsTime.Split('_');
            if (mLocalDateTime[0] == "0") { return; }
            foreach (var i in mLocalDateTime)
            {
                temInts.Add(int.Parse(i));
            }
            DateTime localTime = new DateTime(temInts[0], temInts[1], temInts[2], temInts[3], temInts[4], temInts[5]);

            mLocalDateTime = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNewByIndex(0).NewsTime.Split('_');
            temInts.Clear();
            foreach (var i in mLocalDateTime)
            {
                temInts.Add(int.Parse(i));
            }
            DateTime lastTime = new DateTime(temInts[0], temInts[1], temInts[2], temInts[3], temInts[4], temInts[5]);
            if (DateTime.Compare(localTime, lastTime) < 0)
            {

            }
        }
    }

    void PlayBGSound()
    {
        // Does nothing when V_Effect is 0. Any earlier source is stopped first so two loops never
        // overlap, then a looping clip is started at volume 0.8.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            if (m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType == "3")
            {
                BGSoundIndex = 1;
            }
            else
            {
                BGSoundIndex = 0;
            }

            if (m_BGSound != null)
            {
                if (m_BGSound.isPlaying)
                {
                    m_BGSound.Stop();
                }
            }
            m_BGSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BGSound[BGSoundIndex], true);
            m_BGSound.volume = 0.8f;
        }
    }

    void StopBGSound()
    {
        if (m_BGSound != null)
        {
            if (m_BGSound.isPlaying)
            {
                m_BGSound.Stop();
            }
        }
    }

    //检查新手引导
    bool CheckNoviceTips()
    {
        // Returning false halts the popup chain while either tutorial flag is still 0.
        if ((m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0) || (m_ControlMgr.m_DBMgr.m_SettingDB.V_IfNoviceTipsThird == 0))
        {
            return false;
        }
        return true;
    }

    //检查首充
    void CheckFirstBuy()
    {
        // Offers the first-buy alert when a product id is set and the remaining count is non-zero.
        // Otherwise it continues the chain directly.
        if ((m_ControlMgr.m_DBMgr.m_SettingDB.FiristBuy_pid != string.Empty) && (m_ControlMgr.m_DBMgr.m_SettingDB.FirstBuy_remainder != 0))
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FirstBuy, string.Empty, gameObject, "CloseOtherWin");
        }
        else
        {
            CloseOtherWin();
        }
    }

    //检查facebook奖励
    bool CheckFacebookBonus()
    {
        // The flag is cleared before showing the alert, so the chain re-entered from CloseOtherWin
        // passes this step.
        if (m_ControlMgr.m_PhoneHelper.IfFacebookBonus)
        {
            m_ControlMgr.m_PhoneHelper.IfFacebookBonus = false;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FaceBookBonus, "0", gameObject, "CloseOtherWin");
            return false;
        }
        return true;
    }

    bool CheckFBNewPlayer()
    {
        // Does not clear V_IsFBFirstLogin itself; the step returns false for as long as that flag
        // stays true.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFBFirstLogin)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, "99998", gameObject, "CloseOtherWin");
            return false;
        }
        return true;
    }

    //检查FB邀请码
    bool CheckHasFBInviteBonus()
    {
        // The guard is set before the test, so the invite alert can appear at most once per view
        // instance.
        if (!m_checkFBInviteFirst)
        {
            m_checkFBInviteFirst = true;
            if (m_ControlMgr.m_DBMgr.m_FriendGiftDB.V_IsFBFriendInvited)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, "100000", gameObject, "CloseFBInviteBonus");
                return false;
            }
        }
        return true;
    }
    //检查背包奖励
    bool CheckHasBagBonus()
    {
        // Same once-only pattern. The alert's close callback, CloseBagBonus, clears the bonus
        // list.
        if (!m_checkBagFirst)
        {
            m_checkBagFirst = true;
            if (m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Count > 0)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, "99995", gameObject, "CloseBagBonus");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// ifBag is set on every call so the next GetBagOK is handled. For example, with
    /// startGameBagNum 2: an alert is shown, CloseStartGameBag requests the gift, and a success or
    /// failure raises numGoing to 1 and re-enters. A second round raises it to 2, and the guard
    /// then lets the chain pass.
    /// </summary>
    bool CheckStartGameBag()
    {
        if (numGoing >= startGameBagNum)
        {
            m_checkStartGameBagFirst = true;
        }
        ifBag = true;
        if (!m_checkStartGameBagFirst)
        {
            if (m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum > 0)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, "100001", gameObject, "CloseStartGameBag");
                return false;
            }
            else
            {
                m_checkStartGameBagFirst = true;
            }
        }
        return true;
    }

    void ShowPlayerDayBonusNew()
    {
    }

    #endregion
    /// <summary>
    /// Popup order: Facebook bonus, tutorial gate, FB first login, card, fund, first buy,
    /// activities, lobby ad object, then interstitial ads. Each step that shows an alert returns,
    /// and its named close callback calls this method again to continue.
    /// </summary>
    public void CheckNeedShowOtherWin()
    {
        if (m_ControlMgr.m_PhoneHelper.CheckingVersion)
        {//自动检测更新
            return;
        }
        m_ControlMgr.m_PhoneHelper.reLoadOK = false;
        if (!CheckFacebookBonus())
        {
            return;
        }
        if (!CheckNoviceTips())
        {
            return;
        }
        if (!CheckFBNewPlayer())
        {
            return;
        }
        if ((!CheckOnceCard) && m_ControlMgr.m_DBMgr.m_LvDB.V_IfCanCollectCard)
        {//卡牌弹板
            CheckOnceCard = true;
            Debuger.Log("222");
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.CardInfo, "1", gameObject, "CloseOtherWin");
            return;
        }
        // Shown when a fund maximum exists and the collected list lacks it. For example, a max of
        // 3 with {1, 2} collected shows the popup.
        if ((!CheckOnceFund) && (m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollectMax != -1))
        {//基金弹板
            if ((m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Count == 0) || ((m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Count > 0) && !m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Contains(m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollectMax)))
            {
                CheckOnceFund = true;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FundInfo, "1", gameObject, "CloseOtherWin");
                return;
            }
        }
        m_IfCheck = true;
        if (m_ifCheckFirstBuy)
        {
            m_ifCheckFirstBuy = false;
            CheckFirstBuy();// 检查首充
            return;
        }

        if (m_ifCheckActive)
        {
            m_ifCheckActive = false;
            m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex = 0;
            if (!StartShowActive())
            {
                return;
            }
        }//首充之后才会加载活动图片，活动图片有点大

        if ((SenceAdObj != null) && m_ControlMgr.m_DBMgr.m_LvDB.HasFirstNoOffersYesAD && m_ControlMgr.m_PhoneHelper.IsADLobby == "true")
        {
            SenceAdObj.SetActive(true);
        }
        else if (SenceAdObj != null)
        {
            SenceAdObj.SetActive(false);
        }

        // HasCheckAd false selects the loading-lobby ad. That pass then falls into the else branch
        // below, which sets HasCheckAd, so later passes use the back-to-lobby branch.
        if (!m_ControlMgr.m_PhoneHelper.HasCheckAd && m_ControlMgr.m_DBMgr.m_SettingDB.IsAd == "1" && m_ControlMgr.m_DBMgr.m_LvDB.HasFirstNoOffersYesAD && m_ControlMgr.m_PhoneHelper.IsADLoadingLobby == "true")
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BackToLobbyAd, "loadinglobby", null);
        }

        if (m_ControlMgr.m_PhoneHelper.HasCheckAd && m_ControlMgr.m_DBMgr.m_SettingDB.IsAd == "1" && m_ControlMgr.m_DBMgr.m_LvDB.HasFirstNoOffersYesAD && m_ControlMgr.m_PhoneHelper.IsADBackLobby == "true")
        {
            // When string 50000 is "101", the back-to-lobby ad is skipped on every fifth game
            // entry. For example, HasEnterGame 10 skips it and 7 shows it.
            if (m_ControlMgr.m_DBMgr.F_GetStrById(50000) == "101")
            {
                if (m_ControlMgr.m_PhoneHelper.HasEnterGame % 5 != 0)
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BackToLobbyAd, "backToLobby", null);
                }
                else
                {
                    m_ControlMgr.m_PhoneHelper.HasCheckAd = true;
                }
            }
            else
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BackToLobbyAd, "backToLobby", null);
            }
        }
        else
        {
            m_ControlMgr.m_PhoneHelper.HasCheckAd = true;
        }

        // Later activity passes in this session use Rate instead of RateFirst.
        m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne = false;
    }

    #region UICallBack
    void DayBonusAddCoinAnim()
    {
        StartCoroutine(WaitForDayBonus());
    }
    void CloseDayBonus()
    {
        CheckNeedShowOtherWin();
    }

    IEnumerator WaitForDayBonus()
    {
        // Waits 2 seconds, then sets the alert result to forgo.
        yield return new WaitForSeconds(2);
        m_ControlMgr.m_AlertMgr.F_AfterSetAlertRetVal(EM_AlertRetVal.forgo);
    }

    void CloseOtherWin()
    {
        CheckNeedShowOtherWin();
    }

    void CloseFBInviteBonus()
    {
        CheckNeedShowOtherWin();
    }

    void CloseStartGameBag()
    {
        // Requests the current start-game gift and shows the wait animation until GetBagOK or
        // GetBagNotOK arrives.
        m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById(m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagID, 0);
        waitAnim.SetActive(true);
    }

    void getStartGameBag()
    {
        numGoing++;
        waitAnim.SetActive(false);
        // Removes the handled gift from the head of the list; RemoveAt throws if the list is
        // empty.
        m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagList.RemoveAt(0);
        CheckNeedShowOtherWin();
    }

    void getRewardNotSuccess()
    {
        // A failed attempt still counts, so the offer loop ends after startGameBagNum tries.
        numGoing++;
        waitAnim.SetActive(false);
        CheckNeedShowOtherWin();
    }
    void CloseBagBonus()
    {
        m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Clear();
        CheckNeedShowOtherWin();
    }
    #endregion
    #region 任务相关
    /// <summary>
    /// Resets icon download state and m_PassTime so the 120-second re-sync counts from this
    /// request. Posts "getSlotDynamicInfo" with box=1, and the reply goes to
    /// MissionAndPay_CallBack.
    /// </summary>
    public void SyncMissionAndPay()
    {
        m_ControlMgr.m_ResHelper.IconDownLoadStart = false;
        m_ControlMgr.m_ResHelper.IconDownLoadNum = 0;
        if (m_ControlMgr.m_PhoneHelper.HasMissionInfo)
        {
            ScencePanelFather.SetActive(true);
        }
        m_PassTime = 0;
        Hashtable ht = new Hashtable();
        ht.Add("box", "1");
        if (m_ControlMgr.m_PhoneHelper.HasCheckMission)
        {
            m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", ht, new NetManager.RequestCallbackStringTable(MissionAndPay_CallBack), false);
        }
        else
        {
            m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", ht, new NetManager.RequestCallbackStringTable(MissionAndPay_CallBack), true);
        }
    }

    #region ActivityInfo
    void ActivitySyncMissionAndPay()
    {
        m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllPreferential();
    }
    #endregion

    //总详细
    void MissionAndPay_CallBack(string xml)
    {
        // Clears the current mission's reward count and reference before the new data is parsed.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission != null)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.OnceRewardNum = 0;
            m_ControlMgr.m_DBMgr.m_slotsDB.m_NowMission = null;
        }
        // The same reply is passed to each database parser in this fixed order.
        m_ControlMgr.m_DBMgr.m_LvDB.Information_CallBack(xml);
        m_ControlMgr.m_DBMgr.m_SettingDB.PreferentialInfo_CallBack2(xml);
        m_ControlMgr.m_DBMgr.m_RaceDB.RaceReward_CallBack(xml);
        m_ControlMgr.m_DBMgr.m_LvDB.Video777_CallBack(xml);
        m_ControlMgr.m_DBMgr.m_MissionDB.JackPot_CallBack2(xml);
        m_ControlMgr.m_DBMgr.m_MissionDB.Race_CallBack(xml);
        m_ControlMgr.m_DBMgr.m_LvDB.UserCollect_CallBack(xml);
        m_ControlMgr.m_DBMgr.m_SettingDB.DailyTasks_CallBack(xml);
        m_ControlMgr.m_DBMgr.m_SettingDB.Interstitials_CallBack(xml);
        m_ControlMgr.m_DBMgr.m_SettingDB.FirstBuy_CallBack(xml);

        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IFAd)
        {
            m_ControlMgr.m_PhoneHelper.F_MoneyNotEnoughVideoFisrtRequest(false);
        }

        // m_StartCheck is false only for the first reply in this view. That reply passes false to
        // SlotsInfo_CallBack and refreshes the avatar when the cached key is missing or differs
        // from InfoAvatar; "-1" skips the refresh.
        if (m_StartCheck)
        {
            m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml, true);
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml, false);
            if (m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar != "-1")
            {//是否改变头像
                if (PlayerPrefs.GetString("PlayIconNum", "false") != "false")
                {
                    if (m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar != PlayerPrefs.GetString("PlayIconNum"))
                    {
                        SetIcon();
                    }
                }
                else
                {
                    SetIcon();
                }
            }
        }

        // One-time analytics line in the form U|L|V|A|B|C|D. B and D are fixed at 0, and a VIP
        // level of 0 or below is sent as 0.
        if (m_ControlMgr.m_PhoneHelper.m_IsCheckFrist2)
        {
            m_ControlMgr.m_PhoneHelper.m_IsCheckFrist2 = false;
            int mVipLv = 0;
            if (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv > 0)
            {
                mVipLv = m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv;
            }
            else
            {
                mVipLv = 0;
            }
            m_ControlMgr.m_PhoneHelper.CallHolaAnalysislog("T0F", "U:" + m_ControlMgr.m_DBMgr.m_LvDB.V_UserId + "|L:" + m_ControlMgr.m_DBMgr.m_LvDB.V_Level + "|V:" + mVipLv + "|A:" + m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint + "|B:" + 0 + "|C:" + m_ControlMgr.m_DBMgr.m_MissionDB.UnLockMissionNum + "|D:" + 0);
        }
        m_ControlMgr.m_DBMgr.m_ShopDB.F_GetShopInfo();
        // Enables the re-sync timer and the overlay-closing block in Update.
        m_StartCheck = true;
        CanReUpdate = true;
        m_ControlMgr.m_PhoneHelper.AutoCheckMission = true;
    }
    #endregion
    #region 设置头像
    void SetInfo()//获得头像
    {
        // For a Facebook login without a cached picture, the placeholder "0" is shown and a
        // 512x512 picture is requested; Picture_Callback saves and applies it. If the picture is
        // cached, it is applied at once.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            if (!m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(PathFile))
            {
                ChangeIcon("0");
                FB.API(FaceBookHelper.GetPictureURL(m_ControlMgr.m_DBMgr.m_LvDB.InformationFBID, 512, 512), HttpMethod.GET, Picture_Callback);
            }
            else
            {
                ChangeFBIcon();
            }
        }
        else//数字头像
        {
            ChangeIcon("0");
        }
    }
    void SetIcon()//设置玩家头像
    {
        // "0" selects the Facebook or placeholder path; any other value names a texture under
        // Resources/Icon.
        if (m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar == "0")
        {
            SetInfo();
        }
        else
        {
            ChangeIcon(m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar);
        }

    }
    void Picture_Callback(FBResult result)
    {
        // On error the placeholder stays and nothing is cached.
        if (result.Error != null)
        {
            Debug.LogError("头像获取失败，错误信息为：" + result.Error);
            return;
        }
        else
        {
            m_ControlMgr.m_ResHelper.F_SaveImgFromTexture(PathFile, result.Texture);
            ChangeFBIcon();
        }
    }
    public void ChangeFBIcon()
    {
        // Applies the cached picture, hides the frame and stores "0" as the avatar key.
        Texture2D mainText = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(PathFile);
        HeadIcon.material.mainTexture = mainText;
        HeadIcon.transform.localScale = new Vector3(185, 185, 1);
        CoinsIconOpen(false);
        PlayerPrefs.SetString("PlayIconNum", "0");
        PlayerPrefs.Save();
        Debug.Log("头像加载完成");
    }

    public void ChangeIcon(string PrefabName)
    {
        // If the resource is missing, the texture is left unchanged, but the key is still saved.
        // For "0", the frame state is not changed.
        if (Resources.Load("Icon/" + PrefabName) != null)
        {
            HeadIcon.material.mainTexture = Resources.Load("Icon/" + PrefabName) as Texture2D;
        }
        HeadIcon.transform.localScale = new Vector3(185, 185, 1);
        if (PrefabName != "0")
        {
            CoinsIconOpen(false);
        }
        PlayerPrefs.SetString("PlayIconNum", PrefabName);
        PlayerPrefs.Save();
    }

    public void CoinsIconOpen(bool isOpen)
    {
        // Deactivating and then reactivating runs the object's OnDisable and OnEnable, refreshing
        // the widget after the texture swap.
        HeadIcon.gameObject.SetActive(false);
        HeadIcon.gameObject.SetActive(true);
        FBkuang.SetActive(isOpen);
    }

    public void ChangeIcon()
    {
        // Same loading as ChangeFBIcon, but without touching the frame or the saved key.
        Texture2D mainText = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(PathFile);
        HeadIcon.material.mainTexture = mainText;
        HeadIcon.transform.localScale = new Vector3(185, 185, 1);
        Debug.Log("头像加载完成");
    }
    #endregion
    #region Setting

    /// <summary>
    /// Thin wrappers that start jackpot and race-reward requests on their databases.
    /// </summary>
    void SyncJackPot()
    {
        m_ControlMgr.m_DBMgr.m_MissionDB.F_GetJackPotInfo();
    }

    void SyncRaceReward()
    {
        m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceReward();
    }
    #endregion
    #region vip
    void ShowVipInfo()
    {
    }
    #endregion
}
