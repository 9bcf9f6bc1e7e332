using UnityEngine;

/// <summary>An activity window placed in the strip after a chapter's box.</summary>
public class ActivityWindow_pre : ViewBase
{
    public UILabel ActivityName;
    //与前一关的距离
    private float m_Space = 150f;

    public void InitWindows(int ActivityAfterId)
    {
        MissionDB missionDB = m_ControlMgr.m_DBMgr.m_MissionDB;
        ActivityName.text = missionDB.ActivityWindowDic[ActivityAfterId];
        transform.localPosition = new Vector3(missionDB.F_GetChapterInfoByIndex(ActivityAfterId).IconPosX + m_Space, 0, 0);
        transform.localScale = Vector3.one;
    }
}
