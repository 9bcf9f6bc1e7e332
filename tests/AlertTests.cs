/*
 * Tests the AlertManager queue. AlertCallback records the methods that an alert invokes by name on
 * its caller object. The tests check that alerts show one at a time, that a repeated style and
 * text merge into one alert, that ShopPayEnd shows at once, that a delayed alert waits, that a
 * missing prefab is refused, and that a scene load clears the queue.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AlertCallback : MonoBehaviour
{
    public readonly List<string> Got = new List<string>();
    /// <summary>
    /// Closed and Merged are reached only through their names, passed as strings to F_ShowAlert.
    /// </summary>
    void Closed(EM_AlertRetVal val) { Got.Add("Closed:" + val); }
    void Merged(EM_AlertRetVal val) { Got.Add("Merged:" + val); }
    /// <summary>
    /// ToTest loads the test scene from inside an alert's return, which lets the tests check that
    /// the queue empties on a scene load.
    /// </summary>
    void ToTest() { Got.Add("ToTest"); Application.LoadLevel("test"); }
}

public class AlertTests : GameTest
{
    [Fact]
    public void AlertsShowOneAtATimeMergeDuplicatesAndReturnTheirResult()
    {
        AlertCallback caller = new GameObject("Caller").AddComponent<AlertCallback>();
        AlertManager alerts = Ctrl.m_AlertMgr;
        Assert.True(alerts.F_ShowAlert(EM_AlertStyle.CardInfo, "a", caller.gameObject, "Closed"));
        Assert.True(alerts.F_ShowAlert(EM_AlertStyle.FundInfo, "b"));
        // This call repeats the second alert's style and text and adds a callback. It still
        // returns true, but only one FundInfo alert shows, and closing it runs the Merged
        // callback.
        Assert.True(alerts.F_ShowAlert(EM_AlertStyle.FundInfo, "b", caller.gameObject, "Merged"));
        Seconds(0.1f);
        Assert.Equal("CardInfo:a", OpenAlert());
        // The alert on show is parented under alertCamera, which is itself a child of Camera.
        Assert.Equal("Camera/alertCamera", GameObject.Find("CardInfo(Clone)").transform.parent.parent.name + "/" + GameObject.Find("CardInfo(Clone)").transform.parent.name);
        Assert.True(alerts.F_IsHasAlert());

        CloseAlert();
        // Closing through OnClickClose returns forgo to the first alert's callback before the next
        // alert opens.
        Assert.Equal(new[] { "Closed:forgo" }, caller.Got);
        Assert.Equal("FundInfo:b", OpenAlert());
        CloseAlert();
        Assert.Equal(new[] { "Closed:forgo", "Merged:forgo" }, caller.Got);
        Assert.Null(OpenAlert());
        Assert.False(alerts.F_IsHasAlert());
    }

    [Fact]
    public void ShopPayEndShowsAtOnceOutsideTheQueue()
    {
        Ctrl.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Top100, string.Empty);
        Seconds(0.1f);
        // ShopPayEnd returns false yet shows at once, while Top100 stays the queued alert on show.
        Assert.False(Ctrl.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd, "paid"));
        Assert.Equal("paid", GameObject.Find("ShopPayEnd(Clone)").GetComponentInChildren<UILabel>().text);
        Assert.Equal("Top100:", OpenAlert());
    }

    [Fact]
    public void AWaitedAlertShowsAfterItsDelayAndATipShowsItsText()
    {
        Ctrl.m_AlertMgr.F_WaitForShowAlert(EM_AlertStyle.ContactUs, 1f, "later");
        Ctrl.m_AlertMgr.F_ShowPopTipsWindow(default(EM_TipsStyle), "a tip", 10, 20);
        Seconds(0.9f);
        // At 0.9 s the alert with a one-second delay has not shown yet. It appears by 1.1 s.
        Assert.Null(OpenAlert());
        Assert.Equal("a tip", GameObject.Find("Tip(Clone)").GetComponentInChildren<UILabel>().text);
        // The tip sits at the given x and y, with z at -205.
        Assert.Equal(new Vector3(10, 20, -205).ToString(), GameObject.Find("Tip(Clone)").transform.localPosition.ToString());
        Seconds(0.2f);
        Assert.Equal("ContactUs:later", OpenAlert());
    }

    [Fact]
    public void AMissingPrefabIsRefusedAndASceneLoadClearsTheQueue()
    {
        // Registering the resource path as null makes the prefab lookup fail, so F_ShowAlert
        // returns false and logs an error naming Top100.
        Engine.AddResource("AllAlert/Top100", null);
        Assert.False(Ctrl.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Top100, string.Empty));
        Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("Top100"));

        AlertCallback caller = new GameObject("Caller").AddComponent<AlertCallback>();
        // The caller must outlive the scene loads so that it can record both ToTest calls.
        UnityEngine.Object.DontDestroyOnLoad(caller.gameObject);
        // A prefab without an AlertHandler is accepted but never appears, and the CardInfo queued
        // after it shows instead.
        Assert.True(Ctrl.m_AlertMgr.F_ShowAlert(Engine.Prefab("NoHandler"), string.Empty));
        Ctrl.m_AlertMgr.F_ShowAlert(EM_AlertStyle.CardInfo, "1", caller.gameObject);
        Ctrl.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FundInfo, "1");
        Seconds(0.1f);
        Assert.Null(GameObject.Find("NoHandler(Clone)"));
        Assert.Equal("CardInfo:1", OpenAlert());
        // Returning with the method name ToTest makes the caller load the test scene. Afterwards
        // the FundInfo that was still queued is gone and nothing is on show.
        Ctrl.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, "ToTest");
        Seconds(0.2f);
        Assert.Null(OpenAlert());
        Assert.False(Ctrl.m_AlertMgr.F_IsHasAlert());
        Ctrl.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuitConfirm, string.Empty, caller.gameObject);
        Seconds(0.1f);
        Assert.Equal("QuitConfirm:", OpenAlert());
        Ctrl.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, "ToTest");
        // One ToTest call per alert that returned with that name.
        Assert.Equal(new[] { "ToTest", "ToTest" }, caller.Got);
    }
}
