/*
 * Shows one chapter of the room on show in the level-select strip. F_InitMission looks the chapter
 * up by index, then sets its name, its icon and its x position from IconPosX. The three effect
 * methods toggle the Eff child.
 */
using UnityEngine;

/// <summary>A chapter's box in the level-select strip: its icon, name and centre effect.</summary>
public class MissionBox_pre : ViewBase
{
    public UISprite MissionIcon;
    public UILabel MissionName;
    public GameObject Eff;
    public bool CanUpdata = true;
    private MissionDB.MissionInfo m_Mission;

    //显示当前房间的第index关
    public void F_InitMission(int index)
    {
        m_Mission = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(index);
        if (m_Mission == null)
        {
            // An unknown index leaves the box untouched and m_Mission null, so later icon calls do
            // nothing.
            return;
        }
        MissionName.text = m_Mission.name;
        ShowMissonIcon("1");
        transform.localPosition = new Vector3(m_Mission.IconPosX, 0, 0);
        transform.localScale = new Vector3(0.75f, 0.75f, 1f);
    }

    public void ShowMissonIcon(string iconType)
    {
        if (m_Mission != null)
        {
            // The sprite name is the chapter name plus the suffix: chapter "Gold" with "1" gives
            // "Gold_1".
            MissionIcon.spriteName = m_Mission.name + "_" + iconType;
        }
    }

    public void ResetEff()
    {
        // The effect is shown only while CanUpdata is true.
        Eff.SetActive(CanUpdata);
    }

    public void CreatEff()
    {
        Eff.SetActive(true);
    }

    public void KillEff()
    {
        Eff.SetActive(false);
    }
}
