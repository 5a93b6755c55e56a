// The objects of the game's three scenes, as the Unity editor would hold them: names, tags, children
// and the scripts' fields wired. Art and sound are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders for the three scenes; Register hands each one to Engine under its scene name, and each
/// builder creates that scene's objects from nothing, wiring the scripts' fields as they would be
/// set in the editor.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Set by Host.Start before Register; MainMenu reads it to give ADManager the CN or EN locale.
    /// </summary>
    public static bool cn;

    public static void Register()
    {
        // Keys must match the scene names the game loads; Host.Start loads "mainmenu".
        Engine.scenes["mainmenu"] = MainMenu;
        Engine.scenes["Demo"] = Demo;
        Engine.scenes["gameplay"] = Gameplay;
    }

    /// <summary>
    /// Every scene object comes through here: the world position is set before the parent, then the
    /// tag, and the active state last, so inactive objects are still fully built.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        if (parent != null) g.transform.parent = parent.transform;
        if (tag != null) g.tag = tag;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Each button gets an Animation and a listener that passes the button itself, so a shared
    /// handler such as mainMenuButtonClick receives the Button that was clicked.
    /// </summary>
    static Button Btn(string name, GameObject parent, Action<Button> click, bool active = true)
    {
        var g = Obj(name, parent, active);
        g.AddComponent<Animation>();
        var b = g.AddComponent<Button>();
        b.onClick.AddListener(() => click(b));
        return b;
    }

    static GameObject Sound(string name, GameObject parent = null)
    {
        var g = Obj(name, parent);
        g.AddComponent<AudioSource>();
        return g;
    }

    static Image Img(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Image>();
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A cube collider whose edge length is size; trigger selects a trigger collider rather than a
    /// solid one.
    /// </summary>
    static Collider Box(GameObject g, float size, bool trigger)
    {
        var c = g.AddComponent<Collider>();
        c.size = new Vector3(size, size, size);
        c.isTrigger = trigger;
        return c;
    }

    static void MainMenu()
    {
        var ad = Obj("ADManager");
        var adm = ad.AddComponent<ADManager>();
        adm.Locale_area = cn ? ADManager.gnhw.CN : ADManager.gnhw.EN;
        var adCanvas = Obj("Canvas", ad);
        Img("Image", adCanvas);
        var adTest = Obj("ADTest", adCanvas);
        Obj("InsertTest", adTest);
        // The banner placeholder gets a 1920 by 150 rect.
        Obj("bannerTest", adTest).AddComponent<RectTransform>().rect = new Rect(0, 0, 1920, 150);
        Obj("videoTest", adTest);
        Obj("gameCenterDialog", adTest);
        Obj("ads");
        Obj("Main Camera", tag: "MainCamera", z: -10).AddComponent<Camera>();

        var ui = Obj("mainmenuUI").AddComponent<mainmenuUI>();
        // One delegate serves every main menu button; mainmenuUI receives the clicked Button.
        Action<Button> click = b => ui.mainMenuButtonClick(b);
        var canvas = Obj("Canvas");
        ui.mainMenuPanel = Obj("mainMenuPanel", canvas);
        ui.animatButtons = new GameObject[5];
        // This order fixes the animatButtons indexes: play 0, settings 1, exit 2, more 3, rateus
        // 4. All five start inactive.
        string[] menu = { "play", "settings", "exit", "more", "rateus" };
        for (int i = 0; i < menu.Length; i++)
            ui.animatButtons[i] = Btn(menu[i], ui.mainMenuPanel, click, false).gameObject;
        // more gets a second listener, so a click runs mainMenuButtonClick first and then
        // ADManager._instance.more(), in the order they were added.
        ui.animatButtons[3].GetComponent<Button>().onClick.AddListener(() => ADManager._instance.more());
        // privacy bypasses the shared handler and calls ADManager._instance.yizc() alone.
        Btn("privacy", ui.mainMenuPanel, b => ADManager._instance.yizc());
        Obj("adIcon", ui.mainMenuPanel).AddComponent<ADGGType>();
        // Two titles, one marked chinese_show and one english_show through Chinese_show.
        Label("title_cn", ui.mainMenuPanel, "救援").gameObject.AddComponent<Chinese_show>().chinaShow = Chinese_show.showType.chinese_show;
        Label("title_en", ui.mainMenuPanel, "Rescue").gameObject.AddComponent<Chinese_show>().chinaShow = Chinese_show.showType.english_show;

        // Settings, level selection, swipe, exit and loading panels all start inactive;
        // mainMenuPanel is the only active panel at load.
        ui.settingsPanel = Obj("settingsPanel", canvas, false);
        ui.soundButtons = new[] { Btn("soundon", ui.settingsPanel, click).gameObject, Btn("soundoff", ui.settingsPanel, click).gameObject };
        ui.musicButtons = new[] { Btn("musicon", ui.settingsPanel, click).gameObject, Btn("musicoff", ui.settingsPanel, click).gameObject };
        Btn("closesettings", ui.settingsPanel, click);

        ui.levelSelectionPanel = Obj("levelSelectionPanel", canvas, false);
        ui.levelsgameObjects = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Ten levels on a grid of five columns 300 apart: level 7 (i = 6) lands at x = 360 +
            // 300 = 660, y = 700 − 300 = 400.
            var level = Obj((i + 1).ToString(), ui.levelSelectionPanel, x: 360 + 300 * (i % 5), y: 700 - 300 * (i / 5));
            // Each level tile gets a solid 200-unit box, not a trigger.
            var box = Box(level, 200, false);
            level.AddComponent<Animation>();
            // The number label starts inactive, while the lock child starts active.
            Label("Text", level, (i + 1).ToString(), false);
            Obj("lock", level);
            ui.levelsgameObjects[i] = level;
        }
        ui.selectedLevel = Label("selectedLevel", ui.levelSelectionPanel);
        Btn("levelback", ui.levelSelectionPanel, click);
        Btn("levelplay", ui.levelSelectionPanel, click);
        ui.touchSwipePanel = Obj("touchSwipePanel", canvas, false);
        ui.exitPanel = Obj("exitPanel", canvas, false);
        Btn("exityes", ui.exitPanel, click);
        Btn("exitno", ui.exitPanel, click);
        ui.loadingPanel = Obj("loadingPanel", canvas, false);
        ui.loadimg = Img("loadimg", ui.loadingPanel);
        ui.GameObjectbackgroundAudioGameobject = Sound("backgroundMusic");
        ui.GameObjectbackgroundAudioGameobject.AddComponent<soundmusicManager>();
        ui.buttonClickSound = Sound("clickSound");
    }

    /// <summary>
    /// One briefing line per level, in level order, handed to brefingText as MissionStatements.
    /// </summary>
    static readonly string[] statements =
    {
        "关卡 1：城市被淹，把两个医疗包裹送到救援点。",
        "关卡 2：把两名伤员送到救援点。",
        "关卡 3：恐怖分子在城里放了两颗炸弹，拆除它们。",
        "关卡 4：拆除两颗炸弹，再把伤员送到救援点。",
        "关卡 5：有人落水了，把他们从水里救出来。",
        "关卡 6：把三名伤员送到救援点。",
        "关卡 7：拆除三颗炸弹。",
        "关卡 8：拆除两颗炸弹，再把两名伤员送到救援点。",
        "关卡 9：先拆除炸弹，才能救出被困的人。",
        "关卡 10：拆除炸弹，把两名伤员送到救援点。",
    };

    static void Demo()
    {
        Obj("Main Camera", tag: "MainCamera", z: -10).AddComponent<Camera>();
        var demo = Obj("DemoScript").AddComponent<DemoScript>();
        demo.levels = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // All ten demo levels start inactive, named "demo 1" to "demo 10", and DemoScript
            // holds them by index.
            var level = Obj("demo " + (i + 1), active: false);
            var path = Obj("path", level, tag: "playerPathDemo");
            for (int p = 0; p < 4; p++)
                Obj("point" + (p + 1), path, x: p == 1 || p == 2 ? 8 : 0, z: p < 2 ? 0 : 8);
            var character = Obj("character", level).AddComponent<PlayerPath>();
            character.waitOnPoints = true;
            demo.levels[i] = level;
        }
        demo.loadingPanel = Obj("loadingPanel", active: false);
        demo.loadimg = Img("loadbar", demo.loadingPanel);
        demo.buttonClickSound = Sound("clickSound");

        var briefing = Obj("briefing").AddComponent<brefingText>();
        demo.brefingTextGameObject = briefing.gameObject;
        briefing.MissionStatements = statements;
        briefing.brefingTextGameObject = Label("missionText", null);
        briefing.typingsound = Sound("typingSound");
        // skip and play both call demo.skip(); play starts inactive and is handed to the briefing
        // as showBtn.
        Btn("skip", null, b => demo.skip());
        briefing.showBtn = Btn("play", null, b => demo.skip(), false).gameObject;
        Obj("routerSpinner").AddComponent<mainrouterrotation>().mainRouter = Obj("router");
    }

    // Each level: deliveries, bombs, water mission, time.
    static readonly (int deliveries, int bombs, bool water, float time)[] levels =
    {
        (2, 0, false, 60), (2, 0, false, 70), (0, 2, false, 70), (1, 2, false, 80), (2, 0, true, 80),
        (3, 0, false, 90), (0, 3, false, 90), (2, 2, false, 100), (1, 2, false, 100), (2, 1, false, 120),
    };

    /// <summary>
    /// Builds the gameplay scene: the GameController's panels and sounds, the player with its
    /// behaviours and camera, and one prefab per level from the levels table.
    /// </summary>
    static void Gameplay()
    {
        var gc = Obj("GameController", tag: "GameController");
        gc.AddComponent<AudioSource>();
        var game = gc.AddComponent<gameplayController>();
        Action<Button> click = b => game.gamePlayButtonClicks(b);
        var canvas = Obj("Canvas");
        game.timerImage = Img("timer", canvas);
        var progress = Img("progressbar", canvas);
        // Tagged Progressbar and starting at fill 0.
        progress.tag = "Progressbar";
        progress.fillAmount = 0;
        var black = Obj("blackPanel", canvas, false);
        black.AddComponent<Animation>();
        black.AddComponent<Image>();
        var bombTimer = Obj("bombTimer", canvas, false);
        var bombTimerImage = Img("bombTimerImage", bombTimer);
        var message = Label("message", canvas, active: false);
        Btn("pause", canvas, click);

        // Win and lose panels start inactive and carry InertEnable; their buttons share the
        // gameplayController handler.
        game.winPanelGameobject = Obj("winPanel", canvas, false);
        game.winPanelGameobject.AddComponent<InertEnable>();
        Label("wintext", game.winPanelGameobject, "任务完成");
        foreach (var name in new[] { "home", "replay", "next" }) Btn(name, game.winPanelGameobject, click);
        game.losePanelGameobject = Obj("losePanel", canvas, false);
        game.losePanelGameobject.AddComponent<InertEnable>();
        Label("losetext", game.losePanelGameobject, "任务失败");
        foreach (var name in new[] { "home", "replay", "revive" }) Btn(name, game.losePanelGameobject, click);
        // transform.Find searches only the lose panel's children, so this targets the lose panel's
        // revive button.
        game.losePanelGameobject.transform.Find("revive").gameObject.AddComponent<ADGGType>();
        game.pausePanelGameobject = Obj("pausePanel", canvas, false);
        var pauseImage = Obj("Image", game.pausePanelGameobject);
        Label("paused", pauseImage, "暂停");
        Btn("home", pauseImage, click);
        // Inside the pause panel, home starts active and resume inactive.
        Btn("resume", pauseImage, click, false);
        game.novideoPanelGameobject = Obj("novideoPanel", canvas, false);
        Label("novideotext", game.novideoPanelGameobject, "暂时无广告");
        Btn("closenovideo", game.novideoPanelGameobject, click);
        game.tutorialImages = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three tutorial images, each inactive and with an Animation.
            game.tutorialImages[i] = Img("tutorial" + (i + 1), canvas, false).gameObject;
            game.tutorialImages[i].AddComponent<Animation>();
        }
        game.loadingPanel = Obj("loadingPanel", canvas, false);
        game.loadimg = Img("loadbar", game.loadingPanel);
        Obj("overlay", canvas).AddComponent<loadingEnable>();

        game.footstepsAudioGameobject = Sound("footsteps");
        game.buzzerSound = Sound("buzzer");
        game.buttonClickSound = Sound("click");
        // The three gameplay sounds get SManager; the music object gets soundmusicManager instead.
        foreach (var s in new[] { game.footstepsAudioGameobject, game.buzzerSound, game.buttonClickSound }) s.AddComponent<SManager>();
        Sound("music").AddComponent<soundmusicManager>();

        var camera = Obj("Main Camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        // Tagged Player, which Host's goto command looks up, and placed at y = 1.
        var player = Obj("Player", tag: "Player", y: 1);
        var cam = camera.AddComponent<ThirdPersonOrbitCam>();
        cam.player = player.transform;
        player.AddComponent<Animator>();
        // The Rigidbody is the component whose velocity Host's goto clears.
        player.AddComponent<Rigidbody>();
        // The player's collider is 1 by 2 by 1.
        player.AddComponent<Collider>().size = new Vector3(1, 2, 1);
        // BasicBehaviour takes its movement directions relative to this camera.
        player.AddComponent<BasicBehaviour>().playerCamera = camera.transform;
        var move = player.AddComponent<MoveBehaviour>();
        move.blackPanel = black;
        move.bombTimerGameobject = bombTimer;
        move.bomberTimerImage = bombTimerImage;
        move.bombDiffusedText = message;
        // A child of the player, given to MoveBehaviour as deadBodyDestinationPoint, at y = 2 and
        // z = 0.5.
        move.deadBodyDestinationPoint = Obj("carryPoint", player, y: 2, z: 0.5f);
        player.AddComponent<FlyBehaviour>();
        player.AddComponent<AimBehaviour>().crosshair = new Texture2D(64, 64);

        var tutorial = Obj("ControlsTutorial").AddComponent<ControlsTutorial>();
        // Two 3-unit trigger boxes with HintManagement messages: one for moving and running, one
        // for flying.
        Box(Obj("hintMove", tutorial.gameObject, x: 5, y: 1, z: -5), 3, true).gameObject.AddComponent<HintManagement>().message = "用摇杆移动，按住 Run 奔跑";
        Box(Obj("hintFly", tutorial.gameObject, x: -5, y: 1, z: -5), 3, true).gameObject.AddComponent<HintManagement>().message = "按 Fly 飞行，再按一次落地";

        // The arrow floats at x = 60 with gravity off, between pivots at y = 5 and y = 1; Up and
        // Down are 1-unit triggers at y = 4.5 and 1.5, just inside those pivots.
        var arrow = Obj("Arrow", x: 60, y: 3);
        var arrowScript = arrow.AddComponent<Arrow>();
        arrow.AddComponent<Rigidbody>().useGravity = false;
        Box(arrow, 0.5f, false);
        arrowScript.upArrow = Obj("upPivot", x: 60, y: 5).transform;
        arrowScript.downArrow = Obj("downPivot", x: 60, y: 1).transform;
        Box(Obj("Up", x: 60, y: 4.5f), 1, true);
        Box(Obj("Down", x: 60, y: 1.5f), 1, true);

        var gizmos = Obj("pathGizmos").AddComponent<pathGizmos>();
        gizmos.points = new GameObject[4];
        // i % 3 == 0 puts points 1 and 4 at x = 0, and i < 2 puts points 1 and 2 at z = 0, giving
        // the 10-unit square (0,0), (10,0), (10,10), (0,10).
        for (int i = 0; i < 4; i++) gizmos.points[i] = Obj("gizmoPoint" + (i + 1), x: i % 3 == 0 ? 0 : 10, z: i < 2 ? 0 : 10);

        game.levelsPrefabs = new GameObject[10];
        game.levelTimers = new float[10];
        for (int i = 0; i < 10; i++)
        {
            // Timer and prefab share index i, so both come from row i of levels, and the prefab is
            // named Level i + 1.
            game.levelTimers[i] = levels[i].time;
            game.levelsPrefabs[i] = Level(i + 1);
        }
    }

    /// <summary>
    /// Builds one level's prefab root from its row of levels; number runs from 1 to 10.
    /// </summary>
    static GameObject Level(int number)
    {
        var spec = levels[number - 1];
        // The root is tagged levelcontroller and passed through Engine.Prefab before anything is
        // added to it.
        var root = Engine.Prefab(Obj("Level " + number, tag: "levelcontroller"));
        var level = root.AddComponent<levelController>();
        level.deliveryMission = spec.deliveries > 0;
        level.bombMission = spec.bombs > 0;
        level.waterMission = spec.water;
        // deliveryThings is at least 1: level 3 (0 deliveries, 2 bombs) gets deliveryMission false
        // but deliveryThings 1, and the loop below makes one body for it.
        level.deliveryThings = Math.Max(spec.deliveries, 1);
        level.BombThings = spec.bombs;
        Obj("start", root, tag: "insp", y: 1);
        Box(Obj("ground", root, tag: "Ground", y: -50), 100, false);
        Obj("marker", Obj("mapmarkers", root, tag: "mmark"));
        level.deliveryGameObjects = Obj("deliveries", root);
        for (int i = 0; i < Math.Max(spec.deliveries, 1); i++)
        {
            // Level 1 carries parcels and the others bodies; item i sits at x = 10 + 10i, so 10,
            // 20, 30 for three items, each starting inactive with a 2-unit trigger pickup tagged
            // missionsp.
            var item = Obj((number == 1 ? "parcel" : "body") + (i + 1), level.deliveryGameObjects, false, x: 10 + 10 * i, y: 1, z: 10);
            Box(Obj("pickup", item, tag: "missionsp", x: 10 + 10 * i, y: 1, z: 10), 2, true);
        }
        // The destination, tagged missionep, starts inactive at z = 30.
        level.destinationPosition = Obj("destination", root, false, "missionep", y: 1, z: 30);
        Box(level.destinationPosition, 3, true);
        level.bombGameObjects = Obj("bombs", root);
        for (int i = 0; i < spec.bombs; i++)
            Box(Obj("bomb" + (i + 1), level.bombGameObjects, false, "bomb", x: -10 - 10 * i, y: 1, z: 10), 3, true);
        if (spec.water)
        {
            level.replacementBodies = Obj("replacements", root);
            // Only water levels get replacement bodies, one per delivery: level 5 gets drowning1
            // and drowning2 at z = −10.
            for (int i = 0; i < spec.deliveries; i++)
                Box(Obj("drowning" + (i + 1), level.replacementBodies, false, "repBody", x: 10 + 10 * i, y: 1, z: -10), 2, true);
        }
        // Time kit, warning and game over are 2-unit triggers told apart by their tags.
        Box(Obj("timekit", root, tag: "timekit", x: 20, y: 1), 2, true);
        Box(Obj("warning", root, tag: "Warning", x: -20, y: 1), 2, true);
        Box(Obj("gameover", root, tag: "GameOver", z: -30, y: 1), 2, true);
        return root;
    }
}
