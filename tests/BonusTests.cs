/*
 * Builds SurfCashTurntable and TimeBarBonus_pre alerts from blank prefabs and checks their timed
 * behaviour. SurfCashPrefab creates the named child nodes and components that the wheel's fields
 * point to. ShowSurfCash writes a six-field SurfCashTurntableAll row into the RhinoThunder mission
 * and loads that mission into the slots database at a play cost of 100. It then shows the prefab
 * as an alert. Each test advances frames and reads labels, rotations and active flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests : GameTest
{
    GameObject SurfCashPrefab()
    {
        GameObject prefab = Engine.Prefab("SurfCash");
        SurfCashTurntable wheel = prefab.AddComponent<SurfCashTurntable>();
        wheel.CoinsBonus = Add<UILabel>(prefab, "Coins");
        wheel.JackpotBonus = Add<UILabel>(prefab, "Jackpot");
        wheel.AllBonus = Add<UILabel>(prefab, "All");
        wheel.AllBonusObj = Node(prefab, "AllObj");
        wheel.JackpotBonusObj = Node(prefab, "JackpotObj");
        wheel.JackpotEffLabel = Add<UILabel>(prefab, "JackpotObj/Eff");
        wheel.AllTurntable = Node(prefab, "AllTurntable");
        wheel.Tf = Add<TweenPosition>(prefab, "Tf");
        wheel.TurntableFather = Node(prefab, "AllTurntable/FatherPanel/main/Turntable/TurntableFather");
        // The wheel's rotating object and its father are the same node, so both rotation checks
        // read one transform.
        wheel.TurntableObj = wheel.TurntableFather;
        wheel.TurntableBg = Add<UISprite>(prefab, "Bg");
        wheel.SurfCashEffArr = new[] { Node(prefab, "Eff0"), Node(prefab, "Eff1") };
        wheel.Finger = new[] { Node(prefab, "F1"), Node(prefab, "F2"), Node(prefab, "F3") };
        // All bonus, effect and finger objects start inactive, so the assertions show which ones
        // the wheel turns on.
        foreach (GameObject g in new[] { wheel.AllBonusObj, wheel.JackpotBonusObj, wheel.AllTurntable }.Concat(wheel.SurfCashEffArr).Concat(wheel.Finger)) g.SetActive(false);
        // Twenty slots, MultMain/0 to MultMain/19, each with a multiplier label and two sprites.
        // The wheel fills them from the mission row.
        for (int i = 0; i < 20; i++)
        {
            GameObject slot = Node(wheel.TurntableFather, "MultMain/" + i);
            Add<UILabel>(slot, "LabelFather/mult");
            Add<UISprite>(slot, "SpriteFather/Sprite");
            Add<UISprite>(slot, "SpriteFather/conglang");
        }
        return prefab;
    }

    SurfCashTurntable ShowSurfCash(string pointers, string winners, string total)
    {
        MissionDB.MissionInfo mission = Ctrl.m_DBMgr.m_MissionDB.F_GetChapterInfoByName("RhinoThunder");
        // Row fields, in order: an empty entry, the pointer list, "1", a ten-entry list, the
        // winners list and the total. Only pointers, winners and total vary between tests.
        mission.SurfCashTurntableAll = new[] { "", pointers, "1", "10,-1,5,2,8,3,4,6,7,9", winners, total };
        Ctrl.m_DBMgr.m_slotsDB.F_InitSlots(mission);
        Ctrl.m_DBMgr.m_slotsDB.V_PlayCost = 100;
        Ctrl.m_AlertMgr.F_ShowAlert(SurfCashPrefab(), string.Empty);
        // Two frames at 60 per second let the alert be instantiated and started before Find looks
        // for the wheel.
        Seconds(2f / 60);
        return Find<SurfCashTurntable>();
    }

    [Fact]
    public void SurfCashSpinsToTheStopSlotSplitsCoinsAndJackpotAndPaysTheTotalOnClose()
    {
        EventRecorder pay = Listen(EM_GAMEEVENT.OnlyAddCoinAdmin);
        SurfCashTurntable wheel = ShowSurfCash("a,b,c", "3,1,0", "5000");
        // With three pointers and winners "3,1,0", the third finger and the second effect are on
        // at once.
        Assert.True(wheel.Finger[2].activeSelf && wheel.SurfCashEffArr[1].activeSelf);
        // The expected starting angle is 18 degrees here and 9 with winners "4,0" in the next
        // test.
        Assert.Equal(18f, wheel.TurntableFather.transform.localEulerAngles.z);
        // Slot 3's label reads "2" and slot 11's sprite is jackpot1, both taken from the row.
        Assert.Equal("2|jackpot1", wheel.transform.FindChild("AllTurntable/FatherPanel/main/Turntable/TurntableFather/MultMain/3/LabelFather/mult").GetComponent<UILabel>().text
            + "|" + wheel.transform.FindChild("AllTurntable/FatherPanel/main/Turntable/TurntableFather/MultMain/11/SpriteFather/Sprite").GetComponent<UISprite>().spriteName);
        Seconds(3.05f);
        // At 3.05 s the labels use thousands separators. The total of 5,000 splits into a 3,800
        // jackpot and 1,200 coins, which add back up to the total.
        Assert.Equal("5,000|3,800|1,200", wheel.AllBonus.text + "|" + wheel.JackpotBonus.text + "|" + wheel.CoinsBonus.text);
        Seconds(15);
        // About 18 s in, the wheel has stopped between -2106.5 and -2105 degrees.
        Assert.InRange(wheel.TurntableObj.transform.localEulerAngles.z, -2106.5f, -2105f);
        Seconds(4);
        // Four seconds later the jackpot panel shows 3,800 alone. Two seconds after that it gives
        // way to the total panel.
        Assert.True(wheel.JackpotBonusObj.activeSelf && !wheel.AllBonusObj.activeSelf);
        Assert.Equal("3,800", wheel.JackpotEffLabel.text);
        Seconds(2);
        Assert.True(wheel.AllBonusObj.activeSelf && !wheel.JackpotBonusObj.activeSelf);

        wheel.gameObject.SendMessage("OnClickClose");
        // Closing pays the total once through OnlyAddCoinAdmin with "true" as the second
        // parameter, clears the mission's row and removes the alert.
        Assert.Equal(new[] { "OnlyAddCoinAdmin:5000:true" }, pay.Got);
        Assert.Null(Ctrl.m_DBMgr.m_slotsDB.V_NowMission.SurfCashTurntableAll);
        Assert.False(Ctrl.m_AlertMgr.F_IsHasAlert());
    }

    [Fact]
    public void WithoutTheJackpotSlotTheTotalShowsTwoSecondsAfterTheWheelStops()
    {
        SurfCashTurntable wheel = ShowSurfCash("a,b", "4,0", "1800");
        // Without a jackpot winner, the total is still hidden 19.1 s after display and shows two
        // seconds later. The jackpot panel never appears, and its label reads 0.
        Assert.Equal(9f, wheel.TurntableFather.transform.localEulerAngles.z);
        Seconds(19.1f);
        Assert.False(wheel.AllBonusObj.activeSelf);
        Seconds(2);
        Assert.True(wheel.AllBonusObj.activeSelf);
        Assert.False(wheel.JackpotBonusObj.activeSelf);
        Assert.Equal("0", wheel.JackpotBonus.text);
    }

    [Theory]
    [InlineData(3000, 2000, 5000, "TimeBarI")]
    [InlineData(5000, 2000, 5000, "TimeBarI2")]
    public void TheTimeBarBonusShowsItsAmountsPaysOnCloseAndClosesThreeSecondsLater(long c, long t, long all, string shownOn)
    {
        EventRecorder events = Listen(EM_GAMEEVENT.OnlyAddCoinAdmin, EM_GAMEEVENT.TimeBar);
        SlotsMachineDB slots = Ctrl.m_DBMgr.m_slotsDB;
        slots.F_InitSlots(Ctrl.m_DBMgr.m_MissionDB.F_GetChapterInfoByName("RhinoThunder"));
        slots.V_TimeBarBonusC = c;
        slots.V_TimeBarBonusT = t;
        slots.V_TimeBarBonusAll = all;
        GameObject prefab = Engine.Prefab("TimeBar");
        TimeBarBonus_pre bar = prefab.AddComponent<TimeBarBonus_pre>();
        bar.MainBG = Add<UISprite>(prefab, "main/Bg");
        bar.main = Node(prefab, "main");
        bar.TimeBarC = Add<UILabel>(prefab, "main/C");
        bar.TimeBarI = Add<UILabel>(prefab, "main/TimeBarI");
        bar.TimeBarI2 = Add<UILabel>(prefab, "main/TimeBarI2");
        bar.TimeBarT = Add<UILabel>(prefab, "main/T");
        // Both amount labels start disabled, so the assertion shows which one the bar enables. A
        // disabled label contributes an empty field.
        bar.TimeBarI.enabled = bar.TimeBarI2.enabled = false;
        Ctrl.m_AlertMgr.F_ShowAlert(prefab, string.Empty);
        Seconds(2f / 60);
        bar = Find<TimeBarBonus_pre>();
        UILabel amount = shownOn == "TimeBarI" ? bar.TimeBarI : bar.TimeBarI2;
        // Expected fields: the coin amount, the shown amount and the total, each with a dollar
        // sign and n0 grouping, then the TimeBarBonus background sprite.
        Assert.Equal("$" + c.ToString("n0") + "|$2,000|$5,000|TimeBarBonus", bar.TimeBarC.text + "|" + (amount.enabled ? amount.text : "") + "|" + bar.TimeBarT.text + "|" + bar.MainBG.spriteName);

        bar.gameObject.SendMessage("OnClickClose");
        Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert);
        Assert.False(bar.main.activeSelf);
        // The Escape event after the click adds nothing. The list holds exactly one payment of the
        // total, between TimeBar 0 and TimeBar 2.
        Assert.Equal(new[] { "TimeBar:0", "OnlyAddCoinAdmin:5000:true", "TimeBar:2" }, events.Got);
        // The main node hides at once, but the alert stays registered until about 3 s after the
        // close. The stored total is then zero.
        Seconds(2.9f);
        Assert.True(Ctrl.m_AlertMgr.F_IsHasAlert());
        Seconds(0.2f);
        Assert.False(Ctrl.m_AlertMgr.F_IsHasAlert());
        Assert.Equal(0, slots.V_TimeBarBonusAll);
    }
}
