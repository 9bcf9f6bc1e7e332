/*
 * Exercises MissionDB, LevelDB, SettingDB, RaceDB and ShopDB. It checks the chapter tables loaded
 * at startup, then feeds each callback a stored server reply followed by an empty element. It also
 * checks that a saved last purchase survives a not-paid server check, and that settings persist
 * through PlayerPrefs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void TheChapterListFillsEachRoomAndRoomZeroIsOnShow()
    {
        MissionDB missions = Ctrl.m_DBMgr.m_MissionDB;
        // Room zero holds five chapters in this order and each other room holds three.
        // MissionJiange holds one divider at 700.
        Assert.Equal(new[] { "WolfWild", "RagingBuffalo", "RhinoThunder", "DiamondForever", "EmeraldFairy" }, missions.m_MissionDic.Values.Select(m => m.name));
        Assert.Equal(new[] { 3, 3, 3 }, new[] { missions.m_MissionDic1.Count, missions.m_MissionDic2.Count, missions.m_MissionDic3.Count });
        Assert.Equal(new[] { 700f }, missions.MissionJiange);
        Assert.Equal("Lucky Wheel", missions.ActivityWindowDic[3]);
        Assert.Equal("VIP Lounge", missions.ActivityWindowDic3[1]);
        Assert.Equal(300f, missions.F_GetChapterInfoByName("ZeusThunder").IconPosX);
        Assert.Equal("RhinoThunder", missions.F_GetChapterInfoByIndex(2).name);
        // F_GetMissionDownload(5) returns seven chapters: room zero's first four, then three names
        // shown in other rooms.
        Assert.Equal(new[] { "WolfWild", "RagingBuffalo", "RhinoThunder", "DiamondForever", "NileRiches", "FortuneII", "CuddlyJackpot" },
            missions.F_GetMissionDownload(5).Select(m => m.name));

        missions.AddComingSoon();
        // Adding, clearing and adding again must leave one ComingSoon entry, giving six chapters
        // with the sixth at x 1600.
        missions.ClearComingSoon();
        missions.AddComingSoon();
        Assert.Equal(6, missions.V_MissionNum);
        Assert.Equal(1600f, missions.F_GetChapterInfoByIndex(5).IconPosX);
    }

    [Fact]
    public void TheReplyFillsEachDataBaseAndAnAbsentElementLeavesItAlone()
    {
        DBManager db = Ctrl.m_DBMgr;
        EventRecorder events = Listen(EM_GAMEEVENT.ActiveOk, EM_GAMEEVENT.ScenceViewRace);
        // Each callback runs twice, first on the saved getSlotDynamicInfo.xml and then on
        // <Empty/>. The values asserted afterwards come from the first reply, so the empty element
        // must leave them unchanged.
        foreach (string xml in new[] { File.ReadAllText(Path.Combine(Server.DataFolder, "getSlotDynamicInfo.xml")), "<Empty/>" })
        {
            db.m_LvDB.Information_CallBack(xml);
            db.m_LvDB.Video777_CallBack(xml);
            db.m_LvDB.UserCollect_CallBack(xml);
            db.m_SettingDB.PreferentialInfo_CallBack2(xml);
            db.m_SettingDB.Interstitials_CallBack(xml);
            db.m_SettingDB.FirstBuy_CallBack(xml);
            db.m_RaceDB.RaceReward_CallBack(xml);
            db.m_MissionDB.JackPot_CallBack2(xml);
            db.m_MissionDB.Race_CallBack(xml);
            db.m_MissionDB.SlotsInfo_CallBack(xml, false);
        }
        // ActiveOk and ScenceViewRace are each sent only once, with an empty parameter, across
        // both passes.
        Assert.Equal(new[] { "ActiveOk:", "ScenceViewRace:" }, events.Got);
        LevelDB lv = db.m_LvDB;
        Assert.Equal("12|100234|1250000|3|False|True|True|3|1,2|DiamondForever", string.Join("|", lv.V_Level, lv.V_UserId, lv.V_GetNowPoint, lv.InfoAvatar,
            lv.V_IsFBFirstLogin, lv.V_IFAd, lv.V_IfCanCollectCard, lv.V_BuyFundCollectMax, string.Join(",", lv.V_BuyFundCollect), lv.V_NextOpenMission[0]));
        // Of 2, 3 and 9, F_CtrlsInfo is true only for 3.
        Assert.True(lv.F_CtrlsInfo(3) && !lv.F_CtrlsInfo(2) && !lv.F_CtrlsInfo(9));
        SettingDB set = db.m_SettingDB;
        // F_GetActiveEff gives -1 for index 6, and the first-buy product and remainder come from
        // the reply.
        Assert.Equal("2|2|3|-1|1|first_buy_499|1", string.Join("|", set.V_ActivityInfoNum, set.F_GetActiveEff(1), set.F_GetActiveEff(8), set.F_GetActiveEff(6), set.IsAd, set.FiristBuy_pid, set.FirstBuy_remainder));
        Assert.Equal(0.3f, set.F_GetActiveByIndex(1).Rate);
        Assert.True(db.m_RaceDB.V_HasRankBonus());
        Assert.Equal("Weekly race: rank 3", db.m_RaceDB.V_GetRaceEndInfo);
        MissionDB.MissionInfo rhino = db.m_MissionDB.F_GetChapterInfoByName("RhinoThunder");
        // The Rhino mini and grand values come from the reply, while NileRiches only gets its
        // grand value checked.
        Assert.Equal(new long[] { 1000, 5, 100000, 500 }, new[] { rhino.OnceMini, rhino.OnceMiniBase, rhino.OnceGrand, rhino.OnceGrandBase });
        Assert.Equal(250000, db.m_MissionDB.F_GetChapterInfoByName("NileRiches").OnceGrand);
        Assert.Equal(6, db.m_MissionDB.UnLockMissionNum);
    }

    [Fact]
    public void AnInterruptedPurchaseStaysWhileTheServerSaysItIsNotPaid()
    {
        // The saved purchase is a pipe-separated record: the purchase type as an int, then pid,
        // order, receipt and price. The check takes the fourth parsed value first, then the first
        // three.
        PlayerPrefs.SetString("LastPurchase", (int)PurchaseType.Activity + "|pid|order|receipt|4.99");
        SettingDB.PurchaseInfo last = Ctrl.m_DBMgr.m_SettingDB.GetLastPurchase();
        Ctrl.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccess2(last.PurchaseValue4, last.PurchaseValue1, last.PurchaseValue2, last.PurchaseValue3);
        Seconds(0.2f);
        // After the server's answer the record stays in place, and the expected log text appears.
        // Deleting it is what clears IfLastPurchase.
        Assert.True(Ctrl.m_DBMgr.m_SettingDB.IfLastPurchase());
        Assert.Contains(Logs, l => l.Contains("购买未完成"));
        Ctrl.m_DBMgr.m_SettingDB.DeleteLastPurchase();
        Assert.False(Ctrl.m_DBMgr.m_SettingDB.IfLastPurchase());
    }

    [Fact]
    public void SettingsAreKeptAcrossRunsInPlayerPrefs()
    {
        Ctrl.m_DBMgr.m_SettingDB.SaveNoviceTipsInfo();
        // After Reload, a fresh SettingDB reads NoviceTips 1 and NewNoviceTips 0 from what
        // SaveNoviceTipsInfo stored.
        PlayerPrefs.Reload();
        var settings = new SettingDB();
        settings.F_InitData();
        Assert.Equal(1, settings.V_NoviceTips);
        Assert.Equal(0, settings.V_NewNoviceTips);
    }
}
