/*
 * Loads the lobby through EnterLobby and checks the chapter strip. The tests cover the room tabs
 * switching chapters, background and music, and the positions of activity windows and dividers.
 * They also cover box scaling and effects and the saved drag value. The last test builds a
 * SelScenceMgr2 strip from a blank prefab.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyStripTests : GameTest
{
    static string[] Boxes()
    {
        // Names come in ActiveObjects order, so each assertion also checks the order of the boxes.
        return Engine.ActiveObjects().Where(g => g.name.StartsWith("MissionBox_")).Select(g => g.GetComponent<MissionBox_pre>().MissionName.text).ToArray();
    }

    static float X(string name)
    {
        return GameObject.Find(name).transform.localPosition.x;
    }

    [Fact]
    public void TheRoomTabsSwitchTheRoomItsChaptersAndTheBackground()
    {
        ScenceView lobby = EnterLobby();
        EventRecorder sound = Listen(EM_GAMEEVENT.ChangeSound);
        GameObject tabs = GameObject.Find("RoomTabs");
        // Tab clicks go by message. After 0.3 s the room type is "1", only that room's three
        // chapters show, and neither Activity_3 nor Jiange_0 exists.
        tabs.SendMessage("OnClickTour");
        Seconds(0.3f);
        Assert.Equal("1", Ctrl.m_DBMgr.m_MissionDB.V_NeedMissionType);
        Assert.Equal(new[] { "NileRiches", "FortuneII", "MinersGold" }, Boxes());
        Assert.Null(GameObject.Find("Activity_3") ?? GameObject.Find("Jiange_0"));

        tabs.SendMessage("OnClickJackpot");
        Seconds(0.3f);
        Assert.Equal(new[] { "CuddlyJackpot", "FrozenJackpot", "GoldenKitty" }, Boxes());

        // The high-limit tab needs 1.5 s. It swaps in the VIP background, adds VipBg2 and
        // LobbyButton, and moves Activity_1 to 450 and SpaceForNothing2 to 780.
        tabs.SendMessage("ClickHighLimit");
        Seconds(1.5f);
        Assert.Equal(new[] { "WinterMagicII", "ZeusThunder", "DiamondQueen" }, Boxes());
        Assert.Equal("big_bg_Vip", lobby.BackGround.spriteName);
        Assert.True(GameObject.Find("VipBg2") != null && GameObject.Find("LobbyButton") != null);
        Assert.Equal(450f, X("Activity_1"));
        Assert.Equal(780f, X("SpaceForNothing2"));
        Seconds(1.1f);
        // By 2.6 s after the click, ChangeSound 0 then 1 have been sent and VipBgm is playing.
        Assert.Equal(new[] { "ChangeSound:0", "ChangeSound:1" }, sound.Got);
        Assert.NotNull(Playing("VipBgm"));

        // A second high-limit click goes back to big_bg and room zero's chapters.
        tabs.SendMessage("ClickHighLimit");
        Seconds(1.5f);
        Assert.Equal("big_bg", lobby.BackGround.spriteName);
        Assert.Equal("WolfWild", Boxes()[0]);
        tabs.SendMessage("OnClickFeatur");
        // OnClickFeatur sets the type to "0" without any frames passing.
        Assert.Equal("0", Ctrl.m_DBMgr.m_MissionDB.V_NeedMissionType);
    }

    [Fact]
    public void TheStripLaysOutChaptersWindowsAndDividersHidesFarBoxesAndKeepsTheDragPlace()
    {
        EnterLobby();
        Assert.Equal(new[] { "WolfWild", "RagingBuffalo", "RhinoThunder", "DiamondForever", "EmeraldFairy", "ComingSoon" }, Boxes());
        // In room zero, Activity_3 sits at 1100 and Jiange_0 at 780.
        Assert.Equal(1100f, X("Activity_3"));
        Assert.Equal(780f, X("Jiange_0"));
        Seconds(3);
        MissionBox_pre near = GameObject.Find("MissionBox_0").GetComponent<MissionBox_pre>();
        MissionBox_pre far = GameObject.Find("MissionBox_5").GetComponent<MissionBox_pre>();
        Assert.True(near.CanUpdata && near.Eff.activeSelf);
        // After 3 s the first box updates and shows its effect, while box 5 does not update and is
        // scaled to 0.75 in y.
        Assert.False(far.CanUpdata);
        Assert.Equal(0.75f, far.transform.localScale.y);

        // Setting scrollValue and calling onDragFinished stands in for the end of a drag. Within
        // 0.15 s the value is saved in MissionBoxSliderValue and DragBgm plays.
        GameObject.Find("ScrollBar").GetComponent<UIScrollBar>().scrollValue = 0.4f;
        GameObject.Find("SelScence").GetComponent<UIDraggablePanel>().onDragFinished();
        Seconds(0.15f);
        Assert.Equal(0.4f, Ctrl.m_PhoneHelper.MissionBoxSliderValue);
        Assert.NotNull(Playing("DragBgm"));
        Seconds(5);
        // Five seconds later, an object named Main exists.
        Assert.NotNull(GameObject.Find("Main"));
    }

    [Fact]
    public void InSceneTypeTwoBoxesScaleByDistanceAndOnlyCentreBoxesKeepTheirEffect()
    {
        Ctrl.m_PhoneHelper.ScenceType = "2";
        EnterLobby();
        Transform box = GameObject.Find("MissionBox_1").transform;
        // Expected scale is (0.75*0.925*1.05, 0.75*0.925, 0.925), that is (0.7284375, 0.69375,
        // 0.925). Only box 0 keeps its effect.
        Assert.Equal(new Vector3(0.75f * 0.925f * 1.05f, 0.75f * 0.925f, 0.925f).ToString(), box.localScale.ToString());
        Assert.True(GameObject.Find("MissionBox_0").GetComponent<MissionBox_pre>().Eff.activeSelf);
        Assert.False(box.GetComponent<MissionBox_pre>().Eff.activeSelf);
    }

    [Fact]
    public void TheVariantStripPlacesBoxes256ApartFromTheSavedIndex()
    {
        Ctrl.m_DBMgr.m_MissionDB.V_MissionIndex = 0.5f;
        GameObject prefab = Engine.Prefab("Group");
        MissionBox_pre box = prefab.AddComponent<MissionBox_pre>();
        box.MissionIcon = Add<UISprite>(prefab, "Icon");
        box.MissionName = Add<UILabel>(prefab, "Name");
        GameObject strip = new GameObject("Strip2");
        // The strip stays inactive while its prefab and root are set, so SelScenceMgr2 starts with
        // both in place.
        strip.SetActive(false);
        strip.AddComponent<UIPanel>();
        SelScenceMgr2 mgr = strip.AddComponent<SelScenceMgr2>();
        mgr.MissionGroupPre = prefab;
        mgr.ChildRoot = Node(strip, "ChildRoot").transform;
        strip.SetActive(true);
        Seconds(0.1f);
        // Seven boxes 256 apart put MissionBox_2 at x 512 with z -1. The panel's x of 896 and its
        // clip range x of -896 are equal and opposite.
        Assert.Equal(7, mgr.ChildRoot.childCount);
        Assert.Equal(new Vector3(512, 0, -1).ToString(), GameObject.Find("MissionBox_2").transform.localPosition.ToString());
        Assert.Equal("RhinoThunder_ICON", GameObject.Find("MissionBox_2").GetComponent<MissionBox_pre>().MissionIcon.spriteName);
        Assert.Equal(896f, strip.transform.localPosition.x);
        Assert.Equal(-896f, strip.GetComponent<UIPanel>().clipRange.x);
    }
}
