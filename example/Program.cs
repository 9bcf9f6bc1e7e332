/*
 * Drives the game from the console. Main starts the game server and boots the engine with every
 * scene and prefab the code loads. It then enters the lobby through DBManager and passes each
 * typed line to Execute until input ends. Boot resets the engine, registers plain scenes and the
 * two lobby scenes, loads UserLogin, and steps one frame before and one after BuildRoot. BuildRoot
 * creates the ControlManager object inactive, wires every manager, prefab and loading-screen part
 * onto it, and activates it last. The static prefab fields are set by RegisterPrefabs inside
 * BuildRoot and read by BuildLobby, so BuildRoot must run before a lobby scene is built.
 */
using System;
using System.IO;
using GameServerStub;
using NetManager;
using UnityEngine;

/// <summary>
/// The start: it does the engine's part and no more. It builds the persistent "ControlManager" root,
/// registers the scenes and prefabs the code loads, starts the game-server stand-in, loads the lobby
/// through DBManager.F_ChangeScence and then reads typed lines:
/// frames N | click OBJECT MESSAGE | key KEY | show
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame at 60 frames per second, about 0.0167 s. Every Engine.Step call here advances by
    /// this amount.
    /// </summary>
    public const float Frame = 1f / 60f;
    /// <summary>
    /// These are the level-select strip prefabs, made in RegisterPrefabs and handed to each lobby's
    /// SelScenceMgr by BuildLobby. They are null until BuildRoot has run.
    /// </summary>
    static GameObject s_MissionBox, s_MissionBox2, s_ActivityWindow, s_Jiange;

    public static int Main(string[] args)
    {
        // The server is disposed when the using block ends, which happens only after console input
        // runs out.
        using (GameServer server = GameServer.Start())
        {
            // The scene change goes through the DBManager wired by BuildRoot, so it can only
            // happen after Boot has returned.
            Boot(server.Url).m_DBMgr.F_ChangeScence("Scence", false, false);
            string line;
            // ReadLine returns null at end of input, which ends the loop and returns 0.
            while ((line = Console.ReadLine()) != null)
            {
                Execute(line, Console.Out);
            }
        }
        return 0;
    }

    /// <summary>Starts the game against the server at serverUrl, in the first scene ("UserLogin").</summary>
    public static ControlManager Boot(string serverUrl)
    {
        Engine.Reset();
        // Each of these scenes is built as a single empty "Camera" object.
        foreach (string scene in new[] { "UserLogin", "Quit", "test", "Game1", "Game2" })
        {
            Engine.RegisterScene(scene, () => new GameObject("Camera"));
        }
        // Both lobby scenes share BuildLobby, so each load builds a fresh lobby hierarchy around
        // the same static strip prefabs.
        Engine.RegisterScene("Scence1", BuildLobby);
        Engine.RegisterScene("Scence2", BuildLobby);
        // Application.LoadLevel finishes at the end of the frame, so the step that follows lets
        // UserLogin load before the root is created.
        Application.LoadLevel("UserLogin");
        Engine.Step(Frame);
        ControlManager ctrl = BuildRoot(serverUrl);
        // A second step gives the newly activated root one frame before Boot returns its
        // ControlManager.
        Engine.Step(Frame);
        return ctrl;
    }

    public static void Execute(string line, TextWriter output)
    {
        // RemoveEmptyEntries turns "  click  Btn  OnClick" into three words. An empty or all-space
        // line yields no words and falls to the "" case.
        string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (word.Length == 0 ? string.Empty : word[0])
        {
            case "frames":
                // The count is parsed on every pass of the loop. "frames 3" steps three frames,
                // about 0.05 s. A missing count throws IndexOutOfRangeException, and a non-numeric
                // one throws FormatException.
                for (int i = 0; i < int.Parse(word[1]); i++) Engine.Step(Frame);
                break;
            case "click":
                // GameObject.Find matches only active objects, so a button under a hidden panel
                // reports "no active object".
                GameObject target = GameObject.Find(word[1]);
                if (target == null) output.WriteLine("no active object " + word[1]);
                else target.SendMessage(word[2]);
                break;
            case "key":
                // Enum.Parse here is case-sensitive, so the name must match a KeyCode member
                // exactly, as in "key Escape"; an unknown name throws. One frame is then stepped
                // with the key pressed.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
                Engine.Step(Frame);
                break;
            case "show":
                Show(output);
                break;
            case "":
                break;
            default:
                // Any unknown first word prints this command summary.
                output.WriteLine("commands: frames N | click OBJECT MESSAGE | key KEY | show");
                break;
        }
    }

    /// <summary>Prints every active label's text, sprite name and texture, and the open alerts.</summary>
    static void Show(TextWriter output)
    {
        // Each check below stands alone, so one object can print several lines. Labels with empty
        // text and sprites with an empty name are skipped.
        foreach (GameObject g in Engine.ActiveObjects())
        {
            UILabel label = g.GetComponent<UILabel>();
            UISprite sprite = g.GetComponent<UISprite>();
            UITexture texture = g.GetComponent<UITexture>();
            if (label != null && label.text != string.Empty) output.WriteLine("label   " + PathOf(g) + ": " + label.text);
            if (sprite != null && sprite.spriteName != string.Empty) output.WriteLine("sprite  " + PathOf(g) + ": " + sprite.spriteName);
            if (texture != null && texture.material.mainTexture != null) output.WriteLine("texture " + PathOf(g) + ": " + texture.material.mainTexture.name);
            // GetComponent with an interface type matches any component implementing AlertHandler,
            // such as CommonAlert_pre. Only the object's name is printed.
            if (g.GetComponent<AlertHandler>() != null) output.WriteLine("alert   " + g.name);
        }
    }

    static string PathOf(GameObject g)
    {
        // Recurses up through the parents. For example, Tip1 under LoadingTips, LoadingFather,
        // Loading and the root prints as "ControlManager/Loading/LoadingFather/LoadingTips/Tip1".
        return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject g = new GameObject(name);
        // The object is parented before its active flag is set. An inactive child stays hidden
        // under an active parent. An active child under an inactive parent, such as the root while
        // BuildRoot runs, becomes active in the hierarchy only when that parent does.
        g.transform.SetParent(parent.transform);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        // The component goes on a new child, so its gameObject is that child, not parent.
        return Child(parent, name, active).AddComponent<T>();
    }

    static GameObject Prefab<T>(string name, out T view) where T : Component
    {
        // The view component is added to the prefab and handed back through out, so callers can
        // wire its fields before use.
        GameObject prefab = Engine.Prefab(name);
        view = prefab.AddComponent<T>();
        return prefab;
    }

    /// <summary>The persistent root with every manager, wired as the first scene holds it.</summary>
    static ControlManager BuildRoot(string serverUrl)
    {
        // The object's name matters: BagDB and MissionDB find the root with
        // GameObject.Find("ControlManager"). It is built inactive, so no component on it wakes
        // until every field below is set and the root is activated at the end.
        GameObject root = new GameObject("ControlManager");
        root.SetActive(false);
        ControlManager ctrl = root.AddComponent<ControlManager>();
        ctrl.m_EventMgr = root.AddComponent<EventManager>();
        ctrl.m_PhoneHelper = root.AddComponent<PhoneHelper>();
        // The chained assignment sets all three ad flags to the string "true", not to a bool.
        ctrl.m_PhoneHelper.IsADLobby = ctrl.m_PhoneHelper.IsADLoadingLobby = ctrl.m_PhoneHelper.IsADBackLobby = "true";
        ctrl.m_WebHelper = root.AddComponent<WebHelper>();
        // Requests posted through WebHelper, such as BagDB's getGift and MissionDB's
        // getJackPotInfo, go to this URL.
        ctrl.m_WebHelper.ServerUrl = serverUrl;
        ctrl.m_ResHelper = root.AddComponent<ResHelper>();
        ctrl.m_AtlasMgr = root.AddComponent<AtlasManager>();
        ctrl.m_SoundMgr = root.AddComponent<GameSoundManager>();
        ctrl.m_FbHelper = root.AddComponent<FBHelper>();
        ctrl.m_GoogleServerHelper = root.AddComponent<GoogleServerHelper>();
        ctrl.m_AmazonHelper = root.AddComponent<AmazonHelper>();
        ctrl.AmazonGameCircleManager = Engine.Prefab("AmazonGameCircle");

        AlertManager alerts = ctrl.m_AlertMgr = root.AddComponent<AlertManager>();
        alerts.Alert_PopPanel = Engine.Prefab("AlertPanel");
        // The alert panel gets an "AlertBack" sprite child that carries a TweenAlpha.
        Add<UISprite>(alerts.Alert_PopPanel, "AlertBack").gameObject.AddComponent<TweenAlpha>();
        // The array is sized to the number of EM_AlertStyle members (15) and is left empty here.
        alerts.Alert_OftenUse = new GameObject[Enum.GetNames(typeof(EM_AlertStyle)).Length];
        CommonTips_pre tip;
        // Tips_OftenUse has a single entry at index 0, the plain CommonTips_pre view. Its Info
        // label is added next.
        alerts.Tips_OftenUse = new[] { Prefab("Tip", out tip) };
        tip.Info = Add<UILabel>(tip.gameObject, "Info");
        ChangeScence_pre anim;
        // When shown, ChangeScence_pre plays AnimTween and sends OnChangeAnimPlayEnd to CallObj
        // after 0.5 s. The sprite and the tween it plays are added here.
        alerts.Pre_ChangeScenceAnim = Prefab("ChangeScenceAnim", out anim);
        anim.gameObject.AddComponent<UISprite>();
        anim.AnimTween = anim.gameObject.AddComponent<TweenAlpha>();
        // Alert prefabs at "AllAlert/<style>", the icons and the strip prefabs are registered
        // before DBManager is added.
        RegisterPrefabs();

        DBManager db = ctrl.m_DBMgr = root.AddComponent<DBManager>();
        // Loading starts hidden. Of its parts, LoadingLab and LoadingBG are themselves inactive.
        // LoadingFather, ProgLoad and LoadingValue are active, so they appear as soon as Loading
        // is shown.
        db.LoadingObj = Child(root, "Loading", false);
        db.LoadingObjFather = Child(db.LoadingObj, "LoadingFather");
        UILoadingTips tips = Add<UILoadingTips>(db.LoadingObjFather, "LoadingTips");
        tips.Lable1 = Add<UILabel>(tips.gameObject, "Tip1");
        tips.Lable2 = Add<UILabel>(tips.gameObject, "Tip2");
        tips.Lable3 = Add<UILabel>(tips.gameObject, "Tip3");
        db.UILoadingTips = tips.gameObject;
        UILabel loadingText = Add<UILabel>(db.LoadingObj, "LoadingLab", false);
        loadingText.text = "Loading";
        db.LoadingObjLab = loadingText.gameObject;
        db.prog_Load = Add<UISlider>(db.LoadingObj, "ProgLoad");
        db.prog_LoadBG = Child(db.LoadingObj, "LoadingBG", false);
        db.LoadingValue = Add<UILabel>(db.LoadingObj, "LoadingValue");
        Img_MissionIconNew_pre icon;
        db.MissionIconPre = Prefab("Img_MissionIcon", out icon);
        // The icon sprite sits on the prefab's own object, not on a child.
        icon.MissionIcon = icon.gameObject.AddComponent<UISprite>();

        root.SetActive(true);
        return ctrl;
    }

    /// <summary>The prefabs loaded by path or instantiated by the lobby, and the icons; art is blank.</summary>
    static void RegisterPrefabs()
    {
        // One prefab is made per alert style, named after it and registered at "AllAlert/<style>",
        // for example "AllAlert/GameSysErr". ShopPayEnd gets ShopPayEnd_pre, and every other style
        // gets the plain CommonAlert_pre.
        foreach (EM_AlertStyle style in Enum.GetValues(typeof(EM_AlertStyle)))
        {
            GameObject prefab;
            if (style == EM_AlertStyle.ShopPayEnd)
            {
                ShopPayEnd_pre payEnd;
                prefab = Prefab(style.ToString(), out payEnd);
                payEnd.Info = Add<UILabel>(prefab, "Info");
            }
            else
            {
                CommonAlert_pre alert;
                prefab = Prefab(style.ToString(), out alert);
                alert.Info = Add<UILabel>(prefab, "Info");
            }
            Engine.AddResource("AllAlert/" + style, prefab);
        }
        // Six blank 185×185 textures, named Icon0 to Icon5, registered at "Icon/0" to "Icon/5".
        for (int i = 0; i < 6; i++)
        {
            Engine.AddResource("Icon/" + i, new Texture2D(185, 185) { name = "Icon" + i });
        }
        MissionBox_pre box;
        // Both calls write to box, so afterwards it refers to the second prefab's view. The loop
        // below therefore fetches each view with GetComponent to wire both prefabs.
        s_MissionBox = Prefab("MissionBox", out box);
        s_MissionBox2 = Prefab("MissionBox2", out box);
        foreach (GameObject prefab in new[] { s_MissionBox, s_MissionBox2 })
        {
            box = prefab.GetComponent<MissionBox_pre>();
            box.MissionIcon = Add<UISprite>(prefab, "Icon");
            box.MissionName = Add<UILabel>(prefab, "Name");
            // Eff starts hidden. MissionBox_pre shows or hides it through ResetEff, CreatEff and
            // KillEff.
            box.Eff = Child(prefab, "Eff", false);
        }
        ActivityWindow_pre window;
        s_ActivityWindow = Prefab("ActivityWindow", out window);
        window.ActivityName = Add<UILabel>(s_ActivityWindow, "Name");
        UISprite jiange;
        s_Jiange = Prefab("Jiange", out jiange);
        // The divider prefab is only a sprite named "jiange".
        jiange.spriteName = "jiange";
    }

    /// <summary>The lobby scene: ScenceView, the room switcher and the level-select strip.</summary>
    static void BuildLobby()
    {
        GameObject camera = new GameObject("Camera");
        // The camera stays inactive while the lobby is wired and is activated last, so every lobby
        // component wakes with its references already in place.
        camera.SetActive(false);
        ScenceView view = Add<ScenceView>(camera, "ScenceView");
        GameObject go = view.gameObject;
        view.SenceAdObj = Child(go, "SenceAd", false);
        view.SettingEff = Child(go, "SettingEff");
        view.ScencePanelFather = Child(go, "ScencePanel", false);
        view.CheckMisDownLoadBg = Child(go, "CheckMisDownLoadBg", false);
        view.CheckMisInfoBg = Child(go, "CheckMisInfoBg", false);
        // slotsAtlasArr gets one empty atlas. BackGroundAtlas below lists the four background
        // sprite names.
        view.slotsAtlasArr = new[] { new UIAtlas() };
        view.SettingPanel = Child(go, "SettingPanel", false);
        view.ControlPanel = Child(go, "ControlPanel");
        view.waitAnim = Child(go, "WaitAnim", false);
        view.SnowDown = Child(go, "SnowDown", false);
        view.SnowDownEff = Child(go, "SnowDownEff", false);
        view.BackGroundAtlas = new UIAtlas();
        view.BackGroundAtlas.sprites.AddRange(new[] { "big_bg", "big_bg_snow", "big_bg_newyear", "big_bg_Vip" });
        // BackGround is a child of the camera, not of ScenceView, and the room switcher is given
        // the same sprite.
        view.BackGround = Add<UISprite>(camera, "BackGround");
        view.Center = Child(go, "Center");
        view.ExpLabX2 = Add<UILabel>(go, "ExpLabX2");
        view.DoubleCoinX2 = Add<UILabel>(go, "DoubleCoinX2");
        view.FBkuang = Child(go, "FBkuang", false);
        view.HeadIcon = Add<UITexture>(go, "HeadIcon");
        view.BGSound = new[] { new AudioClip { name = "LobbyBgm" }, new AudioClip { name = "VipBgm" } };

        // The room switcher and the strip hang under ScencePanelFather, which starts hidden, so
        // none of them is active in the hierarchy until that panel is shown.
        GameObject panel = view.ScencePanelFather;
        ScencePanelController_pre rooms = Add<ScencePanelController_pre>(panel, "RoomTabs");
        // The tab sprites are held in order: index 0 is TabFeatur, 1 is TabTour and 2 is
        // TabJackpot.
        rooms.buttonSprite = new[] { Add<UISprite>(rooms.gameObject, "TabFeatur"), Add<UISprite>(rooms.gameObject, "TabTour"), Add<UISprite>(rooms.gameObject, "TabJackpot") };
        rooms.LianziHide = Child(panel, "LianziHide", false);
        rooms.MainButton = Child(panel, "MainButton");
        rooms.BigChuanglian = Child(panel, "BigChuanglian", false);
        rooms.VipBg2 = Child(panel, "VipBg2", false);
        rooms.LightEff = Child(panel, "LightEff");
        rooms.LightEff2 = Child(panel, "LightEff2", false);
        rooms.ChangeEff = Child(panel, "ChangeEff", false);
        rooms.VipRoomButtomIdel = Add<UISprite>(panel, "VipRoomIdel");
        rooms.VipButtom = Child(panel, "VipButtom");
        rooms.LobbyButton = Child(panel, "LobbyButton", false);
        rooms.BackGround = view.BackGround;
        // This scroll bar also becomes SelScenceMgr's MissionBoxSlider below.
        rooms.ScrollBar = Add<UIScrollBar>(panel, "ScrollBar");

        SelScenceMgr strip = Add<SelScenceMgr>(panel, "SelScence");
        strip.gameObject.AddComponent<UIPanel>();
        strip.gameObject.AddComponent<UIDraggablePanel>();
        // Boxes in the strip go under ChildRoot, which both the strip and the room switcher hold.
        GameObject childRoot = Child(strip.gameObject, "ChildRoot");
        rooms.SelScenceMgrScr = strip;
        rooms.ChildRoot = childRoot;
        strip.ChildRoot = childRoot.transform;
        strip.MissionBoxSlider = rooms.ScrollBar;
        // Every lobby build reuses the same prefab objects made by RegisterPrefabs.
        strip.MissionBoxObj = s_MissionBox;
        strip.MissionBoxObj2 = s_MissionBox2;
        strip.ActivityWindowsObj = s_ActivityWindow;
        strip.MissionJiangeObj = s_Jiange;
        // These are two spacer transforms under ChildRoot; the first starts active and the second
        // hidden.
        strip.SpaceForNothing1 = Child(childRoot, "SpaceForNothing1").transform;
        strip.SpaceForNothing2 = Child(childRoot, "SpaceForNothing2", false).transform;
        strip.DragBgm = new AudioClip { name = "DragBgm" };
        strip.Newhand = Add<NewHand_pre>(panel, "NewHand");
        strip.Newhand.Main = Child(strip.Newhand.gameObject, "Main", false);
        camera.SetActive(true);
    }
}
