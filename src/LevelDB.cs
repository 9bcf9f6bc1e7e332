/*
 * Holds the player's state as filled from server replies. Each callback picks one XML element
 * (Information, Video777 or UserCollect) and passes it to XmlReply.F_Fill together with this
 * object. F_InitData sets the defaults and creates the lists. It must run before F_CtrlsInfo,
 * which reads m_Ctrls.
 */
using System.Collections.Generic;

/// <summary>The player: level, coins, avatar, Facebook state, ad flags, card and fund collect.</summary>
public class LevelDB
{
    public int V_Level { get; private set; }
    public string V_UserId { get; private set; }
    public long V_GetNowPoint { get; private set; }
    public bool V_IFAd { get; private set; }
    public bool HasFirstNoOffersYesAD { get; private set; }
    public string InfoAvatar { get; set; }
    public bool V_IsFbLogin { get; private set; }
    public string InformationFBID { get; private set; }
    public bool V_IsFBFirstLogin { get; private set; }
    public bool V_isNew { get; private set; }
    public bool V_ActivityOne { get; set; }
    public bool V_IfCanCollectCard { get; private set; }
    public int V_BuyFundCollectMax { get; private set; }
    public List<int> V_BuyFundCollect { get; private set; }
    public List<string> V_NextOpenMission { get; private set; }
    //功能开关，"1"为打开
    private List<string> m_Ctrls;

    public void F_InitData()
    {
        V_Level = 1;
        V_UserId = string.Empty;
        // The avatar starts as the string "-1", and the Facebook ID and user ID start empty.
        InfoAvatar = "-1";
        InformationFBID = string.Empty;
        V_BuyFundCollectMax = -1;
        V_BuyFundCollect = new List<int>();
        V_NextOpenMission = new List<string>();
        m_Ctrls = new List<string>();
    }

    public void Information_CallBack(string xml)
    {
        XmlReply.F_Fill(this, XmlReply.F_GetElement(xml, "Information"));
    }

    public void Video777_CallBack(string xml)
    {
        XmlReply.F_Fill(this, XmlReply.F_GetElement(xml, "Video777"));
    }

    public void UserCollect_CallBack(string xml)
    {
        XmlReply.F_Fill(this, XmlReply.F_GetElement(xml, "UserCollect"));
    }

    public bool F_CtrlsInfo(int index)
    {
        // An index past the end of the list counts as off. With switches "1","0", index 0 is on,
        // while index 1 and index 5 are off.
        return index < m_Ctrls.Count && m_Ctrls[index] == "1";
    }

    public void F_ChangePlayerPoint(long point)
    {
        // Adds to the total rather than setting it. With 500 points, passing -200 leaves 300.
        V_GetNowPoint += point;
    }
}
