/*
 * Shared fixture for every test. The constructor resets the static ad switches, seeds Random with
 * 1, captures log lines and points GAME_DATA_PATH at a unique temp folder. It then boots the game
 * against one GameServer started for the whole run. Dispose unhooks logging, resets the engine and
 * deletes the folder. The helpers advance time in 60 Hz frames, find active components, read and
 * close alerts, and build child nodes by slash path. EventRecorder turns each event into an
 * "Id:p1[:p2]" string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdNetwork;
using GameServerStub;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start does, on a fresh engine and data folder.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Static, so every test shares one server while all per-test state is reset in the
    /// constructor.
    /// </summary>
    protected static readonly GameServer Server = GameServer.Start();
    /// <summary>
    /// A new GUID folder per test instance keeps files from one test out of the next.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "slotgame-test-" + Guid.NewGuid().ToString("N"));
    protected readonly ControlManager Ctrl;
    protected readonly List<string> Logs = new List<string>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        VideoAds.OfferReady = true;
        VideoAds.Answering = true;
        VideoAds.PlayError = null;
        VideoAds.CloseResult = "CLOSE_FINISHED";
        UnityEngine.Random.InitState(1);
        Application.logMessageReceived += OnLog;
        // Logging is hooked before Boot, so startup messages are captured too.
        Ctrl = Program.Boot(Server.Url);
    }

    void OnLog(string condition, string stack, LogType type) { Logs.Add(type + ": " + condition); }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
        Directory.Delete(DataPath, true);
    }

    protected static void Seconds(float seconds)
    {
        // The frame count is the ceiling of seconds times 60, less 0.001 to absorb float error.
        // For example, 0.1 s gives 6 frames, and 2f/60 gives 2 rather than 3.
        for (int i = 0; i < Math.Ceiling(seconds * 60 - 0.001); i++) Engine.Step(Program.Frame);
    }

    /// <summary>Loads the lobby as the game does, and waits for its sync with the server.</summary>
    protected ScenceView EnterLobby()
    {
        Ctrl.m_DBMgr.F_ChangeScence("Scence", false, false);
        Seconds(3);
        return Find<ScenceView>();
    }

    protected static T Find<T>() where T : class
    {
        // The first active object with a T component, in ActiveObjects order, or null when there
        // is none.
        return Engine.ActiveObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>The root's AudioSource that is playing the named clip, or null.</summary>
    protected static AudioSource Playing(string clip)
    {
        return GameObject.Find("ControlManager").GetComponents<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip.name == clip);
    }

    protected EventRecorder Listen(params EM_GAMEEVENT[] events)
    {
        var recorder = new EventRecorder();
        foreach (EM_GAMEEVENT e in events) Ctrl.m_EventMgr.RegisterEvent(e, recorder);
        return recorder;
    }

    /// <summary>The alert on show: its view's name and the text of its label.</summary>
    protected static string OpenAlert()
    {
        GameObject view = Engine.ActiveObjects().FirstOrDefault(g => g.GetComponent<AlertHandler>() != null);
        // Null when no alert is shown. Otherwise the view name without "(Clone)", a colon, and the
        // label text, which is empty when there is no label.
        return view == null ? null : view.name.Replace("(Clone)", "") + ":" + view.GetComponentInChildren<UILabel>()?.text;
    }

    /// <summary>Closes the alert on show as a click on it does.</summary>
    protected static void CloseAlert()
    {
        // Throws when no alert is on show. The 0.1 s wait lets the next queued alert appear.
        Engine.ActiveObjects().First(g => g.GetComponent<AlertHandler>() != null).SendMessage("OnClickClose");
        Seconds(0.1f);
    }

    protected static GameObject Node(GameObject root, string path)
    {
        // Each path segment reuses an existing child or creates one, so repeated paths share
        // nodes, and the last node is returned.
        foreach (string name in path.Split('/'))
        {
            Transform next = root.transform.FindChild(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.SetParent(root.transform);
            }
            root = next.gameObject;
        }
        return root;
    }

    protected static T Add<T>(GameObject root, string path) where T : Component
    {
        return Node(root, path).AddComponent<T>();
    }
}

public class EventRecorder : EventHandler
{
    public readonly List<string> Got = new List<string>();
    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        // Parameter2 is appended only when non-null, so an empty first parameter still leaves
        // "Id:".
        Got.Add(EventId + ":" + Parameter1 + (Parameter2 == null ? "" : ":" + Parameter2));
    }
}
