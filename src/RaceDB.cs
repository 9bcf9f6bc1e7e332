/*
 * Tracks whether a race rank bonus is waiting. F_GetRaceReward queues a getRaceReward request, and
 * the reply's RaceReward attributes fill this object's members by name.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>The race (tournament) reward: whether a rank bonus waits and the ended race's info.</summary>
public class RaceDB
{
    public string M_RandomActivityType = string.Empty;
    private bool m_HasRankBonus;

    public string V_GetRaceEndInfo { get; private set; }

    public bool V_HasRankBonus()
    {
        return m_HasRankBonus;
    }

    public void F_InitData()
    {
        m_HasRankBonus = false;
        V_GetRaceEndInfo = null;
    }

    private ControlManager Ctrl
    {
        get { return GameObject.Find("ControlManager").GetComponent<ControlManager>(); }
    }

    //比赛结束奖励
    public void RaceReward_CallBack(string xml)
    {
        XmlElement element = XmlReply.F_GetElement(xml, "RaceReward");
        // The fill reaches the private m_HasRankBonus too; with no RaceReward element nothing
        // changes and no ScenceViewRace event is sent.
        XmlReply.F_Fill(this, element);
        if (element != null && m_HasRankBonus)
        {
            Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceViewRace);
        }
    }

    public void F_GetRaceReward()
    {
        Ctrl.m_WebHelper.F_PostInfoGetResult("getRaceReward", new Hashtable(), new NetManager.RequestCallbackStringTable(RaceReward_CallBack), false);
    }
}
