/*
 * Drives the in-game interface from broadcast game events and from button clicks. Subscribe
 * registers one handler per event name and Unsubscribe removes the same set, so the two lists must
 * be kept matched in name and type argument. Handlers look up UI pieces by type and name, then set
 * text, sprites, fades or visibility. Win and lose first hide the HUD, then open their panel.
 * Pause and Play move the game manager between GamePause and GamePlayMain and switch audio, the
 * HUD and the pause overlay in step.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

using SunCubeStudio.Localization;

public class ControllerGUIGame : ControllerGUIBase, IController
{
    /// <summary>
    /// Sprite pools for the mud, crash and water splats; each splat picks one at random with
    /// Random.Range(0, Length), whose upper bound is exclusive.
    /// </summary>
    public Sprite[] splatMud;
    public Sprite[] splatCrash;
    public Sprite[] splatWater;

    /// <summary>
    /// True while a mud splat is fading in or out; it blocks a second splat until the fade-out
    /// finishes.
    /// </summary>
    private bool splashOnScreen = false;
    /// <summary>
    /// Same guard as splashOnScreen, for the water splat.
    /// </summary>
    private bool waterOnScreen = false;
    private bool inWater = false;

    #region INIT
    public void Initialize()
    {
    }
    #endregion

    /// <summary>
    /// Does not call base.Awake; it subscribes to events first, then runs InteractableElements.
    /// </summary>
    protected override void Awake()
    {
        Subscribe();
        InteractableElements();
    }

    protected override void Subscribe()
    {
        base.Subscribe();

        Messenger<float>.AddListener("REST_OF_NITRO_CHANGED", OnRestOfNitroChanged);

        Messenger<int>.AddListener("MISSION_WAS_SET", OnMissionSet);
        Messenger<string>.AddListener("MISSION_LOSE", OnMissionLose);
        Messenger<int>.AddListener("MISSION_WIN", OnMissionWin);

        Messenger.AddListener("LOADING_STARTED", OnLoadingStarted);

        Messenger<int>.AddListener("COUNTDOWN", OnCountdown);

        Messenger.AddListener("SPLAT_MUD", OnSplatMud);

        Messenger.AddListener("PLAYER_CRASHED", OnPlayerCrashed);
        Messenger<float>.AddListener("REST_TIMER", OnRestTimer);

        Messenger<GroundType>.AddListener("WHEEL_IN_TRIGGER", OnWheelInWater);
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();

        Messenger<float>.RemoveListener("REST_OF_NITRO_CHANGED", OnRestOfNitroChanged);

        Messenger<int>.RemoveListener("MISSION_WAS_SET", OnMissionSet);
        Messenger<string>.RemoveListener("MISSION_LOSE", OnMissionLose);
        Messenger<int>.RemoveListener("MISSION_WIN", OnMissionWin);

        Messenger.RemoveListener("LOADING_STARTED", OnLoadingStarted);

        Messenger<int>.RemoveListener("COUNTDOWN", OnCountdown);

        Messenger.RemoveListener("SPLAT_MUD", OnSplatMud);

        Messenger.RemoveListener("PLAYER_CRASHED", OnPlayerCrashed);
        Messenger<float>.RemoveListener("REST_TIMER", OnRestTimer);

        Messenger<GroundType>.RemoveListener("WHEEL_IN_TRIGGER", OnWheelInWater);
    }

    #region EVENTS HANDLERS
    /// <summary>
    /// A positive count shows the number (3 shows "3"), zero shows the start word in Russian or
    /// English depending on the current localization, and any negative value hides the countdown
    /// overlay.
    /// </summary>
    void OnCountdown(int rest)
    {
        UIElement uiElement = GetUIElement(UIType.Overlay, "Countdown");
        uiElement.gameObject.SetActive(true);

        if (rest == 0)
        {
            switch (LocalizationService.Instance.Localization)
            {
                case "Russian":
                    GetUIElement(UIType.Label, "Countdown").GetComponent<Text>().text = "СТАРТ";
                    break;

                default:
                    GetUIElement(UIType.Label, "Countdown").GetComponent<Text>().text = "GO";
                    break;
            }

            return;
        }

        if (rest < 0)
        {
            uiElement.gameObject.SetActive(false);
            return;
        }

        GetUIElement(UIType.Label, "Countdown").GetComponent<Text>().text = rest.ToString();
    }

    /// <summary>
    /// Shows the TimeSpan Minutes and Seconds components as mm:ss, with fractions dropped. For
    /// example, 125.7 s shows "02:05". Hours are not included, so 3700 s shows "01:40".
    /// </summary>
    void OnRestTimer(float amount)
    {
        Text label = GetUIElement(UIType.Timer, "Mission Timer").GetComponent<Text>();
        label.gameObject.SetActive(true);
        System.TimeSpan ts = System.TimeSpan.FromSeconds(amount);
        label.text = string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
    }

    void OnRestOfNitroChanged(float newRest)
    {
        Image fill = GetUIElement(UIType.Image, "Nitro Fill").GetComponent<Image>();
        // The nitro amount is read against a scale of 110, so 55 fills half the bar.
        fill.fillAmount = newRest / 110.0f;
    }

    /// <summary>
    /// Shows a random crash sprite; this handler never hides it again.
    /// </summary>
    void OnPlayerCrashed()
    {
        Image splat = GetUIElement(UIType.Image, "Splat Crash").GetComponent<Image>();
        splat.sprite = splatCrash [Random.Range(0, splatCrash.Length)];
        splat.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only water triggers react. Any other ground type returns at once.
    /// </summary>
    void OnWheelInWater(GroundType ground)
    {
        if (ground != GroundType.Water)
            return;

        if (!waterOnScreen)
        {
            waterOnScreen = true;

            Managers.Instance.Audio.PlayMudSound();

            Image splat = GetUIElement(UIType.Image, "Splat Water").GetComponent<Image>();
            splat.sprite = splatWater [Random.Range(0, splatWater.Length)];

            // Fades in over 0.1 s, then out over 2 s. The guard flag clears only when the fade-out
            // completes, so water hits arriving within about 2.1 s are ignored.
            splat.DOFade(1, 0.1f).OnComplete(() =>
            {
                splat.DOFade(0, 2.0f).SetEase(Ease.InCirc).OnComplete(() =>
                {
                    waterOnScreen = false;
                });
            });
        }
    }

    void OnMissionLose(string loseCause)
    {
        DeactivateHUD();
        ShowLosePanel(loseCause);
    }

    void OnMissionWin(int reward)
    {
        DeactivateHUD();
        ShowWinPanel(reward);
    }

    void OnMissionSet(int missionIndex)
    {
        // Only debug builds show the level label. The value shown is Missions.missionIndexCurrent.
        if (Debug.isDebugBuild)
        {
            ShowCurrentLevel(Controllers.Instance.Missions.missionIndexCurrent);
        }
    }

    void OnSplatMud()
    {
        if (!splashOnScreen)
        {
            splashOnScreen = true;
            Managers.Instance.Audio.PlayMudSound();

            Image splat = GetUIElement(UIType.Image, "Splat Mud").GetComponent<Image>();
            splat.sprite = splatMud [Random.Range(0, splatMud.Length)];
           
            // Same fade sequence as the water splat. splashOnScreen blocks new mud splats until
            // the 2 s fade-out ends.
            splat.DOFade(1, 0.1f).OnComplete(() =>
            {
                splat.DOFade(0.0f, 2.0f).SetEase(Ease.InCirc).OnComplete(() =>
                {
                    splashOnScreen = false;
                });
            });
        }
    }

    #endregion

    public void ShowWinPanel(int reward)
    {
        UIElement nextLevel = GetUIElement(UIType.Button, "Next Level");
        UIElement panel;

        GameMode gameMode = Managers.Instance.Game.playMode;

        // Both branches set the same reward label and choose the same "Win Main" overlay.
        switch (gameMode)
        {
            case GameMode.Sandwich:
                GetUIElement(UIType.Label, "Reward Main").GetComponent<Text>().text = reward.ToString();
                panel = GetOverlay("Win Main");
                break;

            default:
                GetUIElement(UIType.Label, "Reward Main").GetComponent<Text>().text = reward.ToString();
                panel = GetOverlay("Win Main");
                break;
        }
           
        // Next Level is hidden only when the current level equals LevelCount. For example, level
        // 20 of 20 hides it.
        if (Managers.Instance.Game.levelCurrent == Managers.Instance.Game.LevelCount)
        {
            nextLevel.gameObject.SetActive(false);
        }
        else
        {
            nextLevel.gameObject.SetActive(true);
        }

        panel.gameObject.SetActive(true);
    }

    public void ShowLosePanel(string loseCause)
    {
        GetOverlay("Lose").gameObject.SetActive(true);
        GetUIElement(UIType.Label, "Lose Cause").GetComponent<Text>().text = LocalePhrase(loseCause);
    }

    UIElement GetOverlay(string elementName)
    {
        return GetUIElement(UIType.Overlay, elementName);
    }

    public void ShowCurrentLevel(int level)
    {
        UIElement label = GetUIElement(UIType.Label, "Current Level");
        label.gameObject.SetActive(true);
        label.GetComponent<Text>().text = level.ToString();
    }

    #region BUTTON CLICKS
    /// <summary>
    /// The restart, menu and next-level buttons each run BaseButtonEvents and then hand the action
    /// to the game manager.
    /// </summary>
    public void OnRestartButtonClicked()
    {
        BaseButtonEvents();

        Managers.Instance.Game.Restart();
    }

    public void OnMenuButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.Game.Menu();
    }

    public void OnNextLevelButtonClicked()
    {
        BaseButtonEvents();

        Managers.Instance.Game.MoveNextLevel();
    }

    /// <summary>
    /// Restores sound and shows the HUD before resuming. It then sets the play state and broadcasts
    /// PLAY_CLICKED. DONT_REQUIRE_LISTENER is passed so the broadcast can go out when nothing is
    /// listening.
    /// </summary>
    public void OnPlayButtonClicked()
    {
        Managers.Instance.Audio.TurnOnGameSound();

        BaseButtonEvents();

        ActivateHUD();

        Managers.Instance.Game.Play();
        HidePause();

        Managers.Instance.Game.SetGameState(GameStates.GamePlayMain);

        Messenger.Broadcast("PLAY_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Mirrors the Play steps in reverse. It sets the pause state before pausing the game, mutes
    /// game sound, hides the HUD and opens the pause overlay.
    /// </summary>
    public void OnPauseButtonClicked()
    {
        BaseButtonEvents();

        Managers.Instance.Game.SetGameState(GameStates.GamePause);

        Managers.Instance.Game.Pause();

        Managers.Instance.Audio.TurnOffGameSound();

        DeactivateHUD();
        ShowPause();

        Messenger.Broadcast("PAUSE_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void ShowPause()
    {
        PausePanel(true);
    }

    void HidePause()
    {
        PausePanel(false);
    }

    void PausePanel(bool enable)
    {
        GetOverlay("Pause").gameObject.SetActive(enable);
    }

    void ActivateHUD()
    {
        HUD(true);
    }

    void DeactivateHUD()
    {
        HUD(false);
    }

    /// <summary>
    /// Changes only the CanvasGroup alpha, so the HUD object stays active while hidden.
    /// </summary>
    void HUD(bool enable)
    {
        UIElement screen = GetUIElement(UIType.Screen, "HUD");
        screen.GetComponent<CanvasGroup>().alpha = enable ? 1 : 0;
    }

    public void OnSettingsButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.Game.SetGameState(GameStates.GameSettings);

        GetOverlay("Settings").gameObject.SetActive(true);
    }

    /// <summary>
    /// Closing settings always returns the state to GamePause, not to the state that was active
    /// before settings opened.
    /// </summary>
    public void OnCloseSettingsButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.Game.SetGameState(GameStates.GamePause);

        GetOverlay("Settings").gameObject.SetActive(false);
    }

    public void OnCameraButtonClicked()
    {
        // Calls ChangeCamera only if an RCC_Camera exists in the scene; the object is looked up a
        // second time for the call.
        if (FindObjectOfType (typeof(RCC_Camera)))
            FindObjectOfType<RCC_Camera> ().ChangeCamera ();
    }

    public void OnFreeGamesButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.URL.FreeGamesBtn();
    }

    public void OnRateUsButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.URL.RateUs();
    }

    /// <summary>
    /// Each ad button runs BaseButtonEvents, then asks the ad manager for one kind of ad.
    /// </summary>
    public void OnInterstitialButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.Ads.showInterstitial();
    }

    public void OnSkippableVideoButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.Ads.showSkippableVideo();
    }

    public void OnRewardedVideoButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.Ads.ShowRewardedVideo();
    }

    public void OnNonSkippableVideoButtonClicked()
    {
        BaseButtonEvents();
        Managers.Instance.Ads.showNonSkipableVideo();
    }

    public void OnBannerClicked()
    {
    }
    #endregion
}
