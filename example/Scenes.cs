// The two scenes, built in code in place of Unity's scene files: the plainest object graph that each
// script looks up or is handed, with blank placeholders for the art.
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Registration order is build order: MainMenu is level 0 and GamePlay level 1, which is what
    /// Application.loadedLevel reports.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("GamePlay", GamePlay);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        // During a scene build Engine.Wake returns at once, so SetActive(true) wakes nothing here;
        // Awake runs only after the whole scene is built.
        go.SetActive(active);
        return go;
    }

    static GameObject Button(string name, GameObject parent, bool active = true, bool interactable = true, string tag = "Untagged")
    {
        var go = Make(name, parent, active, tag);
        go.AddComponent<Button>().interactable = interactable;
        return go;
    }

    static void MainMenu()
    {
        var canvas = Make("Canvas");
        var menuPanel = Make("MenuPanel", canvas);
        // The level selection starts hidden; MenuManager.OnClickPlay shows it and hides MenuPanel.
        var selection = Make("LevelSelectionPanel", canvas, false);
        var modes = Make("ModeSelection", selection);
        // Winter mode starts unpressable, with its WinterLock child making it a child of the
        // button itself.
        var winter = Button("WinterMode", modes, interactable: false);
        var shop = Make("ShopPanel", canvas, false);
        Button("ShopTruck1", shop);
        Button("ShopTruck2", shop);
        var menu = Make("Menu");
        var manager = menu.AddComponent<MenuManager>();
        manager.MenuPanel = menuPanel;
        manager.LevelSelectionPanel = selection;
        manager.ShopPanel = shop;
        var demo = menu.AddComponent<LevelSelectionDemo>();
        demo.ModeSlection = modes;
        demo.WinterMode = winter;
        demo.winterLock = Make("WinterLock", winter);
        demo.firstMode = Make("FirstMode", selection, false);
        demo.SecondMode = Make("SecondMode", selection, false);
        // For example, LevelsPanel (0, 15) gets 16 children: Level1 to Level15 at indices 0 to 14
        // and Spare15 at 15; LevelsPanel2 (15, 30) gets Slot0 to Slot14, then Level16 to Level30
        // at 15 to 29, and Spare30 at 30.
        demo.levelspanel = LevelButtons(demo.firstMode, "LevelsPanel", 0, 15);
        demo.levelspanel2 = LevelButtons(demo.SecondMode, "LevelsPanel2", 15, 30);
        demo.levelsButton = Button("LevelsBackButton", selection, false);
        demo.LoadingPanel = Make("LoadingPanel", canvas, false);
        demo.LoadingPanel1 = Make("LoadingPanel1", selection, false);
        demo.AllLevelsButton = Button("AllLevelsButton", selection);
    }

    // Levels from+1 to `to` sit at indices from to to-1; levelStatus also reaches index `to`, a hidden
    // spare button, and the indices below `from` are blank slots.
    static GameObject LevelButtons(GameObject mode, string name, int from, int to)
    {
        var panel = Make(name, mode);
        // The loop runs to `to` inclusive, so the panel has to+1 children; every level button is
        // built non-interactable, with only the spare hidden.
        for (int i = 0; i <= to; i++)
            if (i < from) Make("Slot" + i, panel, false);
            else Button(i < to ? "Level" + (i + 1) : "Spare" + i, panel, i < to, false);
        return panel;
    }

    // A truck: tagged "Player", its first child holds the cargo of each level, one of seven; in the
    // scene the first is loaded, in the prefab none until Checkpoint.Reset picks one.
    static GameObject Truck(string name, GameObject parent, Material body, Texture[] textures)
    {
        // A truck under a parent starts inactive, while a parentless one is active but is the
        // prefab copy, which Engine.Prefab later takes out of the scene.
        var truck = Make(name, parent, parent == null, "Player");
        truck.AddComponent<Rigidbody>();
        truck.AddComponent<Collider>();
        var cargo = Make("Cargo", truck);
        for (int i = 1; i <= 7; i++)
        {
            var load = Make("Cargo" + i, cargo, parent != null && i == 1);
            load.AddComponent<CargoScript>();
            load.AddComponent<Collider>();
        }
        var paint = Make("Body", truck).AddComponent<changematerial>();
        paint.bodymaterial = body;
        paint.bodytextures = textures;
        return truck;
    }

    static void GamePlay()
    {
        var manager = Make("GameManager");
        var gm = manager.AddComponent<GameManager>();
        manager.AddComponent<StoreManager>();
        gm.PlayAudio = manager.AddComponent<AudioSource>();
        // There are three music clips, six skyboxes, three road materials and two road textures,
        // with the summer texture first and snow second.
        gm.MusicGroup = Enumerable.Range(1, 3).Select(i => new AudioClip { name = "Track" + i }).ToArray();
        gm.skyboxes = Enumerable.Range(1, 6).Select(i => new Material { name = "Skybox" + i }).ToArray();
        gm.RoadMaterial = Enumerable.Range(1, 3).Select(i => new Material { name = "Road" + i }).ToArray();
        gm.NewTextures = new[] { new Texture { name = "SummerRoad" }, new Texture { name = "SnowRoad" } };

        var canvas = Make("Canvas");
        gm.GamePlayPanel = Make("GamePlayPanel", canvas, false);
        gm.PausePanel = Make("PausePanel", canvas, false);
        gm.WatchVideoPanel = Make("WatchVideoPanel", canvas, false);
        // Of the gameplay panels only the level description starts visible.
        gm.levelDescriptionPanel = Make("LevelDescriptionPanel", canvas);
        gm.levelCompletePanel = Make("LevelCompletePanel", canvas, false);
        gm.levelFailedPanel = Make("LevelFailedPanel", canvas, false);
        Button("WatchVideoButton", gm.levelFailedPanel).AddComponent<ShowReward>();
        gm.levelFailedPanelForTimeEnd = Make("TimeEndPanel", canvas, false);
        gm.loadingPanel = Make("LoadingPanel", canvas, false);
        gm.controlPanel = Make("ControlPanel", canvas, false);
        gm.LoadingText = Make("LoadingText", canvas, false);
        gm.LoadingText1 = Make("LoadingText1", canvas, false);
        gm.Truckunloading = Make("Truckunloading", canvas, false);
        // The two buttons are told apart by tag, and are not direct fields of GameManager.
        Button("AllLevelsButton", canvas, tag: "AllLevels");
        Button("AllTrucksButton", canvas, tag: "alltrucks");

        var body = new Material { name = "TruckBody" };
        var colors = new[] { new Texture { name = "Red" }, new Texture { name = "Blue" } };
        gm.PlayerCars = Make("PlayerCars");
        var prefabs = new Transform[2];
        for (int i = 0; i < prefabs.Length; i++)
        {
            // Each pass builds two same-named trucks: an inactive one under PlayerCars for the
            // scene, and a parentless one turned into a prefab. Both share the one body material
            // and colour array.
            Truck("Truck" + (i + 1), gm.PlayerCars, body, colors);
            prefabs[i] = Engine.Prefab(Truck("Truck" + (i + 1), null, body, colors)).transform;
        }
        gm.RespawnPoints = Make("RespawnPoints");
        gm.LevelsData = Make("LevelsData");
        gm.playerpositions = Make("playerpositions");
        for (int level = 1; level <= 30; level++)
        {
            // Each level's points start hidden. For level 3 the start sits at z = 300 and its
            // checkpoints at z = 330 and 360, so levels lie 100 units apart along z.
            var points = Make("Level" + level + "Points", gm.RespawnPoints, false);
            for (int c = 1; c <= 2; c++)
            {
                var point = Make("Checkpoint" + c, points);
                point.transform.position = new Vector3(0, 0, level * 100 + c * 30);
                // All sixty checkpoints share the same prefab array.
                point.AddComponent<Checkpoint>().playerPrefabs = prefabs;
            }
            Make("Level" + level + "Data", gm.LevelsData, false);
            Make("Level" + level + "Start", gm.playerpositions).transform.position = new Vector3(0, 0, level * 100);
        }
        // The summer world is index 0 and the winter world index 1; both start hidden.
        gm.env = new[] { Make("SummerWorld", null, false), Make("WinterWorld", null, false) };
        gm.SnowParticles = Make("SnowParticles", null, false);

        Make("EndTrigger").AddComponent<EndTrigger>();
        // The tags "water", "trafic" and "stopz" are spelled as the game scripts compare them.
        Make("Water", tag: "water").AddComponent<Collider>();
        var traffic = Make("Traffic", tag: "trafic");
        traffic.transform.localEulerAngles = new Vector3(0, 0, 30);
        traffic.AddComponent<Collider>();
        traffic.AddComponent<splineMove>();
        // The wheels' WheelRotation starts disabled, and Engine.Scripts skips disabled scripts, so
        // the wheels do not turn until something enables them.
        for (int i = 1; i <= 2; i++) Make("Wheel" + i, traffic).AddComponent<WheelRotation>().enabled = false;
        var stop = Make("TrafficStop");
        stop.transform.localEulerAngles = new Vector3(10, 0, 20);
        Make("ForTrigger", stop).AddComponent<ForTrigger>();
        var align = Make("ForStopZRotation", stop);
        align.transform.localEulerAngles = new Vector3(0, 90, 0);
        align.AddComponent<ForStopZRotation>();
        Make("StopZ", tag: "stopz").AddComponent<Collider>();
        Make("MapPiece").AddComponent<DestroyScript>();
        var road = Make("Road");
        // The road's renderer holds the same Material instance as RoadMaterial[0], so changing
        // that material's offset through either reference shows in both.
        road.AddComponent<Renderer>().material = gm.RoadMaterial[0];
        road.AddComponent<ChangeOffsets>();
        Make("Camera-4-Orbit").AddComponent<CameraMove>();
        var drag = Make("DragCamera");
        drag.AddComponent<DragCamera>();
        // Only this CameraMove has canDrag set, so the "drag" command turns DragCamera and leaves
        // Camera-4-Orbit still.
        drag.AddComponent<CameraMove>().canDrag = true;
    }
}
