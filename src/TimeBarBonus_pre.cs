/*
 * Shows the time-bar bonus amounts from the slots database, with mission-themed art and sound, and
 * pays the total on close. Start sends the TimeBar event with "0". Closing through F_ClosedAlert
 * or the EscCloseAlert event hides the panel, pays V_TimeBarBonusAll and sends TimeBar "2". Update
 * then finishes the close after a delay by zeroing that total and returning the alert result.
 */
using UnityEngine;

public class TimeBarBonus_pre : ViewBase,AlertHandler, EventHandler
{
	public UISprite	MainBG;
	public GameObject main;
	public UILabel TimeBarC;
	public UILabel TimeBarI;
	public UILabel TimeBarI2;
	public UILabel TimeBarT;

	bool m_IfDelayClose;
	float m_DelayCloseGo;
	float m_DelayCloseTime = 3f;

	void Start () {
		safeUseDB();

		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.TimeBar,"0",null);
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert,this);

		InitTimaBarBonus();
		PlaySoundEff();

    }


    void Update () {
        if(m_IfDelayClose){
            m_DelayCloseGo += Time.deltaTime;
            // Closing waits m_DelayCloseTime (3 seconds) before returning the alert result.
            if(m_DelayCloseGo > m_DelayCloseTime){
                m_IfDelayClose = false;
				UnregisterObjEvent(this);

				// The total is zeroed only after the payout event sent in OnClickClose has read
				// it.
				m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusAll=0;
				m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo,string.Empty,string.Empty);
                
            }
        }
    }

	void InitTimaBarBonus(){
		string sprite_name = "TimeBarBonus";
		string mission_name = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		Texture2D sprText = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission_name,sprite_name);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MainBG,sprite_name,sprText,"AllPngWH",string.Empty);
		MainBG.MakePixelPerfect ();

		long TimeBarCNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusC;
		long TimeBarTNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusT;
		long TimeBarAllNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusAll;
		TimeBarC.text = "$"+TimeBarCNum.ToString("n0");
		// When C equals the total, the T value goes into TimeBarI2, otherwise into TimeBarI; the
		// other label keeps its state from the scene.
		if(TimeBarCNum == TimeBarAllNum){
			TimeBarI2.enabled = true;
			TimeBarI2.text = "$"+TimeBarTNum.ToString("n0");
		}else{
			TimeBarI.enabled = true;
			TimeBarI.text = "$"+TimeBarTNum.ToString("n0");
		}
		TimeBarT.text = "$"+TimeBarAllNum.ToString("n0");
	}
    public void F_ShowAlert(string Parameter)
	{
	}

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickClose()
    {
		// A second close request during the delay returns here, so the total is paid once.
		if(m_IfDelayClose) return;
		m_IfDelayClose = true;
		main.SetActive(false);
		m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin,m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusAll.ToString(),"true");

		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.TimeBar,"2",null);

    }

    public void HandleEventMsg(EM_GAMEEVENT EventId,string Parameter1,string Parameter2)
    {
        if(EM_GAMEEVENT.EscCloseAlert == EventId)
        {
            OnClickClose();
        }
    }

	private void PlaySoundEff()
    {
		string missName=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The clip plays only when the mission pack has it and effects are turned on.
        if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missName,"TimeBarWinEff")!=null
            &&m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missName,"TimeBarWinEff"),false);
        }
	}
}
