/*
 * Loads the chapter lists of four rooms from the MissionList text resource and answers lookups by
 * index or by name. F_InitData parses each line into per-room dictionaries keyed 0, 1, 2… in file
 * order, plus divider positions and activity windows. It then copies room 0 and its windows into
 * m_MissionDic and ActivityWindowDic, which index lookups and the ComingSoon entry work on. Name
 * lookups and the download list search all four rooms instead. Server replies fill either this
 * object (unlock info) or matching chapters (jackpot and race pools) through XmlReply.F_Fill.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The chapters (slot games) of the four rooms, read from Resources/MissionList; m_MissionDic holds the
/// room on show. The server's replies add jackpot pools and the number of unlocked chapters.
/// </summary>
public class MissionDB
{
    public class MissionInfo
    {
        public string name;
        public float IconPosX;
        public long FileSize;
        public string DownUrl;
        public long OnceRewardNum;
        public long OnceMini;
        public long OnceMinor;
        public long OnceMajor;
        public long OnceGrand;
        public long OnceMiniBase;
        public long OnceMinorBase;
        public long OnceMajorBase;
        public long OnceGrandBase;
        public string[] RhinoThunderData;
        public string[] SurfCashTurntableAll;
    }

    private const string ComingSoonName = "ComingSoon";
    //敬请期待与上一关的间距
    private const float ComingSoonSpace = 300f;

    /// <summary>
    /// Keys run from 0 to Count-1 in display order. AddComingSoon relies on this to find the last
    /// chapter at Count-1.
    /// </summary>
    public Dictionary<int, MissionInfo> m_MissionDic = new Dictionary<int, MissionInfo>();
    public Dictionary<int, MissionInfo> m_MissionDic0 = new Dictionary<int, MissionInfo>();
    public Dictionary<int, MissionInfo> m_MissionDic1 = new Dictionary<int, MissionInfo>();
    public Dictionary<int, MissionInfo> m_MissionDic2 = new Dictionary<int, MissionInfo>();
    public Dictionary<int, MissionInfo> m_MissionDic3 = new Dictionary<int, MissionInfo>();
    public Dictionary<int, string> ActivityWindowDic = new Dictionary<int, string>();
    public Dictionary<int, string> ActivityWindowDic0 = new Dictionary<int, string>();
    public Dictionary<int, string> ActivityWindowDic3 = new Dictionary<int, string>();
    public List<float> MissionJiange = new List<float>();
    public int UnLockMissionNum;
    /// <summary>
    /// The level each chapter opens at, keyed by chapter name. A later line with the same name
    /// overwrites the earlier value.
    /// </summary>
    private Dictionary<string, int> m_OpenLevel = new Dictionary<string, int>();

    public string V_NeedMissionType { get; set; }
    public int V_NeedIndexVal { get; set; }
    public float V_MissionIndex { get; set; }
    /// <summary>
    /// Counts the room on show, including a ComingSoon entry while one is present.
    /// </summary>
    public int V_MissionNum
    {
        get { return m_MissionDic.Count; }
    }

    /// <summary>
    /// Lines of MissionList: "room|name|IconPosX|FileSize|DownUrl|OpenLevel" a chapter, "J|x" a
    /// divider, "A|room|afterIndex|name" an activity window; '#' starts a comment.
    /// </summary>
    public void F_InitData()
    {
        V_NeedMissionType = "0";
        // Each line is trimmed, which also drops a trailing '\r', then split on '|'. For example,
        // "1|Gold|120|5000||3" becomes room 1, name Gold, IconPosX 120, FileSize 5000, an empty
        // DownUrl and opening level 3.
        foreach (string line in Resources.Load<TextAsset>("MissionList").text.Split('\n'))
        {
            string[] item = line.Trim().Split('|');
            if (item[0] == "J")
            {
                // Parsing with the invariant culture reads "150.5" the same way whatever the
                // system's number format.
                MissionJiange.Add(float.Parse(item[1], CultureInfo.InvariantCulture));
            }
            else if (item[0] == "A")
            {
                // Windows of room "3" go to ActivityWindowDic3, and any other room value goes to
                // room 0's windows. The key is the chapter index the window follows, and a
                // repeated key overwrites.
                Dictionary<int, string> windows = item[1] == "3" ? ActivityWindowDic3 : ActivityWindowDic0;
                windows[int.Parse(item[2])] = item[3];
            }
            else if (item.Length == 6 && !item[0].StartsWith("#"))
            {
                MissionInfo info = new MissionInfo();
                info.name = item[1];
                info.IconPosX = float.Parse(item[2], CultureInfo.InvariantCulture);
                info.FileSize = long.Parse(item[3]);
                info.DownUrl = item[4];
                // An unknown room code falls to room 0. The key is the room's current count, so
                // chapters are numbered 0, 1, 2… per room in file order.
                Dictionary<int, MissionInfo> room = GetRoom(item[0]);
                room.Add(room.Count, info);
                m_OpenLevel[info.name] = int.Parse(item[5]);
            }
        }
        // Only room 0 is copied into the room on show at start.
        foreach (int key in m_MissionDic0.Keys)
        {
            m_MissionDic.Add(key, m_MissionDic0[key]);
        }
        foreach (int key in ActivityWindowDic0.Keys)
        {
            ActivityWindowDic.Add(key, ActivityWindowDic0[key]);
        }
    }

    private Dictionary<int, MissionInfo> GetRoom(string type)
    {
        switch (type)
        {
            case "1": return m_MissionDic1;
            case "2": return m_MissionDic2;
            case "3": return m_MissionDic3;
            default: return m_MissionDic0;
        }
    }

    //解锁信息
    public void SlotsInfo_CallBack(string xml, bool IfReSync)
    {
        XmlReply.F_Fill(this, XmlReply.F_GetElement(xml, "SlotsInfo"));
    }

    //各关卡的奖池
    public void JackPot_CallBack2(string xml)
    {
        FillChapters(XmlReply.F_GetElement(xml, "JackPot"));
    }

    //各关卡的比赛奖池
    public void Race_CallBack(string xml)
    {
        FillChapters(XmlReply.F_GetElement(xml, "Race"));
    }

    private void FillChapters(System.Xml.XmlElement element)
    {
        if (element == null)
        {
            return;
        }
        // Each Chapter element is matched by its name attribute across all rooms. Unmatched names,
        // and a missing parent element, are ignored.
        foreach (System.Xml.XmlElement chapter in element.GetElementsByTagName("Chapter"))
        {
            MissionInfo info = F_GetChapterInfoByName(chapter.GetAttribute("name"));
            if (info != null)
            {
                XmlReply.F_Fill(info, chapter);
            }
        }
    }

    public void F_GetJackPotInfo()
    {
        Hashtable ht = new Hashtable();
        // The reply is handled by JackPot_CallBack2, which fills the pools of matching chapters.
        GameObject.Find("ControlManager").GetComponent<ControlManager>().m_WebHelper.F_PostInfoGetResult("getJackPotInfo", ht, new NetManager.RequestCallbackStringTable(JackPot_CallBack2), false);
    }

    /// <summary>The chapters open at this level whose resource pack is still to be downloaded.</summary>
    public List<MissionInfo> F_GetMissionDownload(int level)
    {
        List<MissionInfo> list = new List<MissionInfo>();
        // AllChapters walks the four room dictionaries, not m_MissionDic, so a ComingSoon entry is
        // never looked up in m_OpenLevel.
        foreach (MissionInfo info in AllChapters())
        {
            // A chapter is listed when it opens at or below the level and has a non-empty DownUrl.
            // At level 3, a chapter opening at 3 with a URL is listed, but one opening at 4 is
            // not.
            if (m_OpenLevel[info.name] <= level && info.DownUrl != string.Empty)
            {
                list.Add(info);
            }
        }
        return list;
    }

    public MissionInfo F_GetChapterInfoByName(string name)
    {
        // Returns the first match in room order 0 to 3, or null if no chapter has that name.
        foreach (MissionInfo info in AllChapters())
        {
            if (info.name == name)
            {
                return info;
            }
        }
        return null;
    }

    private IEnumerable<MissionInfo> AllChapters()
    {
        foreach (Dictionary<int, MissionInfo> room in new[] { m_MissionDic0, m_MissionDic1, m_MissionDic2, m_MissionDic3 })
        {
            foreach (MissionInfo info in room.Values)
            {
                yield return info;
            }
        }
    }

    public MissionInfo F_GetChapterInfoByIndex(int index)
    {
        // Looks only in the room on show. A missing index gives null rather than throwing.
        return m_MissionDic.ContainsKey(index) ? m_MissionDic[index] : null;
    }

    //列表最后加上“敬请期待”
    public void AddComingSoon()
    {
        MissionInfo info = new MissionInfo();
        info.name = ComingSoonName;
        info.DownUrl = string.Empty;
        // With chapters present, ComingSoon sits 300 past the last one: a last IconPosX of 900
        // gives 1200. With an empty room it stays at 0 and takes key 0.
        if (m_MissionDic.Count > 0)
        {
            info.IconPosX = m_MissionDic[m_MissionDic.Count - 1].IconPosX + ComingSoonSpace;
        }
        m_MissionDic.Add(m_MissionDic.Count, info);
    }

    public void ClearComingSoon()
    {
        // The keys are copied first, because removing entries while iterating the dictionary would
        // throw. Every entry named ComingSoon is removed, wherever it sits.
        foreach (int key in new List<int>(m_MissionDic.Keys))
        {
            if (m_MissionDic[key].name == ComingSoonName)
            {
                m_MissionDic.Remove(key);
            }
        }
    }
}
