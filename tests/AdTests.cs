/*
 * Drives the video-ad flow through the ControlManager that GameTest boots, and checks the
 * MoneyNotEnoughAd codes it sends. The static VideoAds switches choose whether an offer is ready,
 * whether the network answers, any play error and the close result. Other tests boot an
 * Amazon-platform ControlManager and post requests to the game server.
 */
using System;
using System.Collections;
using AdNetwork;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void StartAdWithAnOfferReadyAnnouncesPlaysAndReportsTheCloseResult()
    {
        EventRecorder ads = Listen(EM_GAMEEVENT.MoneyNotEnoughAd);
        Ctrl.StartAd();
        // With the defaults from GameTest (offer ready, answering, CLOSE_FINISHED), one StartAd
        // sends code 1 and then code 3.
        Assert.Equal(new[] { "MoneyNotEnoughAd:1", "MoneyNotEnoughAd:3" }, ads.Got);
    }

    [Fact]
    public void EachCloseResultFirstPromptMissingOfferAndPlayErrorSendTheirCodes()
    {
        EventRecorder ads = Listen(EM_GAMEEVENT.MoneyNotEnoughAd);
        VideoAds.CloseResult = "CLOSE_DAILYFINISHED";
        Ctrl.StartAd();
        VideoAds.CloseResult = "CLOSE_ABORTED";
        Ctrl.StartAd();
        Ctrl.m_PhoneHelper.F_MoneyNotEnoughVideoFisrtRequest(true);
        VideoAds.PlayError = "no fill";
        Ctrl.StartAd();
        VideoAds.OfferReady = false;
        Ctrl.StartAd();
        Ctrl.StartAdFirst(true);
        // Split(':')[1] keeps only the first parameter of each event, so the expected list is
        // every code in the order the calls sent them.
        Assert.Equal(new[] { "1", "8", "1", "40", "6", "1", "4", "2", "7" }, ads.Got.ConvertAll(s => s.Split(':')[1]));
    }

    [Fact]
    public void OnAmazonARequestTheNetworkNeverAnswersTimesOutAfterFifteenSeconds()
    {
        EventRecorder ads = Listen(EM_GAMEEVENT.MoneyNotEnoughAd);
        VideoAds.Answering = false;
        // With Answering off, the first request throws at once. No event is recorded before the
        // 15-second mark, as the 14.9-second check shows.
        Assert.Throws<TimeoutException>(() => Ctrl.StartAdFirst(true));
        Seconds(14.9f);
        Assert.Empty(ads.Got);
        Ctrl.PlatformType = EM_PlatformType.Amazon;
        Seconds(15.1f);
        Assert.Throws<TimeoutException>(() => Ctrl.StartAd());
        Seconds(15.1f);
        // The two timed-out requests leave codes 7 and 2, in that order.
        Assert.Equal(new[] { "MoneyNotEnoughAd:7", "MoneyNotEnoughAd:2" }, ads.Got);
    }

    [Fact]
    public void IfChangeLoadsTheLoginSceneAndAmazonMakesTheGameCircleAfterFifteenSeconds()
    {
        GameObject host = new GameObject("AmazonRoot");
        // The host stays inactive while its fields are set, so its startup code sees them when it
        // is activated after the scene load.
        host.SetActive(false);
        ControlManager amazon = host.AddComponent<ControlManager>();
        amazon.PlatformType = EM_PlatformType.Amazon;
        amazon.IfChange = true;
        amazon.AmazonGameCircleManager = Engine.Prefab("GameCircle");
        // DontDestroyOnLoad keeps the host alive through the LoadLevel below.
        UnityEngine.Object.DontDestroyOnLoad(host);
        Application.LoadLevel("test");
        Seconds(0.1f);
        host.SetActive(true);
        GameObject oldCamera = GameObject.Find("Camera");
        Seconds(0.1f);
        // The camera found before the host's frames is gone and a different one exists, so the
        // host replaced the loaded scene.
        Assert.True(oldCamera == null && GameObject.Find("Camera") != null);
        Assert.Null(GameObject.Find("GameCircle(Clone)"));
        Seconds(15);
        Assert.NotNull(GameObject.Find("GameCircle(Clone)"));
    }

    [Fact]
    public void APostReachesTheGameServerAndItsReplyTheCallbackWhileAFailureIsOnlyLogged()
    {
        string reply = null;
        Ctrl.m_WebHelper.F_PostInfoGetResult("getShopInfo", new Hashtable { { "box", "1" } }, xml => reply = xml, false);
        Ctrl.m_WebHelper.F_PostInfoGetResult("noSuchAction", new Hashtable(), xml => reply = "called", false);
        // Both posts wait in ListQueue until frames run. After 0.2 s the queue is empty. The reply
        // still holds the shop XML, so the failing request never ran its callback and only logged
        // an error with 404.
        Assert.Equal(2, Ctrl.m_WebHelper.ListQueue.Count);
        Seconds(0.2f);
        Assert.Contains("<ShopInfo V_BuyEffect=\"1\" />", reply);
        Assert.Empty(Ctrl.m_WebHelper.ListQueue);
        Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("noSuchAction") && l.Contains("404"));
    }
}
