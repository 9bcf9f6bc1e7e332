/*
 * Tests DBManager.F_ChangeScence: the change animation, the loading bar, how the target scene name
 * is resolved, and how a package chapter is made current during a game load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneChangeTests : GameTest
{
    [Fact]
    public void AChangePlaysTheAnimationRunsTheBarToFullActivatesTheSceneAndHidesTheScreen()
    {
        DBManager db = Ctrl.m_DBMgr;
        db.F_ChangeScence("Scence", false, false);
        Assert.NotNull(GameObject.Find("Camera/ChangeAnim"));
        // The Quit request comes while a change is already running. The target stays Scence1, and
        // the loading screen is hidden within 0.45 seconds.
        db.F_ChangeScence("Quit");
        Seconds(0.45f);
        Assert.False(db.LoadingObj.activeSelf);

        var shown = new List<string>();
        // Polls one frame at a time, up to 300 frames, and records the bar text on every frame the
        // loading screen shows.
        while (GameObject.Find("ScenceView") == null && shown.Count < 300)
        {
            Seconds(1f / 60);
            if (db.LoadingObj.activeSelf) shown.Add(db.LoadingValue.text);
        }
        Assert.Equal("Scence1", db.V_GetWantScenceName);
        Assert.Equal("0%", shown[0]);
        Assert.Contains("50%", shown);
        Assert.Equal("100%", shown[shown.Count - 1]);
        Assert.True(db.LoadingObj.activeSelf && db.V_IfChangeing);
        // After reaching 100% the screen stays up for 0.65 seconds, then hides by 0.75 seconds,
        // together with the changing flag.
        Seconds(0.65f);
        Assert.True(db.LoadingObj.activeSelf);
        Seconds(0.1f);
        Assert.False(db.LoadingObj.activeSelf || db.V_IfChangeing);
    }

    [Fact]
    public void GameScenesTakeTheTypeSuffixAndAShownGameLoadWithoutIfGameGoesToTest()
    {
        DBManager db = Ctrl.m_DBMgr;
        Ctrl.m_PhoneHelper.ScenceType = "2";
        // With these flags a game change targets "test". The five-argument call below instead
        // appends ScenceType, giving Game2.
        db.F_ChangeScence("Game", false, false);
        Assert.Equal("test", db.V_GetWantScenceName);
        Seconds(3);
        Assert.False(db.V_IfChangeing);
        db.F_ChangeScence("Game", true, true, false, true);
        Assert.Equal("Game2", db.V_GetWantScenceName);
    }

    [Fact]
    public void ThePackagePathMakesTheChapterCurrentAndShowsItsIcon()
    {
        DBManager db = Ctrl.m_DBMgr;
        db.PackName = "RhinoThunder";
        db.PackNameRes = "RhinoThunder_1";
        db.PackPath = "ms/RhinoThunder.assetbundle";
        db.F_ChangeScence("Game", false, false, false, true);
        Seconds(0.55f);
        Assert.Equal("RhinoThunder", db.m_slotsDB.V_NowMission.name);
        // The package fields are cleared once the chapter is current. The mission icon path is
        // built from PackNameRes, here RhinoThunder_1, giving icon/RhinoThunder_1_1.png.
        Assert.Equal(string.Empty, db.PackName + db.PackPath);
        Assert.NotNull(GameObject.Find("ControlManager/Loading/LoadingFather/Img_MissionIcon"));
        Assert.Contains(Logs, l => l.Contains("icon/RhinoThunder_1_1.png"));
        Seconds(3);
        Assert.Null(GameObject.Find("Img_MissionIcon"));
        Assert.Equal("Game1", db.V_GetWantScenceName);
    }
}
