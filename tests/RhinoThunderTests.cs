/*
 * Tests the RhinoThunder jackpot display and its thunder sequence. Build downloads the chapter's
 * asset bundle, sets up the slots data at a play cost of 200, and hand-assembles the component
 * with its labels and prefabs. The tests then drive it through game events and simulated time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RhinoThunderTests : GameTest
{
    /// <summary>
    /// The download callback must report "1" within 0.2 seconds before the chapter can be looked up
    /// by name. InitScr runs last, once every label, atlas and prefab it uses is assigned.
    /// </summary>
    RhinoThunderPlay_pre Build()
    {
        string result = null;
        Ctrl.m_ResHelper.F_StartDownLoadResPack("ms/RhinoThunder.assetbundle", "ms/RhinoThunder.assetbundle", "RhinoThunder", r => result = r);
        Ctrl.m_DBMgr.m_MissionDB.F_GetJackPotInfo();
        Seconds(0.2f);
        Assert.Equal("1", result);
        Ctrl.m_DBMgr.m_slotsDB.F_InitSlots(Ctrl.m_DBMgr.m_MissionDB.F_GetChapterInfoByName("RhinoThunder"));
        Ctrl.m_DBMgr.m_slotsDB.V_PlayCost = 200;

        GameObject father = new GameObject("SlotsAndReward");
        father.AddComponent<SlotsAndRewardMgr>();
        RhinoThunderPlay_pre rhino = Add<RhinoThunderPlay_pre>(father, "RhinoThunder");
        rhino.MiniValue = Add<UILabel>(rhino.gameObject, "Mini");
        rhino.MinorValue = Add<UILabel>(rhino.gameObject, "Minor");
        rhino.MajorValue = Add<UILabel>(rhino.gameObject, "Major");
        rhino.GrandValue = Add<UILabel>(rhino.gameObject, "Grand");
        rhino.RhinoThunderIconAtlas = new UIAtlas();
        rhino.ThunderEff = Engine.Prefab("ThunderEff");
        rhino.ThunderPlayIcon = Engine.Prefab("ThunderIcon");
        rhino.ThunderPlayEff = Engine.Prefab("ThunderPlay");
        // The ThunderPlay prefab gets a Light child holding a TweenAlpha that fades to zero and a
        // UISprite, so the spin test can read that sprite's alpha.
        Add<TweenAlpha>(rhino.ThunderPlayEff, "Light").to = 0f;
        rhino.ThunderPlayEff.transform.FindChild("Light").gameObject.AddComponent<UISprite>();
        rhino.InitScr(father);
        return rhino;
    }

    /// <summary>
    /// Joins the four tier labels, Mini to Grand, with "|" so a whole state is checked in one
    /// assertion.
    /// </summary>
    static string Tiers(RhinoThunderPlay_pre rhino)
    {
        return string.Join("|", rhino.MiniValue.text, rhino.MinorValue.text, rhino.MajorValue.text, rhino.GrandValue.text);
    }

    [Fact]
    public void TheTiersCountUpInThreeSecondsAndTheThunderSequencePaysItsJackpot()
    {
        RhinoThunderPlay_pre rhino = Build();
        EventRecorder end = Listen(EM_GAMEEVENT.DiamondPointEnd);
        Seconds(1.5f);
        // Values count up from zero over three seconds: at the halfway point Mini shows 1,100,
        // half its final 2,200.
        Assert.Equal("1,100", rhino.MiniValue.text);
        Seconds(1.6f);
        // At cost 200 the tiers are 2,200, 9,600, 41,000 and 204,000. Across the three tested
        // costs, each tier grows linearly with cost; Mini adds 5 per cost unit, so 100 gives 1,700
        // and 400 gives 3,200.
        Assert.Equal("2,200|9,600|41,000|204,000", Tiers(rhino));

        MissionDB.MissionInfo mission = Ctrl.m_DBMgr.m_slotsDB.V_NowMission;
        // The second entry "1" selects the icon_22_Anim icon with the ThunderEff effect. The
        // fourth entry is the jackpot, 50000.
        mission.RhinoThunderData = new[] { "", "1", "0", "50000" };
        Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.HasRhinoThunderPlay);
        Assert.Equal("icon_22_Anim", rhino.RhinoThunderIconAtlas.spriteMaterial.mainTexture.name);
        Assert.NotNull(Playing("ThunderBonusIconAudio"));
        Assert.NotNull(GameObject.Find("ThunderEff(Clone)"));
        Seconds(2.05f);
        Assert.Null(GameObject.Find("ThunderIcon(Clone)"));
        Assert.Equal(50000, mission.OnceRewardNum);
        Assert.Equal("ComJackPotBonus:", OpenAlert());
        // DiamondPointEnd waits until the jackpot alert is closed, and the sequence data is
        // cleared at the same time.
        Assert.Empty(end.Got);
        CloseAlert();
        Assert.Equal(new[] { "DiamondPointEnd:" }, end.Got);
        Assert.Null(mission.RhinoThunderData);

        Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.HasRhinoThunderSpinPlay);
        GameObject light = GameObject.Find("ThunderPlay(Clone)");
        Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.StartSpin);
        // StartSpin fades the light out, and about half a second later the ThunderPlay object is
        // destroyed. Unity's equality then treats it as null.
        Assert.Equal(0f, light.GetComponentInChildren<UISprite>().color.a);
        Seconds(0.55f);
        Assert.True(light == null);
    }

    [Fact]
    public void ALowerPoolSnapsAtOnceAndAHigherOneClimbsFromWhereItStands()
    {
        RhinoThunderPlay_pre rhino = Build();
        Seconds(3.1f);
        Ctrl.m_DBMgr.m_slotsDB.V_PlayCost = 100;
        Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsInfoChange);
        Seconds(1f / 60);
        // A drop in cost shows the lower values after a single frame, with no count.
        Assert.Equal("1,700|7,600|31,000|154,000", Tiers(rhino));
        Ctrl.m_DBMgr.m_slotsDB.V_PlayCost = 400;
        Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsResultOk);
        Seconds(1.5f);
        // A rise counts from the current 1,700 toward 3,200, so halfway Mini reads 2,450.
        Assert.Equal("2,450", rhino.MiniValue.text);
        Seconds(1.6f);
        Assert.Equal("3,200|13,600|61,000|304,000", Tiers(rhino));
    }

    [Fact]
    public void ASequenceWithoutAJackpotEndsAtOnceAfterTheIcon()
    {
        RhinoThunderPlay_pre rhino = Build();
        EventRecorder end = Listen(EM_GAMEEVENT.DiamondPointEnd);
        // The entry "2" selects WildAnim without ThunderEff. With no jackpot entry, no alert is
        // shown and DiamondPointEnd fires once the icon finishes.
        Ctrl.m_DBMgr.m_slotsDB.V_NowMission.RhinoThunderData = new[] { "", "2", "0" };
        Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.HasRhinoThunderPlay);
        Assert.Equal("WildAnim", rhino.RhinoThunderIconAtlas.spriteMaterial.mainTexture.name);
        Assert.Null(GameObject.Find("ThunderEff(Clone)"));
        Seconds(2.05f);
        Assert.Null(OpenAlert());
        Assert.Equal(new[] { "DiamondPointEnd:" }, end.Got);
    }
}
