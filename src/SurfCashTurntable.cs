/*
 * Runs a bonus wheel round from the mission's SurfCashTurntableAll string array. Start fills the
 * wheel slots and plays a curtain effect, then a chain of Invoke delays runs the rest: the totals
 * appear after 3 seconds, the spin starts 5 seconds later, and once the wheel stops it either
 * counts up the jackpot or reveals the total. Update drives both the eased rotation and the
 * jackpot count-up, using fields set by those delayed steps. OnClickClose pays element 5, clears
 * the array on the mission and returns the alert result.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurfCashTurntable : ViewBase, AlertHandler,EventHandler
{
    public UILabel					CoinsBonus;
    public UILabel					JackpotBonus;
    public UILabel					AllBonus;
    public GameObject				AllBonusObj;
    public GameObject				JackpotBonusObj;
    public UILabel					JackpotEffLabel;
    public GameObject				AllTurntable;
    public GameObject[]				SurfCashEffArr;

    public TweenPosition			Tf;

    public GameObject				TurntableObj;
    public GameObject				TurntableFather;
    public GameObject[]				Finger;
    public UISprite					TurntableBg;
    public AudioClip				WheelSound;
    private AudioSource				m_wheelSound;
    /// <summary>
    /// Holds the 20 wheel slot objects, found by child names "0" to "19" in Start; slots 10 to 19
    /// repeat the contents of slots 0 to 9.
    /// </summary>
    private GameObject[]            MultFather=new GameObject[20];

    /// <summary>
    /// With m_fCurveOffset, set in OnClickTurntable so that the atan curve in Update starts at
    /// angle 0 and ends exactly at the full rotation angle.
    /// </summary>
    private float					m_fCurveScale;
    private float					m_fCurveOffset;
    /// <summary> 运动的弯曲程度，系数越小越陡 </summary>
    float							m_fCurveMid = 2;
    /// <summary> 运动的弯曲参数 </summary>
    float							m_fCurveParam = 2;
    private MissionDB.MissionInfo m_myMission;
    /// <summary> 显示对象的当前角度 </summary>
    private float					m_fCurAngle;
    /// <summary>
    /// Count of comma-separated entries in element 1 of SurfCashTurntableAll; it picks which Finger
    /// object is shown and how far the slot ring is offset.
    /// </summary>
    private int						BonusNum;
    //停止位置
    private int						StopPos;

    //8个倍数列表（数字为-1代表是Jackpot背景框）
    List<string>					MultLabelData;

    //八个倍数的总和
    private float			        AllMult;
    //jackpot的值
    private long					JackPotBonus;
    //jackpot的s类型

    private string					JackpotType="0";
    //是否可以开始转盘
    bool							m_bCanSpin=false;
    //是否停下
    bool							EndToGetBonus=false;


    //用于计算增加速度逐渐变慢
    //添加的速度
    private double					AddSpeed;
    //奖励总和
    private double					BonusAll;
    //目前奖励数
    private double					GoBonus;
    //是否可以展示特效
    bool							CanShowJackpotEff;

    bool						    HasJackpot=false;

    //添加奖励
    private float					AddBonus=0;

    /// <summary> 转动的圈数 </summary>
    private float					m_fwRotateTime = 10;
    /// <summary> 转动的时间 </summary>
    private float					m_fTime;
    /// <summary> 转动停止的位置 </summary>
    private float					m_fRotateOffsetNow = 18;
    /// <summary> 转动的角度 </summary>
    private float					m_fRotateAngle = 180;

    //播放声音池
    AudioSource m_Source;

    //SurfCashBigAnim
    private AudioClip SurfCashBigAnim;
    //SurfCashWheelBgm
    private AudioClip SurfCashWheelBgm;
    //EndWheelSound1
    private AudioClip EndWheelSound1;
    //EndWheelSound2
    private AudioClip EndWheelSound2;
	public void F_ShowAlert(string Parameter)
	{
		// Makes the shared alert backdrop fully transparent while this wheel is shown.
		m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0);
	}

    // Use this for initialization
    void Start ()
	{
        safeUseDB();
        m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
        BonusNum=m_myMission.SurfCashTurntableAll[1].Split(',').Length;
        JackpotType=m_myMission.SurfCashTurntableAll[2];
        // This local list shadows the MultLabelData field, so the field is never filled; labels
        // come from element 3 and winning slot indexes from element 4.
        List<string> MultLabelData=new List<string>(m_myMission.SurfCashTurntableAll[3].Split(','));
        List<string> MultArr=new List<string>(m_myMission.SurfCashTurntableAll[4].Split(','));
        // The first winning index in element 4 is the slot the wheel stops on; OnClickClose skips
        // payment when it is -1.
        StopPos=int.Parse(m_myMission.SurfCashTurntableAll[4].Split(',')[0]);
        // An empty element 1 still splits into one entry, so BonusNum is at least 1 and this index
        // is at least 0.
        Finger[BonusNum-1].SetActive(true);

        initSoundEff();
        //初始化每个倍数的物体
        for(int i=0;i<MultFather.Length;i++)
        {
            MultFather[i]=transform.FindChild("AllTurntable/FatherPanel/main/Turntable/TurntableFather/MultMain/"+i.ToString()).gameObject;
        }

        //如果是三个人一起转，转盘就会偏移一下
        if(BonusNum==3)
        {
            // Three entries shift the ring by one slot width (18 degrees) and two entries by half
            // a slot; one entry keeps the scene angle.
            TurntableFather.transform.localEulerAngles=new Vector3(0,0,18);
        }else if(BonusNum==2)
        {
            TurntableFather.transform.localEulerAngles=new Vector3(0,0,9);
        }

        //主题底板
        TurntableBg.spriteName="zhuan"+JackpotType;

        // A label of "-1" becomes a jackpot sprite themed by JackpotType, and any other label
        // shows its number. A slot whose index string appears in element 4 adds its multiplier to
        // AllMult, or sets HasJackpot if it is a jackpot slot. Example: labels "2,5,-1" with
        // winners "1,2" give AllMult 5 and HasJackpot true.
        for(int i=0 ;i<MultLabelData.Count;i++)
        {
            if(MultLabelData[i]!="-1")
            {
                MultFather[i].transform.FindChild("LabelFather").gameObject.SetActive(true);
                MultFather[i].transform.FindChild("SpriteFather").gameObject.SetActive(false);
                MultFather[i].transform.FindChild("LabelFather/mult").GetComponent<UILabel>().text=MultLabelData[i];

                if(MultArr.Contains(i.ToString()))
                {
                    AllMult+=float.Parse(MultLabelData[i]);
                }
            }else
            {
                MultFather[i].transform.FindChild("SpriteFather").gameObject.SetActive(true);
                MultFather[i].transform.FindChild("LabelFather").gameObject.SetActive(false);

                MultFather[i].transform.FindChild("SpriteFather/Sprite").GetComponent<UISprite>().spriteName="jackpot"+JackpotType;
                MultFather[i].transform.FindChild("SpriteFather/conglang").GetComponent<UISprite>().spriteName="jackpotbg"+JackpotType;

                if(MultArr.Contains(i.ToString()))
                {
                    HasJackpot=true;
                }
            }
        }
        
        //二次展示
        for(int i=0 ;i<MultLabelData.Count;i++)
        {
            if(MultLabelData[i]!="-1")
            {
                // Mirrors slot i onto slot i+10 so the other half of the ring shows the same
                // values. Only the first pass counts winners, and the label list must hold at most
                // 10 entries.
                MultFather[i+10].transform.FindChild("LabelFather").gameObject.SetActive(true);
                MultFather[i+10].transform.FindChild("SpriteFather").gameObject.SetActive(false);
                MultFather[i+10].transform.FindChild("LabelFather/mult").GetComponent<UILabel>().text=MultLabelData[i];
            }else
            {
                MultFather[i+10].transform.FindChild("SpriteFather").gameObject.SetActive(true);
                MultFather[i+10].transform.FindChild("LabelFather").gameObject.SetActive(false);
                MultFather[i+10].transform.FindChild("SpriteFather/Sprite").GetComponent<UISprite>().spriteName="jackpot"+JackpotType;
                MultFather[i+10].transform.FindChild("SpriteFather/conglang").GetComponent<UISprite>().spriteName="jackpotbg"+JackpotType;
            }
        }

        //SurfCash幕布特效
        SurfCashEffArr[int.Parse(JackpotType)].SetActive(true);
        // JackpotType must parse to an index inside SurfCashEffArr.
        Invoke("CreatSurfCashEffEnd",3);

        //播放幕布特效
        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SurfCashBigAnim,false);
    }

    private void CreatSurfCashEffEnd()
    {
        // The jackpot share is the total in element 5 minus the coin share (PlayCost times
        // AllMult), truncated to long. Example: total 5000, PlayCost 100 and AllMult 12 give 1,200
        // coins and 3,800 jackpot.
        JackPotBonus=(long)(long.Parse(m_myMission.SurfCashTurntableAll[5])-m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost*AllMult);

        AllBonus.text=long.Parse(m_myMission.SurfCashTurntableAll[5]).ToString("n0");
        JackpotBonus.text=JackPotBonus.ToString("n0");
        CoinsBonus.text=(m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost*AllMult).ToString("n0");
        AllTurntable.SetActive(true);
        Invoke("OnClickTurntable",5);
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId,string Parameter1,string Parameter2)
    {
    }

	// Update is called once per frame
	void Update ()
	{
        if(m_bCanSpin==true)
        {
            m_fTime += Time.deltaTime;
            if (m_fTime <= m_fwRotateTime)
            {
                // The atan curve turns fastest when m_fTime equals m_fCurveMid (2 s) and slows
                // toward m_fwRotateTime (10 s), where it reaches minus m_fRotateAngle.
                m_fCurAngle = - m_fCurveScale * (Mathf.Atan((m_fTime - m_fCurveMid) / m_fCurveParam) - m_fCurveOffset);
                TurntableObj.transform.localEulerAngles= new Vector3(0, 0, m_fCurAngle);
            }else
            {
                // After the rotation time the wheel keeps its last frame's angle; clearing
                // m_bCanSpin stops this branch, and SpinEnd follows one second later.
                m_fTime=0;
                m_bCanSpin=false;
                Invoke("SpinEnd",1);

                if((m_wheelSound!=null)&&m_wheelSound.isPlaying)
                {
                    m_wheelSound.Stop();
                }
            }
        }

        if(CanShowJackpotEff==true)
        {
            // Moves AddBonus toward JackPotBonus by a third of it per second, so the count-up
            // takes about 3 seconds, then snaps to the exact value once fewer than 10 remain.
            if((JackPotBonus-AddBonus)<10)
            {
                AddBonus=JackPotBonus;
            }else
            {
                AddBonus+=JackPotBonus/3*Time.deltaTime;
            }
            JackpotEffLabel.text=AddBonus.ToString("n0");
        }
	}
    //停止转盘
    private void SpinEnd()
    {
        StopWheelBgm();
        // Plays the Tf tween backward. The jackpot path shows the count-up and reveals the total
        // after 5 seconds; the other path reveals it after 2.
        Tf.Play(false);
        if(HasJackpot==true)
        {
            JackpotBonusObj.SetActive(true);
            CanShowJackpotEff=true;
            Invoke("JackpotEffEnd",5);

            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EndWheelSound1,false);
        }
        else
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EndWheelSound2,false);
            Invoke("AllBonusLate",2);
        }
    }

    // 转动转盘
    private void OnClickTurntable()
    {
        // The total turn is 180 degrees per second of spin time plus the turn that brings StopPos
        // to the pointer, at 18 degrees per slot. Example: StopPos 3 gives 180*10 + (360 - 54) =
        // 2106 degrees. The field is overwritten here, so this runs once per view.
        m_fRotateAngle = m_fRotateAngle * m_fwRotateTime + (360 - m_fRotateOffsetNow*StopPos);
        // The offset is the curve's value at time 0, so the spin starts at angle 0; dividing by
        // the curve's span makes the end angle equal m_fRotateAngle.
        m_fCurveOffset = Mathf.Atan(-m_fCurveMid / m_fCurveParam);
        m_fCurveScale = m_fRotateAngle / (Mathf.Atan((m_fwRotateTime - m_fCurveMid) / m_fCurveParam) - m_fCurveOffset);
        m_bCanSpin=true; 

        // With effects off, m_wheelSound stays null, and Update checks for that before stopping
        // it.
        if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
        {
            m_wheelSound=m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(WheelSound,false);
            PlayWheelBgm();
        }
             
    }

    //展示总奖励
    private void AllBonusLate()
    {
        AllBonusObj.SetActive(true);
    }

    //JackpotDone
    private void JackpotEffEnd()
    {
        JackpotBonusObj.SetActive(false);
        AllBonusObj.SetActive(true);

        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EndWheelSound2,false);
    }

    private void OnClickClose()
    {
        //最后给钱
        if(StopPos!=-1)
		{
            // Pays the whole total from element 5, coins and jackpot together.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin,m_myMission.SurfCashTurntableAll[5],"true");
		}

        // The bonus array on the current mission is cleared before the handler unregisters and the
        // alert returns forgo.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.SurfCashTurntableAll=null;

        UnregisterObjEvent(this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo,string.Empty,string.Empty);
    }

    /// <summary>
    /// Each clip comes from the current mission's resource pack; the field stays null when the pack
    /// has no clip of that name.
    /// </summary>
    private void initSoundEff()
    {
        //SurfCashBigAnim
        if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name,"SurfCashBigAnim")!=null)
        {
            SurfCashBigAnim=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name,"SurfCashBigAnim");
        }else
        {
            SurfCashBigAnim=null;
        }
        //SurfCashWheelBgm
        if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name,"SurfCashWheelBgm")!=null)
        {
            SurfCashWheelBgm=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name,"SurfCashWheelBgm");
        }else
        {
            SurfCashWheelBgm=null;
        }
        //EndWheelSound1
        if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name,"EndWheelSound1")!=null)
        {
            EndWheelSound1=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name,"EndWheelSound1");
        }else
        {
            EndWheelSound1=null;
        }
        //EndWheelSound2
        if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name,"EndWheelSound2")!=null)
        {
            EndWheelSound2=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_myMission.name,"EndWheelSound2");
        }else
        {
            EndWheelSound2=null;
        }
 
    }

    private void PlayWheelBgm()
    {
        if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
        {
            m_Source=m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SurfCashWheelBgm,true);
        }
    }

    private void StopWheelBgm()
    {
        // The V_Effect check comes first, so m_Source, which is assigned only when effects are on,
        // is read only in that case.
        if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0&&m_Source.isPlaying==true)
        {
            m_Source.Stop();
        }
    }

    
}
