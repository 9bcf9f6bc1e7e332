/*
 * Runs the scene-selection panel, which switches the lobby between three normal tabs and a VIP
 * room. The room is kept as a string type "0" to "3" in the mission database. A tab button whose
 * sprite alpha is 0 marks the current tab and ignores clicks. Each switch records the new type,
 * briefly shows a change effect and calls CloseAll; CloseAll rebuilds the shared mission
 * dictionaries through InitMission. InitMission resets the selection view and, 0.2 seconds later,
 * ReSetPos shows the content again and lets Update scroll it toward a stored slider position.
 * Whenever string 50000 equals "101", the main button stays hidden.
 */
using UnityEngine;

public class ScencePanelController_pre : ViewBase {

	public GameObject LianziHide;

	public UISprite[] buttonSprite; 

	public GameObject MainButton;

	public  GameObject BigChuanglian;

	public GameObject VipBg2;

	public GameObject LightEff;
	public GameObject LightEff2;
	public GameObject ChangeEff;

	public UISprite VipRoomButtomIdel;
	public GameObject VipButtom;
	public GameObject LobbyButton;

	private string ComBgName = "big_bg"; 
	private string VipBgName = "big_bg_Vip"; 

	public UISprite BackGround;

	public SelScenceMgr SelScenceMgrScr;

	public GameObject ChildRoot;

	public UIScrollBar ScrollBar;

	/// <summary>
	/// Set by ResetMissionBoxSlider and cleared by Update once the scroll bar reaches the stored
	/// target.
	/// </summary>
	private bool CanResetMissionBoxSlider;

	// Use this for initialization
	void Start () {
		//设置类型
		safeUseDB();
		// Type "3" is the VIP room: VIP buttons are swapped for the lobby button, and the content
		// is rebuilt and stays hidden until ReSetPos runs.
		if (m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType == "3") {
            
            if (m_ControlMgr.m_DBMgr.F_GetStrById(50000) != "101")
            {
                MainButton.SetActive(false);
            }
			VipRoomButtomIdel.enabled = false;
			VipButtom.SetActive(false);
            LobbyButton.SetActive(true);

			InitMission();
			ChildRoot.SetActive(false);
		} else {
            if (m_ControlMgr.m_DBMgr.F_GetStrById(50000) != "101")
            {
                MainButton.SetActive(true);
            }
			// The type string doubles as the index of its tab sprite, so this only works for "0"
			// to "2"; type "3" is handled in the branch above.
			buttonSprite[int.Parse(m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType)].color = new Color (1.0f, 1.0f, 1.0f, 0f);
			ReSetPos (); 
		}
        // Runs after both branches so the main button is hidden whenever this setting is "101".
        if (m_ControlMgr.m_DBMgr.F_GetStrById(50000) == "101")
        {
            MainButton.SetActive(false);
        }
        

	}

    private void ResetMissionBoxSlider()
    {
        CanResetMissionBoxSlider = true;
    }

    void Update()
    {
        if (CanResetMissionBoxSlider)
        {
            // The scroll value rises by 1 per second. Example: a target of 0.5 from 0 takes about
            // half a second, and any overshoot in the last frame is clamped back to the target.
            if (ScrollBar.scrollValue >= m_ControlMgr.m_PhoneHelper.MissionBoxSliderValue)
            {
                CanResetMissionBoxSlider = false;
                ScrollBar.scrollValue = m_ControlMgr.m_PhoneHelper.MissionBoxSliderValue;
            }
            else
            {
                ScrollBar.scrollValue += Time.deltaTime;
            }
        }
    }


	void CloseChangeEff()
	{
		ChangeEff.SetActive(false);
	}

	void CloseChangeEff2()
	{
		// Sends ChangeSound "1" once the VIP transition ends, matching the "0" sent when it
		// started.
		m_ControlMgr.m_EventMgr.SendEvent (EM_GAMEEVENT.ChangeSound, "1", null);
		ChangeEff.SetActive(false);
	}
	/// <summary>
	/// Toggles between the VIP room and tab "0", resets the icon download counters and logs the
	/// click for analytics.
	/// </summary>
	public void ClickHighLimit(){
        m_ControlMgr.m_ResHelper.IconDownLoadNum = 0;
        m_ControlMgr.m_ResHelper.IconDownLoadStart = true;
		LianziHide.SetActive (true);
		m_ControlMgr.m_PhoneHelper.CallHolaAnalysislog("T06", "08");
		m_ControlMgr.m_EventMgr.SendEvent (EM_GAMEEVENT.ChangeSound, "0", null);
		VipRoomButtomIdel.enabled = false;
		if (m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType != "3") {  
			m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType = "3";
			VipButtom.SetActive (false);
			LobbyButton.SetActive (true);
			ChangeEff.SetActive (true);
            // Closes the effect after 2.5 seconds, while CloseAll below rebuilds the content at
            // 1.2 seconds, partway through the effect.
            Invoke("CloseChangeEff2",2.5f);
		} else { 
            m_ControlMgr.m_ResHelper.IconDownLoadNum = 0;
            m_ControlMgr.m_ResHelper.IconDownLoadStart = true;
			m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType = "0";

			// Leaving the VIP room selects tab "0", so only its sprite is made transparent.
			buttonSprite [0].color = new Color (1.0f, 1.0f, 1.0f, 0f);
			buttonSprite [1].color = new Color (1.0f, 1.0f, 1.0f, 1f);
			buttonSprite [2].color = new Color (1.0f, 1.0f, 1.0f, 1f);
			VipButtom.SetActive (true);
			LobbyButton.SetActive (false);
            ChangeEff.SetActive(true);
            Invoke("CloseChangeEff2",2.5f);
		}
        Invoke("CloseAll", 1.2f);
	}

	void OnClickJackpot(){
		// A transparent sprite means this tab is already selected, so the click is ignored.
		if (buttonSprite [2].color.a == 0) {
			return;
		}
        m_ControlMgr.m_ResHelper.IconDownLoadNum = 0;
        m_ControlMgr.m_ResHelper.IconDownLoadStart = true;
		LianziHide.SetActive (false);
		m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType = "2";
		buttonSprite[2].color = new Color (1.0f, 1.0f, 1.0f, 0f);
		buttonSprite[0].color = new Color (1.0f, 1.0f, 1.0f, 1f);
		buttonSprite[1].color = new Color (1.0f, 1.0f, 1.0f, 1f);
		ChangeEff.SetActive(true);
		Invoke("CloseChangeEff", 0.5f);
		CloseAll ();

	}

	void OnClickTour(){
		if (buttonSprite [1].color.a == 0) {
			return;
		}
        m_ControlMgr.m_ResHelper.IconDownLoadNum = 0;
        m_ControlMgr.m_ResHelper.IconDownLoadStart = true;
		LianziHide.SetActive (false);
		buttonSprite[1].color = new Color (1.0f, 1.0f, 1.0f, 0f);
		buttonSprite[0].color = new Color (1.0f, 1.0f, 1.0f, 1f);
		buttonSprite[2].color = new Color (1.0f, 1.0f, 1.0f, 1f);
        m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType = "1";
		ChangeEff.SetActive(true);
		Invoke("CloseChangeEff", 0.5f);
		CloseAll ();
	}

	void OnClickFeatur(){
		if (buttonSprite [0].color.a == 0) {
			return;
		}
        m_ControlMgr.m_ResHelper.IconDownLoadNum = 0;
        m_ControlMgr.m_ResHelper.IconDownLoadStart = true;
		LianziHide.SetActive (false);
		buttonSprite[0].color = new Color (1.0f, 1.0f, 1.0f, 0f);
		buttonSprite[1].color = new Color (1.0f, 1.0f, 1.0f, 1f);
		buttonSprite[2].color = new Color (1.0f, 1.0f, 1.0f, 1f);
        m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType = "0";
		ChangeEff.SetActive(true);
		Invoke("CloseChangeEff", 0.5f);
		CloseAll ();
	}

	void CloseAll(){
        // The slider target is reset to 0, so the Update scroll that follows ReSetPos stops at the
        // top.
        m_ControlMgr.m_PhoneHelper.MissionBoxSliderValue = 0f;
		if (m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType == "3") {   
			if (m_ControlMgr.m_DBMgr.F_GetStrById(50000) != "101")
			{
				MainButton.SetActive (false);
			}
		} else {
			if (m_ControlMgr.m_DBMgr.F_GetStrById(50000) != "101")
			{
				MainButton.SetActive (true);
            }
		}
        // Resets the scroll bar at once so the rebuilt list starts from the top.
        ScrollBar.scrollValue = 0f;
		InitMission ();
		// The content stays hidden until ReSetPos turns it back on after InitMission's 0.2-second
		// delay.
		ChildRoot.SetActive (false);
	}

	public void InitMission(){
		//清除之前的内容
		m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic.Clear ();
		m_ControlMgr.m_DBMgr.m_MissionDB.ActivityWindowDic.Clear ();
		//将指定类型的添加
		switch(m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType){
		case "0":
			foreach (int key in m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic0.Keys) {
				m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic.Add (key, m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic0 [key]);
			}
			foreach (int key in m_ControlMgr.m_DBMgr.m_MissionDB.ActivityWindowDic0.Keys) {
				m_ControlMgr.m_DBMgr.m_MissionDB.ActivityWindowDic.Add (key, m_ControlMgr.m_DBMgr.m_MissionDB.ActivityWindowDic0 [key]);
			}
			//背景图
			BackGround.spriteName = ComBgName;
			VipBg2.SetActive (false);
			LightEff.SetActive (true);
			LightEff2.SetActive (false);
			BigChuanglian.SetActive (false);
			break;
		case "1":
			foreach (int key in m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic1.Keys) {
				m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic.Add (key, m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic1 [key]);
			}
			//背景图
			BackGround.spriteName = ComBgName;
			VipBg2.SetActive (false);
			LightEff.SetActive (true);
			LightEff2.SetActive (false);
			BigChuanglian.SetActive (false);
			break;
		case "2":
			foreach (int key in m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic2.Keys) {
				m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic.Add (key, m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic2 [key]);
			}
			//背景图
			BackGround.spriteName = ComBgName;
			VipBg2.SetActive (false);
			LightEff.SetActive (true);
			LightEff2.SetActive (false);
			BigChuanglian.SetActive (false);
			break;
		case "3":
			foreach (int key in m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic3.Keys) {
				m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic.Add (key, m_ControlMgr.m_DBMgr.m_MissionDB.m_MissionDic3 [key]);
			}
			foreach (int key in m_ControlMgr.m_DBMgr.m_MissionDB.ActivityWindowDic3.Keys) {
				m_ControlMgr.m_DBMgr.m_MissionDB.ActivityWindowDic.Add (key, m_ControlMgr.m_DBMgr.m_MissionDB.ActivityWindowDic3 [key]);
			}
			//背景图
			BackGround.spriteName = VipBgName;
			VipBg2.SetActive (true);
			LightEff.SetActive (false);
			LightEff2.SetActive (true);
			BigChuanglian.SetActive (true);
			break;
		}
		//重置坐标
		m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedIndexVal = 0;
		SelScenceMgrScr.InitAllMissionBox();
		SelScenceMgrScr.gameObject.transform.localPosition = Vector3.zero;
		// For an NGUI panel, the clip rectangle is centred at the origin and is 1300 by 600 units.
		SelScenceMgrScr.gameObject.GetComponent<UIPanel> ().clipRange = new Vector4(0,0,1300,600);

        Invoke("ReSetPos", 0.2f);
	}

	/// <summary>
	/// Also called by name through Invoke, so the name must stay as it is.
	/// </summary>
	void ReSetPos(){
        ChildRoot.SetActive(true);
        this.ResetMissionBoxSlider();
	}

}
