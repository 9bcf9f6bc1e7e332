/*
 * Keeps player settings in PlayerPrefs along with the server's lists of activities and news.
 * F_InitData loads the saved values with their defaults. F_GetAllPreferential and F_GetPostInfo
 * queue requests whose callbacks rebuild the lists, while the DailyTasks, Interstitials and
 * FirstBuy callbacks copy reply attributes onto the properties of the same name. An interrupted
 * purchase is kept under the LastPurchase key as one pipe-separated string until
 * DeleteLastPurchase removes it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Settings kept across runs in PlayerPrefs (sound, novice tips, an interrupted purchase) and the
/// server's activities, news, interstitial flag and first-buy offer.
/// </summary>
public class SettingDB
{
    /// <summary>
    /// Filled by attribute name from each Activity element; members missing from the element keep
    /// their defaults.
    /// </summary>
    public class ActivityInfo
    {
        public string ActiveImgAdd;
        public string GotoImgAdd;
        public float Rate;
        public float RateFirst;
    }

    public class NewsInfo
    {
        public string NewsTime;
    }

    /// <summary>
    /// The fields hold the five parts of the LastPurchase string, in order.
    /// </summary>
    public class PurchaseInfo
    {
        public int PurchaseType;
        public string PurchaseValue1;
        public string PurchaseValue2;
        public string PurchaseValue3;
        public string PurchaseValue4;
    }

    private List<ActivityInfo> m_Activity = new List<ActivityInfo>();
    //活动类型 -> 效果
    private Dictionary<int, float> m_ActiveEff = new Dictionary<int, float>();
    private List<NewsInfo> m_News = new List<NewsInfo>();

    public int V_Effect { get; private set; }
    public int V_ShowActiveIndex { get; set; }
    public int V_NoviceTips { get; private set; }
    public int V_IfNoviceTipsThird { get; private set; }
    public int V_NewNoviceTips { get; private set; }
    public int V_NewIfNoviceTips_00 { get; set; }
    public int V_NewIfNoviceTips_7 { get; set; }
    public string V_TestInfo { get; private set; }
    public bool V_TestSttep3 { get; set; }
    public bool V_TestSttepRes { get; set; }
    public string V_NoAlertCoins { get; set; }
    public string IsAd { get; private set; }
    public string FiristBuy_pid { get; private set; }
    public int FirstBuy_remainder { get; private set; }

    public int V_ActivityInfoNum
    {
        get { return m_Activity.Count; }
    }
    public int V_NewInfoNum
    {
        get { return m_News.Count; }
    }
    //本地最后看过的新闻时间，"0"为没有
    public string V_NewsTime
    {
        get { return PlayerPrefs.GetString("NewsTime", "0"); }
    }

    public void F_InitData()
    {
        // Saved values are read once here, and later changes go through the Save methods below;
        // the remaining properties are reset to fixed values on every call.
        V_Effect = PlayerPrefs.GetInt("Effect", 1);
        V_NoviceTips = PlayerPrefs.GetInt("NoviceTips", 0);
        V_IfNoviceTipsThird = PlayerPrefs.GetInt("IfNoviceTipsThird", 1);
        V_NewNoviceTips = PlayerPrefs.GetInt("NewNoviceTips", 0);
        V_TestInfo = PlayerPrefs.GetString("TestInfo", "0");
        V_TestSttep3 = true;
        V_TestSttepRes = true;
        V_NoAlertCoins = "0";
        IsAd = "0";
        FiristBuy_pid = string.Empty;
    }

    private ControlManager Ctrl
    {
        get { return GameObject.Find("ControlManager").GetComponent<ControlManager>(); }
    }

    //活动与活动效果
    public void PreferentialInfo_CallBack2(string xml)
    {
        XmlElement element = XmlReply.F_GetElement(xml, "PreferentialInfo");
        if (element == null)
        {
            return;
        }
        // Both collections are cleared only when the reply has the element, so a reply without it
        // keeps the previous activities and effects.
        m_Activity.Clear();
        m_ActiveEff.Clear();
        foreach (XmlElement item in element.GetElementsByTagName("Activity"))
        {
            ActivityInfo info = new ActivityInfo();
            XmlReply.F_Fill(info, item);
            m_Activity.Add(info);
        }
        foreach (XmlElement item in element.GetElementsByTagName("Effect"))
        {
            // The effect is parsed with the invariant culture, so "1.5" reads as 1.5 on any
            // device; when a Type appears twice, the last value wins.
            m_ActiveEff[int.Parse(item.GetAttribute("Type"))] = float.Parse(item.GetAttribute("Eff"), System.Globalization.CultureInfo.InvariantCulture);
        }
        // ActiveOk is sent only after both collections are rebuilt.
        Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.ActiveOk);
    }

    public void DailyTasks_CallBack(string xml)
    {
        // Attributes named after this class's properties, such as IsAd or FirstBuy_remainder,
        // overwrite them, including those with private setters.
        XmlReply.F_Fill(this, XmlReply.F_GetElement(xml, "DailyTasks"));
    }

    public void Interstitials_CallBack(string xml)
    {
        XmlReply.F_Fill(this, XmlReply.F_GetElement(xml, "Interstitials"));
    }

    public void FirstBuy_CallBack(string xml)
    {
        XmlReply.F_Fill(this, XmlReply.F_GetElement(xml, "FirstBuy"));
    }

    public void F_GetAllPreferential()
    {
        Ctrl.m_WebHelper.F_PostInfoGetResult("getPreferentialInfo", new Hashtable(), new NetManager.RequestCallbackStringTable(PreferentialInfo_CallBack2), false);
    }

    public void F_GetPostInfo()
    {
        Ctrl.m_WebHelper.F_PostInfoGetResult("getPostInfo", new Hashtable(), new NetManager.RequestCallbackStringTable(PostInfo_CallBack), false);
    }

    //新闻
    private void PostInfo_CallBack(string xml)
    {
        XmlElement element = XmlReply.F_GetElement(xml, "PostInfo");
        if (element == null)
        {
            return;
        }
        m_News.Clear();
        foreach (XmlElement item in element.GetElementsByTagName("New"))
        {
            NewsInfo info = new NewsInfo();
            XmlReply.F_Fill(info, item);
            m_News.Add(info);
        }
    }

    //活动效果，-1为没有此活动
    public float F_GetActiveEff(int type)
    {
        return m_ActiveEff.ContainsKey(type) ? m_ActiveEff[type] : -1;
    }

    /// <summary>
    /// Valid indexes run from 0 to V_ActivityInfoNum - 1; any other index throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public ActivityInfo F_GetActiveByIndex(int index)
    {
        return m_Activity[index];
    }

    public NewsInfo F_GetNewByIndex(int index)
    {
        return m_News[index];
    }

    #region 未完成的购买 "type|value1|value2|value3|value4"
    public bool IfLastPurchase()
    {
        return PlayerPrefs.HasKey("LastPurchase");
    }

    public PurchaseInfo GetLastPurchase()
    {
        // Call only when IfLastPurchase is true. For example, "1|a|b|c|d" gives type 1 and values
        // a, b, c and d.
        string[] item = PlayerPrefs.GetString("LastPurchase").Split('|');
        PurchaseInfo info = new PurchaseInfo();
        info.PurchaseType = int.Parse(item[0]);
        info.PurchaseValue1 = item[1];
        info.PurchaseValue2 = item[2];
        info.PurchaseValue3 = item[3];
        info.PurchaseValue4 = item[4];
        return info;
    }

    public void DeleteLastPurchase()
    {
        // Save writes the removal out at once rather than waiting for the next save.
        PlayerPrefs.DeleteKey("LastPurchase");
        PlayerPrefs.Save();
    }
    #endregion

    public void SaveNoviceTipsInfo()
    {
        // Marks the tip as seen both in memory and in PlayerPrefs; nothing here sets it back to 0.
        V_NoviceTips = 1;
        PlayerPrefs.SetInt("NoviceTips", V_NoviceTips);
        PlayerPrefs.Save();
    }

    public void SaveNewNoviceTipsInfo()
    {
        V_NewNoviceTips = 1;
        PlayerPrefs.SetInt("NewNoviceTips", V_NewNoviceTips);
        PlayerPrefs.Save();
    }
}
