/*
 * Fetches shop info and checks purchases with the server through checkBuy requests. F_InitData
 * resets V_BuyEffect, and a ShopInfo reply may overwrite it. Both check methods share one
 * callback, which calls SettingDB.DeleteLastPurchase on a paid reply and otherwise only logs.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// The shop: its effect flag, and the check of an interrupted purchase with the server. Only a reply
/// saying the purchase was paid clears the kept purchase.
/// </summary>
public class ShopDB
{
    public string V_BuyEffect { get; private set; }

    public void F_InitData()
    {
        V_BuyEffect = "0";
    }

    private ControlManager Ctrl
    {
        get { return GameObject.Find("ControlManager").GetComponent<ControlManager>(); }
    }

    public void F_GetShopInfo()
    {
        Ctrl.m_WebHelper.F_PostInfoGetResult("getShopInfo", new Hashtable(), new NetManager.RequestCallbackStringTable(ShopInfo_CallBack), false);
    }

    private void ShopInfo_CallBack(string xml)
    {
        XmlReply.F_Fill(this, XmlReply.F_GetElement(xml, "ShopInfo"));
    }

    //活动购买的验证
    public void F_CheckBuyIsSuccess2(string value4, string value1, string value2, string value3)
    {
        // Sends the Activity type as its int value with value1 to value4; note that the method's
        // first parameter is value4.
        Hashtable ht = new Hashtable();
        ht.Add("type", (int)PurchaseType.Activity);
        ht.Add("value1", value1);
        ht.Add("value2", value2);
        ht.Add("value3", value3);
        ht.Add("value4", value4);
        Ctrl.m_WebHelper.F_PostInfoGetResult("checkBuy", ht, new NetManager.RequestCallbackStringTable(CheckBuy_CallBack), false);
    }

    //小猪购买的验证
    public void F_CheckBuyIsSuccessPig2(string value3, string value1, string value2)
    {
        // The same request with the Pig type and only three values.
        Hashtable ht = new Hashtable();
        ht.Add("type", (int)PurchaseType.Pig);
        ht.Add("value1", value1);
        ht.Add("value2", value2);
        ht.Add("value3", value3);
        Ctrl.m_WebHelper.F_PostInfoGetResult("checkBuy", ht, new NetManager.RequestCallbackStringTable(CheckBuy_CallBack), false);
    }

    private void CheckBuy_CallBack(string xml)
    {
        XmlElement element = XmlReply.F_GetElement(xml, "CheckBuy");
        // A missing element, or a Paid value other than exactly "1", keeps the saved purchase for
        // a later check.
        if (element != null && element.GetAttribute("Paid") == "1")
        {
            Ctrl.m_DBMgr.m_SettingDB.DeleteLastPurchase();
        }
        else
        {
            Debug.Log("购买未完成，保留记录");
        }
    }
}
