/*
 * Builds the horizontally dragged chapter-selection strip. On Start it refreshes the mission DB's
 * coming-soon entries, spawns one mission box per chapter, plus activity windows and separator
 * objects, under ChildRoot, and hooks the drag panel's finish event. Each frame it scales every
 * box by its horizontal distance from the view centre and uses that scale to switch the box's
 * update flag and effects. After a drag ends it plays a sound, resets the NewHand_pre helper and
 * stores the slider position in the phone helper.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelScenceMgr : ViewBase, EventHandler
{

    public GameObject MissionJiangeObj;
    public GameObject MissionBoxObj;
    public GameObject MissionBoxObj2;
    public GameObject ActivityWindowsObj;
    public UIScrollBar MissionBoxSlider;
    public Transform ChildRoot;
    public Transform SpaceForNothing1,SpaceForNothing2;   
    private int m_NeedGroupNum;
    private List<MissionBox_pre> m_MissionBoxList = new List<MissionBox_pre>();
    private List<ActivityWindow_pre> m_ActivityWindowList = new List<ActivityWindow_pre>();
    private List<GameObject> MissionJiangeList = new List<GameObject>();
    public AudioClip DragBgm;
    /// <summary>
    /// False for 3 s after each InitAllMissionBox call. While it is false, boxes that shrink keep
    /// CanUpdata.
    /// </summary>
    private bool canHideIcon = true;
    public NewHand_pre Newhand;
	void Start ()
    {
        safeUseDB();
        m_ControlMgr.m_DBMgr.m_MissionDB.ClearComingSoon();
        m_ControlMgr.m_DBMgr.m_MissionDB.AddComingSoon();
        InitAllMissionBox();
        GetComponent<UIDraggablePanel>().onDragFinished = playDragBgm;
        m_ControlMgr.m_PhoneHelper.OnlyClickMission = false;
	}
    private void playDragBgm()
    {
        Invoke("playDragBgmLate", 0.1f);
    }
    private void playDragBgmLate()
    {
        // The sound plays only when the effect setting is non-zero and OnlyClickMission is false.
        // The flag is cleared afterwards, so the next drag plays normally.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0 && !m_ControlMgr.m_PhoneHelper.OnlyClickMission)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(DragBgm, false);
        }
        if (Newhand != null)
        {
            Newhand.StartTimeGo = 0.0f;
            Newhand.CanStart = true;
            Newhand.Main.SetActive(false);
        }
         m_ControlMgr.m_PhoneHelper.MissionBoxSliderValue = MissionBoxSlider.scrollValue;
        m_ControlMgr.m_PhoneHelper.OnlyClickMission = false;
    }
    private void OnDestroy()
    {
        GetComponent<UIDraggablePanel>().onDragFinished -= playDragBgm;
    }
    void Update()
    {
        for (int i = 0; i < m_MissionBoxList.Count; i++)
        {

            Vector3 Pos = m_MissionBoxList[i].transform.localPosition;
            // With d as the distance from the centre, scale = 1 - d/4000. For example, at d = 1000
            // the scale is 0.75, so y = 0.75 × 0.75 ≈ 0.56.
            float scale = Mathf.Abs(Pos.x + transform.localPosition.x);
            // Negated, so xStretch = 1 + distance/6000. At 1000 units the x stretch is about 1.17,
            // which widens boxes further from the centre.
            float xStretch = Mathf.Abs(Pos.x + transform.localPosition.x) * -1;
            scale = 1f - scale / 4000f;
            xStretch = 1f - xStretch / 6000f;
            Vector3 ScaleVector3 = new Vector3(0.75f, 0.75f, 1f) * scale;
            ScaleVector3.x *= xStretch;
            // y drops to 0.5 or below at about d ≥ 1333. There the box stops updating, once
            // canHideIcon allows it.
            if (ScaleVector3.y <= 0.5f)
            {
                if (m_MissionBoxList[i].CanUpdata)
                {
                    if (canHideIcon)
                    {
                        m_MissionBoxList[i].CanUpdata = false;
                    }


                }
                
            }
            else
            {
				// y ≥ 0.65 means about d ≤ 533, where effects are reset each frame. For ScenceType
				// "2", y ≥ 0.73 (about d ≤ 107) creates the effect, and smaller sizes kill it.
				if(ScaleVector3.y >= 0.65f)
				{
					m_MissionBoxList[i].ResetEff();
				}
                if (!m_MissionBoxList[i].CanUpdata)
                {
                    m_MissionBoxList[i].CanUpdata = true;
					m_MissionBoxList[i].ResetEff();
                }
				else if(m_ControlMgr.m_PhoneHelper.ScenceType == "2")
				{
					if(ScaleVector3.y >= 0.73f)
					{
						m_MissionBoxList[i].CreatEff();
					}
					else
					{
						m_MissionBoxList[i].KillEff();
					}
				}
				
		        // Only ScenceType "2" applies the computed scale. Other types keep the prefab
		        // scale but still switch CanUpdata.
		        if (m_ControlMgr.m_PhoneHelper.ScenceType == "2")
				{
					m_MissionBoxList[i].transform.localScale = ScaleVector3;	
				}
                
            }
 
        }

    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        
    }

    /// <summary>
    /// Rebuilds the strip. For mission type "3", SpaceForNothing2 is placed 180 units past the last
    /// chapter's icon x. Old boxes, windows and separators are destroyed before new ones are made,
    /// and separators are made only for type "0".
    /// </summary>
    public void InitAllMissionBox()
    {
        canHideIcon = false; 
        m_NeedGroupNum = m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionNum;

        if (m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType == "3")
        {
            SpaceForNothing2.gameObject.SetActive(true);
            SpaceForNothing2.localPosition = new Vector3(m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(m_NeedGroupNum-1).IconPosX+180, 0, 0);
        }
        else
        {
            SpaceForNothing2.gameObject.SetActive(false);
        }

        foreach (MissionBox_pre Temp in m_MissionBoxList)
        {
            Destroy(Temp.gameObject);
        }
        foreach (ActivityWindow_pre Temp in m_ActivityWindowList)
        {
            Destroy(Temp.gameObject);
        }
        foreach (GameObject Temp in MissionJiangeList)
        {
            GameObject.Destroy(Temp);
        }
        // Destroying the SpringPanel stops any spring motion still running on the panel.
        if (this.GetComponent<SpringPanel>() != null)
        {
                GameObject.Destroy(this.GetComponent<SpringPanel>());
        }
        m_MissionBoxList.Clear();
        m_ActivityWindowList.Clear();
        MissionJiangeList.Clear();
       
        for (int i = 0; i < m_NeedGroupNum; i++)
        {
            InitScencePanel(i);
        }
        foreach (int index in m_ControlMgr.m_DBMgr.m_MissionDB.ActivityWindowDic.Keys)
        {
            CreateActivityWindow(index);
        }
        if (m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType == "0")
        {
            for (int i = 0; i < m_ControlMgr.m_DBMgr.m_MissionDB.MissionJiange.Count; i++)
            {
                CreateMissionJiange(i);
            }
        }
        // The missionInfoOk event is sent 0.5 s later, and shrinking boxes can be disabled again
        // after 3 s.
        Invoke("SetInfoLate", 0.5f);
        Invoke("SetHideIcon", 3);
    }
    private void SetInfoLate()
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.missionInfoOk, "1",null);
    }
    private void SetHideIcon()
    {
        canHideIcon = true;
    }
    private void InitScencePanel(int index)
    {
        GameObject Obj;
		// ScenceType "2" uses the MissionBoxObj2 prefab; other types use MissionBoxObj.
		if(m_ControlMgr.m_PhoneHelper.ScenceType == "2")
        {Obj = GameObject.Instantiate(MissionBoxObj2) as GameObject;}
        else
        {Obj = GameObject.Instantiate(MissionBoxObj) as GameObject;  }
        MissionBox_pre MissionBox = Obj.GetComponent<MissionBox_pre>();
        Obj.transform.parent = ChildRoot;
        if (MissionBox != null)
        {
            MissionBox.F_InitMission(index);
            m_MissionBoxList.Add(MissionBox);
        }
        else
        {
            // Without a MissionBox_pre, the object is still parented and named but is not added to
            // the list.
            Debug.LogError("场景分组序号为：" + index);
        }

        Obj.name = "MissionBox_" + index;
    }
    private void CreateActivityWindow(int ActivityAfterId)
    {
        GameObject Obj = GameObject.Instantiate(ActivityWindowsObj) as GameObject;
        ActivityWindow_pre ActivityWindow = Obj.GetComponent<ActivityWindow_pre>();
        Obj.transform.parent = ChildRoot;
        if (ActivityWindow != null)
        {
            ActivityWindow.InitWindows(ActivityAfterId);
            m_ActivityWindowList.Add(ActivityWindow);
        }
        else
        {
            Debug.LogError("场景分组序号为：" + ActivityAfterId);
        }
        Obj.name = "Activity_" + ActivityAfterId;
    }
    private void CreateMissionJiange(int Id)
    {
        GameObject Obj = GameObject.Instantiate(MissionJiangeObj) as GameObject;
        Obj.transform.parent = ChildRoot;
        // Each separator sits at its stored x value plus 80, at the strip's origin height.
        Obj.transform.localPosition = new Vector3(m_ControlMgr.m_DBMgr.m_MissionDB.MissionJiange[Id] + 80f, 0, 0);
        Obj.transform.localScale = Vector3.one;
        MissionJiangeList.Add(Obj);
        Obj.name = "Jiange_" + Id;
    }
}
