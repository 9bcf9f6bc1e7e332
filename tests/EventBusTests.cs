/*
 * Checks the EventManager registry. Registering or unregistering the same handler twice returns
 * false, both parameters reach every handler of an event, and a scene load drops the handlers.
 */
using UnityEngine;
using Xunit;

public class EventBusTests : GameTest
{
    [Fact]
    public void RegisteredHandlersGetBothParametersUntilUnregisteredOrASceneLoads()
    {
        EventManager bus = Ctrl.m_EventMgr;
        var first = new EventRecorder();
        var second = new EventRecorder();
        Assert.True(bus.RegisterEvent(EM_GAMEEVENT.TimeBar, first));
        Assert.False(bus.RegisterEvent(EM_GAMEEVENT.TimeBar, first));
        Assert.True(bus.RegisterEvent(EM_GAMEEVENT.TimeBar, second));
        Assert.True(bus.RegisterEvent(EM_GAMEEVENT.StartSpin, second));

        bus.SendEvent(EM_GAMEEVENT.TimeBar, "2", "x");
        Assert.Equal(new[] { "TimeBar:2:x" }, first.Got);
        Assert.Equal(new[] { "TimeBar:2:x" }, second.Got);

        Assert.True(bus.UnregisterEvent(EM_GAMEEVENT.TimeBar, first));
        Assert.False(bus.UnregisterEvent(EM_GAMEEVENT.TimeBar, first));
        // UnregisterObjForAllEvent removes second from both TimeBar and StartSpin, so the later
        // sends reach neither recorder.
        Assert.True(bus.UnregisterObjForAllEvent(second));
        bus.SendEvent(EM_GAMEEVENT.TimeBar, "3");
        bus.SendEvent(EM_GAMEEVENT.StartSpin);
        Assert.Single(first.Got);
        Assert.Single(second.Got);

        bus.RegisterEvent(EM_GAMEEVENT.TimeBar, first);
        Application.LoadLevel("test");
        Seconds(0.1f);
        bus.SendEvent(EM_GAMEEVENT.TimeBar, "4");
        // first was re-registered before the load, yet gets nothing after it.
        Assert.Single(first.Got);
    }
}
