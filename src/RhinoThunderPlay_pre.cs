/*
 * Drives the four-tier jackpot counters and the thunder feature animation for one slot machine.
 * InitScr must run first: it loads the current mission from the slots database, subscribes to game
 * events and sets the first targets. Update then counts each displayed value toward its target
 * every frame. HandleEventMsg retargets the counters on result or info events, plays a
 * moving-thunder effect on spin-play events, and fades that effect on the next StartSpin. On
 * HasRhinoThunderPlay the mission's RhinoThunderData picks an icon texture; a timed chain either
 * shows a jackpot alert or ends the feature by clearing that data and sending DiamondPointEnd.
 */
using System;
using UnityEngine;
public class RhinoThunderPlay_pre : ViewBase, EventHandler {
  
    //父节点
    private SlotsAndRewardMgr slotsAndRewardMgr;
    /// <summary>
    /// Name of the texture chosen in RhinoThunderPlaySecond; it is reset there on every run, so it
    /// only matters within that call.
    /// </summary>
    private String resName = String.Empty;
    
    /// <summary>
    /// Mission data shared with the slots database; the bonus formulas, resource lookups and
    /// RhinoThunderData all read from it.
    /// </summary>
    private MissionDB.MissionInfo m_myMission;
    
    public UILabel MiniValue;
    public UILabel MinorValue;
    public UILabel MajorValue;
    public UILabel GrandValue;

    //雷神Sper图片
    public UIAtlas RhinoThunderIconAtlas;
    //移动雷神扫过光带预设件
    public GameObject ThunderEff;
    //雷神轮播
    public GameObject ThunderPlayEff;
    //雷神图标切换
    public GameObject ThunderPlayIcon;
    //移动雷神父节点
    private GameObject ThunderPlayObj;

    //累加器
    private float MiniBonusGo;
    private float MinorBonusGo;
    private float MajorBonusGo;
    private float GrandBonusGo;
    //快钱池值
    private long MiniBonus;
    private long MinorBonus;
    private long MajorBonus;
    private long GrandBonus;
    //速度
    private float MiniSpeed;
    private float MinorSpeed;
    private float MajorSpeed;
    private float GrandSpeed;
    //匀速动画时间
    private float countTime = 3f;

     //展示切换图标的声音

    private AudioClip m_ThunderBonusIconAudio;
    private AudioClip m_HasThunderJackpotAudio;
    private AudioClip m_ThunderSpinAudio;

    private AudioSource m_Source;
	// Use this for initialization
    public void InitScr(GameObject father)
    {
        // The database handles must be ready before m_ControlMgr.m_DBMgr is read below.
        safeUseDB();
        slotsAndRewardMgr = father.GetComponent<SlotsAndRewardMgr>();
        //快钱池信息
        m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsInfoChange, this);
        RegisterEventHandle(EM_GAMEEVENT.HasRhinoThunderSpinPlay, this);
        RegisterEventHandle(EM_GAMEEVENT.HasRhinoThunderPlay, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);

        // Example: OnceMini 500, OnceMiniBase 10 and play cost 100 give a target of 500 + 10 * 100
        // = 1500.
        MiniBonus = m_myMission.OnceMini + m_myMission.OnceMiniBase * m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;
        MinorBonus = m_myMission.OnceMinor + m_myMission.OnceMinorBase * m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;
        MajorBonus = m_myMission.OnceMajor + m_myMission.OnceMajorBase * m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;
        GrandBonus = m_myMission.OnceGrand + m_myMission.OnceGrandBase * m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;

        // Speed spreads the gap over `countTime` seconds, so every tier reaches its target in about
        // 3 seconds whatever its size; e.g. a gap of 3000 counts at 1000 per second.
        MiniSpeed = (MiniBonus - MiniBonusGo) / countTime;
        MinorSpeed = (MinorBonus - MinorBonusGo) / countTime;
        MajorSpeed = (MajorBonus - MajorBonusGo) / countTime;
        GrandSpeed = (GrandBonus - GrandBonusGo) / countTime;

      

        //此处是速度均分，MiniGo小于Mini，且速度很慢，造成net收不到值

        if (MinorSpeed <= 0)
        {
            MinorSpeed = 0;
            MinorBonusGo = MinorBonus;
        }

        if (MajorSpeed <= 0)
        {
            MajorSpeed = 0;
            MajorBonusGo = MajorBonus;
        }

        if (GrandSpeed <= 0)
        {
            GrandSpeed = 0;
            GrandBonusGo = GrandBonus;
        }
        // Runs last because it needs m_myMission, which is set above.
        initSoundEff();
	}

    //加载资源
    private Texture2D InitWildAnimRes(String resName)
    {
        // Looks the texture up by name inside the current mission's resource pack.
        return m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_myMission.name, resName);
    }

	public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2) {
        //更新金额
        if (EventId == EM_GAMEEVENT.slotsResultOk || EventId == EM_GAMEEVENT.slotsInfoChange)
        {
            MiniBonus = m_myMission.OnceMini + m_myMission.OnceMiniBase * m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;
            MinorBonus = m_myMission.OnceMinor + m_myMission.OnceMinorBase * m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;
            MajorBonus = m_myMission.OnceMajor + m_myMission.OnceMajorBase * m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;
            GrandBonus = m_myMission.OnceGrand + m_myMission.OnceGrandBase * m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;

            MiniSpeed = (MiniBonus - MiniBonusGo) / countTime;
            MinorSpeed = (MinorBonus - MinorBonusGo) / countTime;
            MajorSpeed = (MajorBonus - MajorBonusGo) / countTime;
            GrandSpeed = (GrandBonus - GrandBonusGo) / countTime;

            if (MiniSpeed <= 0)
            {
                MiniSpeed = 0;
                MiniBonusGo = MiniBonus;
            }

            if (MinorSpeed <= 0)
            {
                MinorSpeed = 0;
                MinorBonusGo = MinorBonus;
            }

            if (MajorSpeed <= 0)
            {
                MajorSpeed = 0;
                MajorBonusGo = MajorBonus;
            }

            if (GrandSpeed <= 0)
            {
                GrandSpeed = 0;
                GrandBonusGo = GrandBonus;
            }
        } 

        if (EventId == EM_GAMEEVENT.HasRhinoThunderPlay)
        {
            RhinoThunderPlaySecond();
        }

        if (EventId == EM_GAMEEVENT.HasRhinoThunderSpinPlay)
        {
            //播放闪电移动的效果
            ThunderPlayObj = Instantiate(ThunderPlayEff) as GameObject;
            ThunderPlayObj.transform.SetParent(transform);
            ThunderPlayObj.transform.localPosition = Vector3.zero;
            ThunderPlayObj.transform.localScale = Vector3.one;
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ThunderSpinAudio, false);
        }

        // Unity's overloaded null check also treats an effect that has already been destroyed as
        // null.
        if (EventId == EM_GAMEEVENT.StartSpin && ThunderPlayObj != null)
        {
            // Fades the effect, then destroys it after 0.5 seconds so the fade can finish.
            ThunderPlayObj.GetComponentInChildren<TweenAlpha>().Play(true);
            Destroy(ThunderPlayObj, 0.5f);
        }
    }

    //雷神idel和无字符出场
    private void RhinoThunderPlaySecond()
    {
       
        resName = String.Empty;
        // Index 1 selects the mode: "0" and "1" play the sweeping thunder and choose an icon by
        // the value at index 2, while "2" uses the wild animation without the sweep.
        switch (m_myMission.RhinoThunderData[1])
        {
            //如果为无字符的，那么仅播放雷神切换然后显示idel
            case "0":
                CreatThunder();

                if (m_myMission.RhinoThunderData[2] == "2")
                {
                    resName = "icon_10_Anim";
                }
                else if (m_myMission.RhinoThunderData[2] == "5")
                {
                    resName = "icon_21_Anim";
                }
                else if (m_myMission.RhinoThunderData[2] == "7")
                {
                    resName = "icon_6_Anim";
                }
                else if (m_myMission.RhinoThunderData[2] == "10")
                {
                    resName = "icon_15_Anim";
                }
                else if (m_myMission.RhinoThunderData[2] == "20")
                {
                    resName = "icon_16_Anim";
                }
                break;
            case "1":
                CreatThunder();
                if (m_myMission.RhinoThunderData[2] == "0")
                {
                    resName = "icon_22_Anim";
                }
                else if (m_myMission.RhinoThunderData[2] == "1")
                {
                    resName = "icon_23_Anim";
                }
                else if (m_myMission.RhinoThunderData[2] == "2")
                {
                    resName = "icon_19_Anim";
                }
                else if (m_myMission.RhinoThunderData[2] == "3")
                {
                    resName = "icon_20_Anim";
                }
                break;
            case "2":
                resName = "WildAnim";
                break;
        }
        // The texture must be swapped on the atlas material before the icon prefab is created,
        // because the new icon draws from that atlas.
        RhinoThunderIconAtlas.spriteMaterial.mainTexture = InitWildAnimRes(resName);
        GameObject WildObj = Instantiate(ThunderPlayIcon) as GameObject;
        WildObj.transform.SetParent(transform);
        WildObj.transform.localPosition = Vector3.zero;
        WildObj.transform.localScale = Vector3.one;
        // The icon's lifetime matches the 2-second delay before RhinoThunderPlayEnd, so the
        // follow-up starts as the icon disappears.
        Destroy(WildObj, 2f);
        // Invoke finds the method by its string name, so renaming RhinoThunderPlayEnd breaks this
        // call without a compile error.
        Invoke("RhinoThunderPlayEnd", 2f);
        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ThunderBonusIconAudio , false);
    }

    private void CreatThunder()
    {
        // The jackpot sound waits 1.5 seconds into the 2-second sweep effect.
        Invoke("PlayThunderSound", 1.5f);
        GameObject ThunderObj = Instantiate(ThunderEff) as GameObject;
        ThunderObj.transform.SetParent(transform);
        ThunderObj.transform.localPosition = Vector3.zero;
        ThunderObj.transform.localScale = Vector3.one;
        Destroy(ThunderObj, 2);
    }

    //雷神闪电结束，做后续操作
    private void RhinoThunderPlayEnd()
    {

        // Only mode "1" carries a reward: index 3 is parsed as the win amount, and long.Parse
        // throws if it is not an integer. The alert gets this object and the name "AllPlayEnd", so
        // the feature finishes after the alert instead of at once.
        if (m_myMission.RhinoThunderData[1] == "1")
        {
            m_myMission.OnceRewardNum = long.Parse(m_myMission.RhinoThunderData[3]);
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ComJackPotBonus, String.Empty, gameObject, "AllPlayEnd", true);
        }
        else
        {
            AllPlayEnd();
        }
    }

    private void AllPlayEnd()
    {
        // Clearing the data means the next feature run needs new RhinoThunderData.
        m_myMission.RhinoThunderData = null;
        // Tells the rest of the game that the feature sequence is over.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPointEnd, null, null); 
    }

    //四个累加器不断的向上取值
    private void Update()
    {
        // Snaps to the target once the remaining gap is under one frame's step, which also
        // stops the last step and float error from overshooting past the pool value.
        if (MiniBonus - MiniBonusGo < MiniSpeed * Time.deltaTime)
        {
            MiniBonusGo = MiniBonus;
        }
        else
        {
            MiniBonusGo += MiniSpeed * Time.deltaTime;
        }

        if (MinorBonus - MinorBonusGo < MinorSpeed * Time.deltaTime)
        {
            MinorBonusGo = MinorBonus;
        }
        else
        {
            MinorBonusGo += MinorSpeed * Time.deltaTime;
        }

        if (MajorBonus - MajorBonusGo < MajorSpeed * Time.deltaTime)
        {
            MajorBonusGo = MajorBonus;
        }
        else
        {
            MajorBonusGo += MajorSpeed * Time.deltaTime;
        }

        if (GrandBonus - GrandBonusGo < GrandSpeed * Time.deltaTime)
        {
            GrandBonusGo = GrandBonus;
        }
        else
        {
            GrandBonusGo += GrandSpeed * Time.deltaTime;
        }

        // The "n0" format rounds the float to a whole number and adds group separators, so 1499.6
        // shows as 1,500 in an invariant-style culture.
        MiniValue.text = MiniBonusGo.ToString("n0");
        MinorValue.text = MinorBonusGo.ToString("n0");
        MajorValue.text = MajorBonusGo.ToString("n0");
        GrandValue.text = GrandBonusGo.ToString("n0");

    }

    private void OnDestroy()
    {
        // Drops the event registrations made in InitScr so events no longer reach a destroyed
        // object.
        UnregisterObjEvent(this);
    }

     private void initSoundEff()
    {  
        // A clip missing from the pack leaves its field unchanged. The lookup runs twice for each
        // clip found.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name, "ThunderBonusIconAudio") != null) {
            m_ThunderBonusIconAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name, "ThunderBonusIconAudio");
        } 
        
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name, "HasThunderJackpotAudio") != null) {
            m_HasThunderJackpotAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name, "HasThunderJackpotAudio");
        }

        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name, "ThunderSpinAudio") != null)
        {
            m_ThunderSpinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name, "ThunderSpinAudio");
        }
    }

     private void PlayThunderSound()
     { 
          // Called by name from CreatThunder after its 1.5-second delay.
          m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_HasThunderJackpotAudio, false);

     }
}
