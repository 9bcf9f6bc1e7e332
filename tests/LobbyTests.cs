/*
 * Exercises the lobby scene. Each test sets up preferences, files or a local reply server, calls
 * EnterLobby, then advances simulated time with Seconds while checking the lobby view, the
 * DBManager state and the alert stack. CloseAll drains alerts in the order they appear, so a test
 * can compare a whole sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStub;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void StartSyncsWithTheServerAndTheClicksAndEscapeDoTheirWork()
    {
        // Stores a record of a Pig purchase with "|"-separated fields, so start-up finds an
        // unfinished purchase.
        PlayerPrefs.SetString("LastPurchase", (int)PurchaseType.Pig + "|pid|order|receipt|");
        ScenceView lobby = EnterLobby();
        DBManager db = Ctrl.m_DBMgr;
        Assert.Equal(12, db.m_LvDB.V_Level);
        Assert.Equal("Icon3", lobby.HeadIcon.material.mainTexture.name);
        Assert.Equal("big_bg", lobby.BackGround.spriteName);
        Assert.Equal("EXP x2", lobby.ExpLabX2.text);
        Assert.Equal("Coins x3", lobby.DoubleCoinX2.text);
        Assert.True(Playing("LobbyBgm").loop);
        // Downloaded images are cached under a hash of their relative path, so the test recomputes
        // that name instead of looking for weekend_go.png.
        Assert.True(File.Exists(Path.Combine(DataPath, "active", Ctrl.m_PhoneHelper.CalculateMD5Hash("active/weekend_go.png"))));
        Assert.True(File.Exists(Path.Combine(DataPath, "Go.png")));
        Assert.False(lobby.CheckMisInfoBg.activeSelf);
        Assert.True(lobby.ScencePanelFather.activeSelf);
        Assert.True(db.m_SettingDB.IfLastPurchase());
        Assert.Contains(Logs, l => l.Contains("购买未完成"));
        Assert.Equal("EndHasBonus:0", OpenAlert());

        lobby.gameObject.SendMessage("OnClickGetMoreGold");
        Assert.Equal(1252000, db.m_LvDB.V_GetNowPoint);
        // Escape dismisses the alert on top, so after a short wait the chain has moved from
        // EndHasBonus to CardInfo.
        Input.PressKey(KeyCode.Escape);
        Seconds(0.1f);
        Assert.Equal("CardInfo:1", OpenAlert());
        foreach (string click in new[] { "OnClickAbout", "OnClickRank", "OnClickOpenVip" }) lobby.gameObject.SendMessage(click);
        while (OpenAlert() != null && !OpenAlert().StartsWith("ContactUs")) CloseAlert();
        Assert.Equal(new[] { "ContactUs:", "Top100:", "VipShowInfo:" }, CloseAll().Take(3));
        // With no alert left open, Escape asks to quit instead of dismissing anything.
        Input.PressKey(KeyCode.Escape);
        Seconds(0.1f);
        Assert.Equal("QuitConfirm:", OpenAlert());

        lobby.gameObject.SendMessage("OnClickQuit");
        Seconds(3);
        Assert.Equal("Quit", db.V_GetWantScenceName);
        Assert.Null(GameObject.Find("ScenceView"));
    }

    /// <summary>
    /// Records the top alert, closes it and waits 0.6 seconds so the next one can appear. It
    /// returns an empty list when nothing is open.
    /// </summary>
    List<string> CloseAll()
    {
        var seen = new List<string>();
        for (string open = OpenAlert(); open != null; open = OpenAlert())
        {
            seen.Add(open);
            CloseAlert();
            Seconds(0.6f);
        }
        return seen;
    }

    [Fact]
    public void ThePopUpChainShowsOneAlertAtATimeInItsOrder()
    {
        EnterLobby();
        Assert.Equal(new[] { "EndHasBonus:0", "CardInfo:1", "FundInfo:1", "FirstBuy:", "ActiveInfoBox:0", "ActiveInfoBox:1", "BackToLobbyAd:loadinglobby" }, CloseAll());
        Assert.True(Ctrl.m_PhoneHelper.HasCheckAd);
    }

    [Fact]
    public void TheLobbyResyncsEveryTwoMinutesAndCleansOldFilesOnceInThreeDays()
    {
        string old = Path.Combine(DataPath, "active", "old.png");
        string recent = Path.Combine(DataPath, "panel", "recent.png");
        foreach (string file in new[] { old, recent })
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "x");
        }
        // Only this file is aged, twenty days back; the recent one keeps the current time and must
        // survive the cleanup.
        File.SetLastWriteTime(old, DateTime.Now.AddDays(-20));
        ScenceView lobby = EnterLobby();
        lobby.gameObject.SendMessage("OnClickGetMoreGold");
        Seconds(5);
        Assert.False(File.Exists(old));
        Assert.True(File.Exists(recent));
        Assert.Equal(1252000, Ctrl.m_DBMgr.m_LvDB.V_GetNowPoint);
        Ctrl.m_ResHelper.ListQueue.Add("stalled.png");
        // Adding the five seconds above gives 115 seconds, short of two minutes, so the total
        // still matches the click. The next five seconds pass 120, and the resync brings the total
        // to 1250000 and shows CheckMisInfoBg.
        Seconds(110);
        Assert.Equal(1252000, Ctrl.m_DBMgr.m_LvDB.V_GetNowPoint);
        Seconds(5);
        Assert.Equal(1250000, Ctrl.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.True(lobby.CheckMisInfoBg.activeSelf);
        Seconds(50);
        Assert.False(lobby.CheckMisInfoBg.activeSelf);
        // The cleanup stores the day it ran under the CleanOldRes preference.
        Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(PlayerPrefs.GetString("CleanOldRes")).Date);
    }

    [Fact]
    public void AFacebookAvatarIsFetchedOnceAndCachedToAFile()
    {
        string folder = Path.Combine(DataPath, "server");
        Directory.CreateDirectory(folder);
        string reply = File.ReadAllText(Path.Combine(Server.DataFolder, "getSlotDynamicInfo.xml"));
        // Edits the stored reply so the player appears logged in through Facebook with ID 4242 and
        // avatar 0. A local stub server then serves the edited reply.
        File.WriteAllText(Path.Combine(folder, "getSlotDynamicInfo.xml"), reply.Replace("InfoAvatar=\"3\" V_IsFbLogin=\"0\" InformationFBID=\"\"", "InfoAvatar=\"0\" V_IsFbLogin=\"1\" InformationFBID=\"4242\""));
        using (GameServer server = GameServer.Start(0, folder))
        {
            Ctrl.m_WebHelper.ServerUrl = server.Url;
            ScenceView lobby = EnterLobby();
            Assert.Equal("FBIcon", lobby.HeadIcon.material.mainTexture.name);
            Assert.True(File.Exists(Path.Combine(DataPath, "PlayerIcon", "FBIcon.png")));
            Assert.Equal("0", PlayerPrefs.GetString("PlayIconNum"));
        }
    }

    [Theory]
    [InlineData(1, "big_bg_snow", true)]
    [InlineData(2, "big_bg_newyear", false)]
    [InlineData(3, "big_bg", false)]
    public void TheThemePicksTheSeasonalBackgroundWhenTheAtlasHasIt(int theme, string background, bool snow)
    {
        // Theme 1 gives the snow background with falling snow, theme 2 the new-year background
        // without snow, and theme 3 the plain big_bg.
        Ctrl.m_PhoneHelper.m_Theme = theme;
        ScenceView lobby = EnterLobby();
        Assert.Equal(background, lobby.BackGround.spriteName);
        Assert.Equal(snow, lobby.SnowDown.activeSelf);
    }
}
