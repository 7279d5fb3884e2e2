/*
 * Builds the Menu scene in code. MakeManagers runs first, so the managers exist before the menu
 * canvas and its handlers are built. The canvas gets a top bar and four screens: Start, Mode with
 * Daily Challenge, Garage from MakeGarage, and Levels. They are listed in the GUI's private
 * mainScheme field, together with the overlays that start hidden. MakeSettings is shared with the
 * Game scene. The loading screen, a garage car and an orbiting showcase camera are added last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Menu scene: the managers object, the menu canvas with its screens and overlays, the loading
/// screen and the garage showcase.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Each name here yields one garage row: a "Possible" and a "Current" image and an "Upgrade"
    /// button.
    /// </summary>
    public static readonly string[] Parameters = { "Acceleration", "Steering", "Nitro", "Brakes", "Strength" };

    public static void Make()
    {
        MakeManagers();
        ControllerGUIMenu gui = Build.Object("Menu Canvas", (Transform)null).AddComponent<ControllerGUIMenu>();
        RectTransform canvas = gui.gameObject.AddComponent<RectTransform>();
        // The canvas rect is fixed at 1920 by 1080.
        canvas.rect = new Rect(0, 0, 1920, 1080);
        Transform root = gui.transform;

        UIElement topBar = Build.Element("Top Bar", UIType.Panel, root);
        Build.Label("Money Current", topBar.transform);

        UIElement start = Build.Element("Start", UIType.Screen, root);
        Build.Button("Start", start.transform, gui.OnButtonStartClicked);
        Build.Button("Settings", start.transform, () => gui.OnButtonOverlayClicked("Settings"));
        Build.Button("Credits", start.transform, () => gui.OnButtonOverlayClicked("Credits"));
        Build.Button("Free Games", start.transform, () => Managers.Instance.URL.FreeGamesBtn());
        UIElement privacyPolicy = Build.Element("Privacy Policy", UIType.Button, start.transform);
        OpenURL privacy = privacyPolicy.gameObject.AddComponent<OpenURL>();
        privacy.URL = "https://pelnedex.com/privacy";
        // This button is added to an existing element, so the privacy element has OpenURL and
        // Button on one object.
        Build.Button(privacyPolicy, privacy.MoveURL);

        UIElement mode = Build.Element("Mode", UIType.Screen, root);
        Build.Button("Career", mode.transform, () => gui.OnButtonModeClicked("Career"));
        Build.Button("Home", mode.transform, gui.OnButtonHomeClicked);
        UIElement daily = Build.Element("Daily Challenge", UIType.Screen, root);
        // A toggle's states are child objects in argument order, so states[0] is "Not Win Yet" and
        // states[1] is "Win".
        UIToggle panel = Build.Toggle("Daily Challenge", UIType.Panel, daily.transform, "Not Win Yet", "Win");
        Build.Label("Daily Challenge Not Win Yet", panel.states[0].transform);
        Build.Label("Daily Challenge Win", panel.states[1].transform);
        UIToggle play = Build.Toggle("Button Daily Challenge", UIType.Button, daily.transform, "Play", "Timer");
        Build.Button(play, gui.OnButtonDailyChallengeClicked);
        // The timer label sits in the second state of the play toggle.
        Build.Label("Timer Daily Challenge", play.states[1].transform);

        UIElement garage = MakeGarage(gui, root);

        UIElement levels = Build.Element("Menu Levels", UIType.Screen, root);
        GameSettings settings = (GameSettings)Resources.Load("Game/Game Settings");
        // Levels run from 1 to levelCount inclusive, so a count of 5 gives buttons "Level 1" to
        // "Level 5".
        for (int i = 1; i <= settings.levelCount; i++)
        {
            // The copy is needed because a for loop's variable is shared by all its iterations.
            // Without it, every button would pass levelCount + 1 when clicked.
            int level = i;
            UIToggle button = Build.Toggle("Level " + i, UIType.Button, levels.transform, "Level Unlocked", "Level Locked");
            Build.Button(button, () => gui.OnButtonLevelClicked(level));
        }
        Build.Button("Home", levels.transform, gui.OnButtonHomeClicked);

        UIElement popUp = Build.Element("Pop Up", UIType.Overlay, root, false);
        Build.Label("Pop Up Text", popUp.transform);
        Build.Button("Close Pop Up", popUp.transform, gui.OnButtonClosePopUpClicked);
        MakeSettings(gui, root, () => gui.OnButtonOverlayClosed("Settings"));
        UIElement credits = Build.Element("Credits", UIType.Overlay, root, false);
        Build.Label("Credits Text", credits.transform).text = "A car-mission game";
        Build.Button("Close Credits", credits.transform, () => gui.OnButtonOverlayClosed("Credits"));

        // Private serialized field set by reflection. Each screen is grouped with the top bar, and
        // Mode also with Daily Challenge, in orders 1 to 4.
        Build.Field(gui, "mainScheme", new[]
        {
            Screen(1, "Start", start, topBar),
            Screen(2, "Mode", mode, daily, topBar),
            Screen(3, "Garage", garage, topBar),
            Screen(4, "Levels", levels, topBar),
        });

        RectTransform logo = Build.Object("Logo", root).AddComponent<RectTransform>();
        logo.rect = new Rect(0, 0, 400, 200);
        DynamicRectTransfom dynamic = logo.gameObject.AddComponent<DynamicRectTransfom>();
        dynamic.fillAmount = 50;
        dynamic.moveYpercent = 50;

        Build.LoadingScreen();
        GameObject car = Build.Object("Garage Car", Vector3.zero);
        Orbiter orbiter = Build.Object("Showcase Camera", new Vector3(0, 5, -10)).AddComponent<Orbiter>();
        orbiter.gameObject.AddComponent<Camera>();
        orbiter.orbitTarget = car.transform;
    }

    private static UIElementOrder Screen(int order, string name, params UIElement[] elements)
    {
        // The name given here becomes the group's main element name, and the elements passed in
        // form the group.
        return new UIElementOrder { order = order, group = new UIMainElement { elementNameMain = name, element = elements } };
    }

    private static void MakeManagers()
    {
        // All the manager components share this one object. Their audio sources are its children.
        GameObject go = Build.Object("Managers", Vector3.zero);
        Managers managers = go.AddComponent<Managers>();
        managers.Data = go.AddComponent<ManagerData>();
        managers.Language = go.AddComponent<ManagerLanguage>();
        managers.Game = go.AddComponent<ManagerGame>();
        managers.Player = go.AddComponent<ManagerPlayer>();
        managers.Economy = go.AddComponent<ManagerEconomy>();
        managers.Audio = go.AddComponent<ManagerAudio>();
        managers.Ads = go.AddComponent<ManagerAds>();
        managers.URL = go.AddComponent<ManagerURL>();

        ManagerAudio audio = managers.Audio;
        audio.music = Build.Object("Music", go.transform).AddComponent<AudioSource>();
        audio.sound = Build.Object("Sound", go.transform).AddComponent<AudioSource>();
        audio.gameSound = Build.Object("Game Sound", go.transform).AddComponent<AudioSource>();
        audio.countdown = Build.Object("Countdown", go.transform).AddComponent<AudioSource>();
        // Each clip is mono at 44100 Hz, so the 0.2 s button clip holds 8820 samples.
        audio.clipWin = Build.Clip("win", 3);
        audio.clipFail = Build.Clip("fail", 3);
        audio.clipMud = Build.Clip("mud", 1);
        audio.clipButton = Build.Clip("button", 0.2f);
        audio.clipCountdown = Build.Clip("countdown", 4);

        // Private field set by reflection. It gives the daily challenge car its characteristics as
        // pairs of values.
        Build.Field(managers.Game, "dailyChallengeCharacteristic", new CarCharacteristics
        {
            maximumBrakeTorque = new CharacteristicsValues(1500, 3000),
            maximumEngineTorque = new CharacteristicsValues(1500, 2800),
            maximumSpeed = new CharacteristicsValues(150, 260),
            nosConsumption = new CharacteristicsValues(10, 25),
            nosMultiplier = new CharacteristicsValues(1.5f, 2.5f),
            steerXAngle = new CharacteristicsValues(25, 45),
            XSpeed = new CharacteristicsValues(10, 16),
            gearsCount = 6,
            gearShiftingDelay = 0.2f,
            steeringHelper = true,
            steeringHelperStrength = 0.1f,
            useTurbo = true,
        });
    }

    private static UIElement MakeGarage(ControllerGUIMenu gui, Transform root)
    {
        UIElement garage = Build.Element("Garage", UIType.Screen, root);
        garage.gameObject.AddComponent<ScreenGarage>();
        Transform screen = garage.transform;
        Build.Button("Car Show Previous", screen, gui.OnButtonShowPreviousCarClicked);
        Build.Button("Car Show Next", screen, gui.OnButtonShowNextCarClicked);
        Build.Label("Garage Car Model", screen);
        // The selection button also gets a Text, so Host.Show prints its label.
        UnityEngine.UI.Button select = Build.Button("Car Selection", screen, gui.OnButtonSelectCarClicked);
        select.gameObject.AddComponent<UnityEngine.UI.Text>();
        foreach (string parameter in Parameters)
        {
            Build.Image(parameter + " Possible", screen);
            Build.Image(parameter + " Current", screen);
            UIElement upgrade = Build.Element("Upgrade " + parameter, UIType.Button, screen);
            // The lambda captures the element made in this iteration. In a foreach body each
            // iteration has its own variable, so each button passes its own element.
            Build.Button(upgrade, () => gui.OnButtonUpgradeClicked(upgrade));
            UIElement levelUp = Build.Element("Level Up", UIType.Panel, upgrade.transform);
            // This label has the same name as its upgrade element but no Button, so "click Upgrade
            // Nitro" reaches only the button.
            Build.Label("Upgrade " + parameter, levelUp.transform);
            // "Level Max" starts inactive, while "Level Up" is active.
            Build.Element("Level Max", UIType.Panel, upgrade.transform, false);
        }
        // The confirm and reject buttons stay out of reach of Click until this panel is activated.
        UIElement confirm = Build.Element("Confirm Upgrades", UIType.Panel, screen, false);
        Build.Button("Confirm", confirm.transform, gui.OnButtonConfirmUpgradesClicked);
        Build.Button("Reject", confirm.transform, gui.OnButtonRejectUpgradesClicked);
        UIElement earn = Build.Element("Earn", UIType.Button, screen);
        Build.Button(earn, () => gui.OnButtonEarnClicked(earn.gameObject));
        Build.Label("Earn", earn.transform);
        UIElement gift = Build.Element("Gift", UIType.Button, screen);
        // The inner panel below is also named "Gift" but has no Button, so clicking "Gift" hits
        // this outer element.
        Build.Button(gift, () => gui.OnButtonClicked(gift.gameObject));
        Build.Label("Gift Timer", Build.Element("Timer Gift", UIType.Panel, gift.transform).transform, UIType.Timer);
        Build.Label("Gift Sum", Build.Element("Gift", UIType.Panel, gift.transform).transform);
        Build.Button("Home", screen, gui.OnButtonHomeClicked);
        return garage;
    }

    /// <summary>
    /// The settings overlay, the same in both scenes: languages and steering types.
    /// </summary>
    public static void MakeSettings(ControllerGUIBase gui, Transform root, UnityEngine.Events.UnityAction close)
    {
        UIElement settings = Build.Element("Settings", UIType.Overlay, root, false);
        foreach (string language in new[] { "English", "Russian" })
        {
            // Each foreach iteration captures its own name, so every button passes its own
            // language or steering type.
            Build.Button(language, settings.transform, () => gui.OnButtonChangeLanguageClicked(language));
        }
        foreach (string steering in new[] { "Arrows", "Wheel", "Accelerometer" })
        {
            Build.Button(steering, settings.transform, () => Managers.Instance.Game.SetSteeringType(steering));
        }
        Build.Button("Close Settings", settings.transform, close);
    }
}
