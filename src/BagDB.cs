/*
 * Keeps the player's bag lists and claims gifts from the server. F_InitData must run before the
 * count and ID properties are read, because both lists stay null until then. F_GetGiftById posts a
 * getGift request. Its callback turns the Gift element's Result attribute into a GetBagOK or
 * GetBagNotOK event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>The player's bag: bonus items and start-game gifts, claimed from the server.</summary>
public class BagDB
{
    public List<string> V_BagBonusList { get; private set; }
    public List<string> V_StartGameBagList { get; private set; }

    public int V_StartGameBagNum
    {
        get { return V_StartGameBagList.Count; }
    }
    public string V_StartGameBagID
    {
        // The first entry is the current start-game gift. With no entries the ID is an empty
        // string.
        get { return V_StartGameBagList.Count > 0 ? V_StartGameBagList[0] : string.Empty; }
    }

    public void F_InitData()
    {
        V_BagBonusList = new List<string>();
        V_StartGameBagList = new List<string>();
    }

    private ControlManager Ctrl
    {
        get { return GameObject.Find("ControlManager").GetComponent<ControlManager>(); }
    }

    //领取礼包，结果发 GetBagOK 或 GetBagNotOK
    public void F_GetGiftById(string id, int num)
    {
        Hashtable ht = new Hashtable();
        ht.Add("id", id);
        ht.Add("num", num);
        Ctrl.m_WebHelper.F_PostInfoGetResult("getGift", ht, new NetManager.RequestCallbackStringTable(GetGift_CallBack), false);
    }

    private void GetGift_CallBack(string xml)
    {
        XmlElement element = XmlReply.F_GetElement(xml, "Gift");
        // A missing Gift element or any Result other than "1" counts as failure.
        bool ok = element != null && element.GetAttribute("Result") == "1";
        Ctrl.m_EventMgr.SendEvent(ok ? EM_GAMEEVENT.GetBagOK : EM_GAMEEVENT.GetBagNotOK);
    }
}
