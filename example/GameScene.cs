/*
 * Builds the Game scene in code and wires it together. The controllers sit on one object and get
 * their GUI from MakeCanvas. Vehicles come from the car settings asset, one per entry. Missions
 * are built from shared start points, routes and finish zones: Part links each finish zone to its
 * submission, and Mission wraps the parts with a bot setup. Host.Hit relies on the object named
 * "Wall", and the trigger commands rely on the named zones, so renaming them breaks those
 * commands.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene: the controllers, a mission for each index from 0 (the test mission) to the
/// level count, the start points, route, finishes and zones, a vehicle prefab for each car, the
/// navigator, the camera and the game canvas.
/// </summary>
public static class GameScene
{
    public static void Make()
    {
        // Player, Missions and RCC are added to this same object, so all the controllers share one
        // GameObject.
        GameObject go = Build.Object("Controllers", Vector3.zero);
        Controllers controllers = go.AddComponent<Controllers>();
        controllers.Player = go.AddComponent<ControllerPlayer>();
        controllers.Missions = go.AddComponent<ControllerMission>();
        controllers.RCC = go.AddComponent<ControllerRCC>();
        // MakeCanvas runs before the loading screen is built, so the Game Canvas and its settings
        // overlay exist first.
        controllers.GUI = MakeCanvas();
        Build.LoadingScreen();

        CarsInitial cars = (CarsInitial)Resources.Load("Cars/Car Initial Settings");
        // Builds one inactive vehicle per entry of carsInitialSettings, in the same order, named
        // after the entry's model.
        controllers.Player.vehicles = System.Array.ConvertAll(cars.carsInitialSettings, x => Vehicle(x.model));

        // The bot starts 4 units to the side of the player. The second pair of start points sits
        // at z 260, just past Route's last waypoint at z 200.
        Transform startPlayer = Build.Object("Start Player", Vector3.zero).transform;
        Transform startBot = Build.Object("Start Bot", new Vector3(4, 0, 0)).transform;
        Transform startPlayer2 = Build.Object("Start Player 2", new Vector3(0, 0, 260)).transform;
        Transform startBot2 = Build.Object("Start Bot 2", new Vector3(4, 0, 260)).transform;
        Transform route = Build.Object("Route", Vector3.zero).transform;
        // Route's four waypoints are at z 50, 100, 150 and 200. Route 2's two waypoints, below,
        // are at z 310 and 360.
        for (int i = 1; i <= 4; i++)
        {
            Build.Object("WP " + i, route).transform.position = new Vector3(0, 0, 50 * i);
        }
        Transform route2 = Build.Object("Route 2", Vector3.zero).transform;
        for (int i = 1; i <= 2; i++)
        {
            Build.Object("WP2 " + i, route2).transform.position = new Vector3(0, 0, 260 + 50 * i);
        }
        // All three finishes start inactive. Part makes its own finish active when its submission
        // starts and inactive again when it ends.
        FinishReached finish = Build.Zone<FinishReached>("Finish", new Vector3(0, 0, 250), false);
        FinishReached finishStop = Build.Zone<FinishReached>("Finish Stop", new Vector3(0, 0, 300), false);
        // Only this finish is given stopPlayer. Mission 2 is the only mission that uses it.
        finishStop.stopPlayer = true;
        FinishReached finish2 = Build.Zone<FinishReached>("Finish 2", new Vector3(0, 0, 400), false);
        Build.Zone<LoseTrigger>("Lose Zone", new Vector3(30, -5, 100));
        // The cargo object is placed at the same point as Cargo Zone, so it starts inside the
        // zone.
        Build.Zone<LoseCargo>("Cargo Zone", new Vector3(0, 1, 0));
        GameObject cargo = Build.Object("Cargo", new Vector3(0, 1, 0));
        cargo.tag = "Cargo";
        cargo.AddComponent<BoxCollider>();
        Build.Zone<GroundZone>("Mud", new Vector3(-10, 0, 120)).ground = GroundType.Mud;
        Build.Zone<GroundZone>("Water", new Vector3(10, 0, 180)).ground = GroundType.Water;
        // Correct Zone sits at z 240, 10 units before the first finish at z 250.
        Build.Zone<CorrectZoneReached>("Correct Zone", new Vector3(0, 0, 240));
        // Host.Hit looks up this object by name and uses its collider for the collision it sends
        // to the player's car.
        Build.Object("Wall", new Vector3(0, 0, 60)).AddComponent<BoxCollider>();
        Build.Object("Waypoints", Vector3.zero).AddComponent<RCC_AIWaypointsContainer>();

        // Missions 1, 4 and 5 share these arrays, so the same instances appear in several
        // submissions. The backward route is Route with reverse set.
        TransformDirection[] forward = { new TransformDirection { parent = route } };
        TransformDirection[] backward = { new TransformDirection { parent = route, reverse = true } };
        TransformDirection[] none = { };
        ControllerMission missions = controllers.Missions;
        // Missions are appended in index order. A timerAmount of 0 is passed for the Bots regime,
        // and Mission 0 has no bot model and no waypoints.
        missions.missions.Add(Mission(0, null, 0, Part(GameRegime.Timer, 60, startPlayer, null, finish, none)));
        missions.missions.Add(Mission(1, "Bullet", 1, Part(GameRegime.Bots, 0, startPlayer, startBot, finish, forward)));
        missions.missions.Add(Mission(2, null, 0, Part(GameRegime.Timer, 30, startPlayer, null, finishStop, forward)));
        missions.missions.Add(Mission(3, "Tank", 2, Part(GameRegime.BotsTimer, 45, startPlayer, startBot, finish, backward)));
        // Mission 4 is the only one with two parts. Its second part starts at the z 260 start
        // points, ends at Finish 2 and follows Route 2.
        missions.missions.Add(Mission(4, "Rocket", 3, Part(GameRegime.BotsTimer, 60, startPlayer, startBot, finish, forward),
            Part(GameRegime.BotsTimer, 40, startPlayer2, startBot2, finish2, new[] { new TransformDirection { parent = route2 } })));
        missions.missions.Add(Mission(5, "Bullet", 3, Part(GameRegime.Bots, 0, startPlayer, startBot, finish, forward)));

        TaskController navigator = Build.Object("Navigator", Vector3.zero).AddComponent<TaskController>();
        navigator.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        // The arrow is a separate root object at the origin, not a child of the navigator.
        navigator.arrow = Build.Object("Arrow", Vector3.zero).transform;

        GameObject camera = Build.Object("Main Camera", new Vector3(0, 5, -10));
        camera.AddComponent<Camera>();
        camera.AddComponent<RCC_Camera>();
        camera.AddComponent<CullDistances>().distances = new float[] { 0, 0, 0, 0, 0, 0, 0, 0, 300, 150 };
    }

    private static GameObject Vehicle(string model)
    {
        // The vehicle is built at the origin and made inactive at the end, so it waits in the
        // scene as a prefab and is not live.
        GameObject vehicle = Build.Object(model, Vector3.zero);
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<RCC_CarControllerV3>();
        vehicle.AddComponent<BoxCollider>();
        vehicle.AddComponent<CrashDetector>();
        Build.Object("Body", vehicle.transform).AddComponent<MeshRenderer>().material = new Material("Paint");
        vehicle.SetActive(false);
        return vehicle;
    }

    private static SubMission Part(GameRegime regime, float time, Transform player, Transform bot, FinishReached finish, TransformDirection[] route)
    {
        // The finish is both activated at start and deactivated at finish. With a shared finish
        // such as Finish, only the running submission keeps it live.
        return new SubMission
        {
            regime = regime,
            timerAmount = time,
            positionStartPlayer = player,
            positionStartBot = bot,
            positionFinish = finish.transform,
            waypoints = route,
            startObjectsToActivate = new[] { finish.gameObject },
            startObjectsToDeactivate = new GameObject[0],
            finishObjectsToActivate = new GameObject[0],
            finishObjectsToDeactivate = new[] { finish.gameObject },
        };
    }

    private static MissionDetails Mission(int index, string botModel, int botLevel, params SubMission[] parts)
    {
        // Each call adds a root object "Mission N" and its own AISettings instance, so the bots of
        // different missions share no settings object.
        Mission track = Build.Object("Mission " + index, Vector3.zero).AddComponent<Mission>();
        track.submissions = parts;
        AISettings ai = ScriptableObject.CreateInstance<AISettings>();
        ai.nextWaypointRadius = 8;
        ai.material = new Material("Bot Red");
        return new MissionDetails { track = track, bot = new Bot { model = botModel, RCCSettings = botLevel, AISettings = ai } };
    }

    private static ControllerGUIGame MakeCanvas()
    {
        // Each splat list holds one sprite. The sprite names appear in Host.Show's output when an
        // image uses them.
        ControllerGUIGame gui = Build.Object("Game Canvas", (Transform)null).AddComponent<ControllerGUIGame>();
        gui.splatMud = new[] { new Sprite("mud splat") };
        gui.splatCrash = new[] { new Sprite("crash splat") };
        gui.splatWater = new[] { new Sprite("water splash") };
        Transform root = gui.transform;

        UIElement hud = Build.Element("HUD", UIType.Screen, root);
        // Host.Show hides every element under this CanvasGroup once its alpha is 0.
        hud.gameObject.AddComponent<CanvasGroup>();
        // The countdown label is a child of an inactive overlay, so it stays off until that
        // overlay is activated.
        Build.Label("Countdown", Build.Element("Countdown", UIType.Overlay, hud.transform, false).transform);
        Build.Label("Mission Timer", hud.transform, UIType.Timer, false);
        Build.Label("Current Level", hud.transform, UIType.Label, false);
        Build.Image("Nitro Fill", hud.transform);
        Build.Image("Splat Crash", hud.transform, false);
        foreach (string splat in new[] { "Splat Mud", "Splat Water" })
        {
            // These two images start active but fully transparent, so Host.Show leaves them out
            // until their alpha is raised.
            Build.Image(splat, hud.transform).color = new Color(1, 1, 1, 0);
        }
        // The Pause overlay below shares this name but has no Button, so "click Pause" can only
        // hit this HUD button.
        Build.Button("Pause", hud.transform, gui.OnPauseButtonClicked);
        Build.Button("Camera", hud.transform, gui.OnCameraButtonClicked);

        UIElement win = Build.Element("Win Main", UIType.Overlay, root, false);
        Build.Label("Reward Main", win.transform);
        Build.Button("Next Level", win.transform, gui.OnNextLevelButtonClicked);
        // Win Main, Lose and Pause each get their own Restart and Menu buttons. Because the
        // overlays start inactive, only the open one's buttons can be found by Click.
        AfterMission(gui, win.transform);
        UIElement lose = Build.Element("Lose", UIType.Overlay, root, false);
        Build.Label("Lose Cause", lose.transform);
        AfterMission(gui, lose.transform);

        UIElement pause = Build.Element("Pause", UIType.Overlay, root, false);
        Build.Button("Play", pause.transform, gui.OnPlayButtonClicked);
        Build.Button("Settings", pause.transform, gui.OnSettingsButtonClicked);
        AfterMission(gui, pause.transform);
        Build.Button("Free Games", pause.transform, gui.OnFreeGamesButtonClicked);
        Build.Button("Rate Us", pause.transform, gui.OnRateUsButtonClicked);
        Build.Button("Interstitial", pause.transform, gui.OnInterstitialButtonClicked);
        Build.Button("Skippable Video", pause.transform, gui.OnSkippableVideoButtonClicked);
        Build.Button("Rewarded Video", pause.transform, gui.OnRewardedVideoButtonClicked);
        Build.Button("Non Skippable Video", pause.transform, gui.OnNonSkippableVideoButtonClicked);
        // The settings overlay from MenuScene is reused; closing it calls this scene's handler.
        MenuScene.MakeSettings(gui, root, gui.OnCloseSettingsButtonClicked);
        return gui;
    }

    private static void AfterMission(ControllerGUIGame gui, Transform panel)
    {
        Build.Button("Restart", panel, gui.OnRestartButtonClicked);
        Build.Button("Menu", panel, gui.OnMenuButtonClicked);
    }
}
