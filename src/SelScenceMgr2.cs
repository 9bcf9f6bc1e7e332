/*
 * Lays out V_MissionNum + 2 mission boxes in a row, 256 units apart under ChildRoot, each showing
 * its "ICON" image. It moves the panel to the saved V_MissionIndex and shifts the UIPanel clip
 * range by the opposite amount so the visible window stays in place. Missionsign converts the
 * panel's current x back into V_MissionIndex. Update restarts a 13 s cycle that resets
 * m_missionAniIndex and the per-icon timer, and it runs a second one-shot timer while
 * m_ifStartShow2 is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelScenceMgr2 : ViewBase, EventHandler
{
    public GameObject MissionGroupPre;
    public Transform ChildRoot;



    int m_missionAniIndex = 0;
    bool m_ifStartShow = false;
    bool m_ifStartShowEach = false;
    float m_IconShowTime = 13;
    float m_IconShowEachTime = 3.05f;
    float m_IconShowGo = 0;
    float m_IconShowEachGo = 0f;  

     int m_infoWidth = 256;
     float m_NeedGroupNum;

    bool m_ifStartShow2 = false;
    float m_IconShowGo2 = 0;
    float m_IconShowTime2 = 1;


    List<MissionBox_pre> m_missionBoxScr = new List<MissionBox_pre>();
	void Start () 
    {
        safeUseDB();
        InitAllMissionBox();
        m_ifStartShow = true;
        m_ifStartShowEach = true;
        m_IconShowGo = 0f;
        m_IconShowEachGo = 0f;
	}

    private void Update()
    {

        if (m_ifStartShow)
        {
            m_IconShowGo += Time.deltaTime;
            // Every 13 s the cycle restarts: the animation index goes back to 0 and the per-icon
            // timer is cleared.
            if (m_IconShowGo > m_IconShowTime)
            {
                m_IconShowGo = 0;
                m_missionAniIndex = 0;
                m_ifStartShowEach = true;
                m_IconShowEachGo = 0;
            }
        }


        if (m_ifStartShow2)
        {
            m_IconShowGo2 += Time.deltaTime;
            if (m_IconShowGo2 > m_IconShowTime2)
            {
                m_ifStartShow2 = false;
                m_IconShowGo2 = 0f;
            }

        }

    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
             
    } 
    private void InitAllMissionBox()
    {
        // For example, V_MissionNum 5 gives 7 boxes, indices 0..6, at x 0 to 1536.
        m_NeedGroupNum = m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionNum+2f;

        for (int i = 0; i < m_NeedGroupNum; i++)
        {
            InitScencePanel(i);
        }
        // Offset = V_MissionIndex × box count × 256. For example, an index of 0.5 with 7 boxes
        // moves the panel to x 896 and sets the clip centre to -896.
        this.transform.localPosition = new Vector3(m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionIndex * m_NeedGroupNum * m_infoWidth, this.transform.localPosition.y, this.transform.localPosition.z);
        this.transform.GetComponent<UIPanel>().clipRange = new Vector4(-(m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionIndex * m_NeedGroupNum * m_infoWidth) , 0f, 915f, 661.3f);

    }
    private void Missionsign()
    {
        // Reverses the offset: x 896 with 7 boxes gives 896 / 1792 = 0.5.
        m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionIndex = (this.transform.localPosition.x) / (m_NeedGroupNum * m_infoWidth);
    }

    private void InitScencePanel(int index)
    {

        GameObject Obj = GameObject.Instantiate(MissionGroupPre) as GameObject ;


   

            MissionBox_pre MissionBox = Obj.GetComponent<MissionBox_pre>();
            if (MissionBox != null)
            {
                MissionBox.F_InitMission(index);
                MissionBox.ShowMissonIcon("ICON");
                m_missionBoxScr.Add(MissionBox);
            }
            else
            {
                Debug.LogError("场景预制件中没有找到对应脚本，场景序号为：" + index);
            }
            Obj.name = "MissionBox_" + index;
            Obj.transform.parent = ChildRoot;
            // Position and scale are set after parenting, so they are local to ChildRoot.
            Obj.transform.localPosition = new Vector3(m_infoWidth * index, 0, -1);
            Obj.transform.localScale = new Vector3(1, 1, 1);

    }
}
