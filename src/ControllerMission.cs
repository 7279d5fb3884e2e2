/*
 * Runs one mission of the current level, made of submissions played in order. Controllers calls
 * Initialize from its Awake, which subscribes to messenger events and reads the countdown length.
 * Unity calls Start after that, and Start picks the mission and sets up its first submission. Each
 * submission spawns the player, and a bot or a rest-time timer depending on its regime, then plays
 * a start countdown. "ACTION_DONE" messages whose key matches the submission add progress until it
 * finishes. The paused flag set by a win or a loss makes any later win or loss call return early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class ControllerMission : MonoBehaviour, IController
{
    public enum MissionType
    {
        Excavator,
        Truck,
        CraneAuto,
        ConcreteMixer,
        TruckTrailer,
        PileDriver,
        CraneTower,
        ConcretePump
    }
    /// <summary>
    /// When true, or when the level has no mission entry or no track, mission 0 is played instead.
    /// </summary>
    public bool testMission;
    /// <summary>
    /// Set on a win or a loss, and it ends TimerHandler's loop; the MissionLose call after that
    /// loop then returns early because the game is already paused.
    /// </summary>
    public bool stopTimer;

    private GameObject botCurrent;

    /// <summary>
    /// Countdown progress in percent; 100 or more means the countdown is over, which lets the rest
    /// timer run and stops pause and play from touching the countdown.
    /// </summary>
    private float countDownComplete;

    /// <summary>
    /// The number to broadcast next as "COUNTDOWN"; it is reset to startCountdown for each
    /// submission but not on resume.
    /// </summary>
    private int currentCountdown;

    public List<Transform> botWaypoints;

    private float restTime;

    public List<MissionDetails> missions = new List<MissionDetails>();

    /// <summary>
    /// Length of the whole countdown in seconds; Initialize replaces it with the audio manager's
    /// value.
    /// </summary>
    private float countdownDuration = 4.048f;

    /// <summary>
    /// Rigidbodies of every spawned player and bot car, handed to StopRigidbodies at each
    /// submission start.
    /// </summary>
    private List<Rigidbody> rigidCarActive = new List<Rigidbody>();

    private int startCountdown = 3;

    private Coroutine countdownRoutine;

    private Coroutine timerRoutine;

    public Mission missionCurrent { get; private set; }
    public SubMission submissionCurrent { get; private set; }
    public int missionIndexCurrent { get; private set; }

    public int submissionIndexCurrent { get; private set; }

    public int progressOnSubmission { get; private set; }

    public MissionType missionType { get; private set; }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    public void Initialize()
    {
        Subscribe();
        countdownDuration = Managers.Instance.Audio.CountdownDuration;
        currentCountdown = startCountdown;
        countDownComplete = 0;
    }

    void Start()
    {
        SetMission();
        SetSubmission();
    }

    private void Subscribe()
    {
        Messenger<string, int>.AddListener("ACTION_DONE", OnActionDone);
        Messenger.AddListener("MOVE_NEXT_LEVEL", OnMoveNextLevel);
        Messenger.AddListener("LOSE_TRIGGER_IS_REACHED", OnLoseTriggerIsReached);
        Messenger.AddListener("PAUSE_CLICKED", OnPauseClicked);
        Messenger.AddListener("PLAY_CLICKED", OnPlayClicked);
        Messenger.AddListener("PLAYER_CRASHED", OnPlayerCrashed);
    }

    private void Unsubscribe()
    {
        Messenger<string, int>.RemoveListener("ACTION_DONE", OnActionDone);
        Messenger.RemoveListener("MOVE_NEXT_LEVEL", OnMoveNextLevel);
        Messenger.RemoveListener("LOSE_TRIGGER_IS_REACHED", OnLoseTriggerIsReached);
        Messenger.RemoveListener("PAUSE_CLICKED", OnPauseClicked);
        Messenger.RemoveListener("PLAY_CLICKED", OnPlayClicked);
        Messenger.RemoveListener("PLAYER_CRASHED", OnPlayerCrashed);
    }

    private void OnPlayerCrashed()
    {
        MissionLose("loseCauseWreck");
    }

    /// <summary>
    /// Stopping the coroutine keeps countDownComplete, so OnPlayClicked restarts Countdown from the
    /// same percentage.
    /// </summary>
    private void OnPauseClicked()
    {
        if (countdownRoutine != null)
        {
            StopCoroutine(countdownRoutine);
            countdownRoutine = null;
        }
        if (countDownComplete < 100)
        {
            Managers.Instance.Audio.PauseCountdown();
        }
    }

    private void OnPlayClicked()
    {
        if (countDownComplete < 100)
        {
            countdownRoutine = StartCoroutine(Countdown());
        }
    }

    /// <summary>
    /// Example: with 5 missions and levelCurrent 7, the index is out of range, so testMission turns
    /// on and mission 0 is used; a null track has the same effect. The missions list must not be
    /// empty.
    /// </summary>
    private void SetMission()
    {
        Managers.Instance.Game.paused = false;
        submissionIndexCurrent = 0;
        missionIndexCurrent = Managers.Instance.Game.levelCurrent;
        if (missionIndexCurrent > missions.Count - 1)
        {
            testMission = true;
        }
        missionCurrent = testMission ? null : missions[missionIndexCurrent].track;
        if (missionCurrent == null)
        {
            testMission = true;
        }
        if (testMission)
        {
            missionIndexCurrent = 0;
            missionCurrent = missions[missionIndexCurrent].track;
        }
        submissionCurrent = missionCurrent.submissions[submissionIndexCurrent];
        Messenger<int>.Broadcast("MISSION_WAS_SET", missionIndexCurrent, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// A new player car is spawned for every submission. Regimes other than Bots, BotsTimer and
    /// Timer add neither a bot nor a timer. The cars are stopped and the countdown starts again
    /// from zero.
    /// </summary>
    private void SetSubmission()
    {
        progressOnSubmission = 0;
        SubMissionObjectsAtStart();
        Player();
        switch (submissionCurrent.regime)
        {
            case GameRegime.Bots:
                Bots();
                break;
            case GameRegime.BotsTimer:
                Bots();
                Timer();
                break;
            case GameRegime.Timer:
                Timer();
                break;
        }
        Controllers.Instance.RCC.StopRigidbodies(rigidCarActive);
        currentCountdown = startCountdown;
        countDownComplete = 0;
        countdownRoutine = StartCoroutine(Countdown());
    }

    /// <summary>
    /// Uses the first FollowTarget with that tag and no target yet; Array.Find returns null when no
    /// such free marker exists.
    /// </summary>
    private void MinimapMark(Transform target, string mapTag)
    {
        FollowTarget[] ObjectsFollows = FindObjectsOfType<FollowTarget>();
        FollowTarget MapTarget = Array.Find(ObjectsFollows, x => x.CompareTag(mapTag) && x.target == null);
        MapTarget.target = target;
    }

    /// <summary>
    /// The timer is rebuilt from the stored percentage, so a resume continues where a pause
    /// stopped; for example, 50% of 4 s starts it at 2 s.
    /// </summary>
    IEnumerator Countdown()
    {
        Messenger<bool>.Broadcast("COUNTDOWN_FINISHED", false, MessengerMode.DONT_REQUIRE_LISTENER);
        Managers.Instance.Audio.PlayCountdown();
        float timer = countdownDuration * countDownComplete / 100;
        while (countDownComplete < 100)
        {
            yield return null;
            timer += Time.deltaTime;
            countDownComplete = timer / countdownDuration * 100;
            // With startCountdown 3 and a 4 s countdown, the thresholds are 0, 1, 2 and 3 s, so 3,
            // 2, 1 and 0 are broadcast, at most one per frame, before the loop ends at 4 s.
            if ((startCountdown - currentCountdown) * countdownDuration / (startCountdown + 1) < timer)
            {
                Messenger<int>.Broadcast("COUNTDOWN", currentCountdown, MessengerMode.DONT_REQUIRE_LISTENER);
                currentCountdown--;
            }
        }
        Messenger<bool>.Broadcast("COUNTDOWN_FINISHED", true, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<int>.Broadcast("SUBMISSION_WAS_SET", submissionIndexCurrent, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Returns null when either the prefab or the spawn point is missing.
    /// </summary>
    private GameObject Spawn(GameObject prefab, Transform spawnPoint, string carName, string carTag)
    {
        if (prefab == null || spawnPoint == null)
        {
            return null;
        }
        GameObject makeVehicle = Instantiate(prefab, spawnPoint.position, spawnPoint.rotation);
        makeVehicle.name = carName;
        makeVehicle.tag = carTag;
        // Inactive children are included, so every collider carries the owner's tag.
        Collider[] cols = makeVehicle.GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].tag = carTag;
        }
        makeVehicle.SetActive(true);
        return makeVehicle;
    }

    /// <summary>
    /// Joins the current submission's waypoint groups into one route and gives it to the scene's
    /// RCC_AIWaypointsContainer.
    /// </summary>
    void Waypoints()
    {
        botWaypoints = new List<Transform>();
        RCC_AIWaypointsContainer container = FindObjectOfType(typeof(RCC_AIWaypointsContainer)) as RCC_AIWaypointsContainer;
        for (int i = 0; i < missionCurrent.submissions[submissionIndexCurrent].waypoints.Length; i++)
        {
            // GetComponentsInChildren returns the parent's own Transform first, so both loops skip
            // index 0. Example: for a parent with children A, B and C, the route gets A, B, C, or
            // C, B, A when the group is reversed. Deeper descendants are included too.
            Transform[] points = missionCurrent.submissions[submissionIndexCurrent].waypoints[i].parent.GetComponentsInChildren<Transform>(true);
            if (missionCurrent.submissions[submissionIndexCurrent].waypoints[i].reverse)
            {
                for (int j = points.Length - 1; j > 0; j--)
                {
                    botWaypoints.Add(points[j]);
                }
            }
            else
            {
                for (int j = 1; j < points.Length; j++)
                {
                    botWaypoints.Add(points[j]);
                }
            }
        }
        container.waypoints = botWaypoints;
    }

    void Timer()
    {
        Waypoints();
        restTime = submissionCurrent.timerAmount;
        // The timer of an earlier submission stops, so one timer counts the rest time.
        if (timerRoutine != null)
        {
            StopCoroutine(timerRoutine);
        }
        timerRoutine = StartCoroutine(TimerHandler());
    }

    /// <summary>
    /// Broadcasts the rest time once a second and subtracts a second only after the countdown has
    /// finished. Example: a timerAmount of 3 broadcasts 3, 2, 1 and 0, and the mission is lost when
    /// restTime reaches -1.
    /// </summary>
    IEnumerator TimerHandler()
    {
        WaitForSeconds wfs = new WaitForSeconds(1);
        while (restTime >= 0 & !stopTimer)
        {
            Messenger<float>.Broadcast("REST_TIMER", restTime, MessengerMode.DONT_REQUIRE_LISTENER);
            yield return wfs;
            if (countDownComplete >= 100)
            {
                restTime--;
            }
        }
        Controllers.Instance.Player.ControlPlayer(false);
        MissionLose("loseCauseTime");
    }

    /// <summary>
    /// No bot is spawned when the submission has no bot start point or the mission's bot has no
    /// model.
    /// </summary>
    void Bots()
    {
        if (submissionCurrent.positionStartBot == null)
        {
            return;
        }
        AISettings aiSettings = Resources.Load("Cars/AI Settings") as AISettings;
        GameMode playMode = Managers.Instance.Game.playMode;
        string botModel = missions[missionIndexCurrent].bot.model;
        if (string.IsNullOrEmpty(botModel))
        {
            return;
        }
        // The characteristic is taken from the AI Settings entry whose level equals the bot's
        // RCCSettings.
        CarCharacteristics characteristic = Array.Find(aiSettings.RCCSettings, x => x.level == missions[missionIndexCurrent].bot.RCCSettings).characteristic;
        // The daily challenge's bot races in its own model and characteristics.
        if (playMode == GameMode.DailyChallenge)
        {
            botModel = Managers.Instance.Game.dailyChallenge.model;
            characteristic = Managers.Instance.Game.dailyChallenge.characteristics;
        }
        // The name keeps the mission's RCCSettings even when the daily challenge has replaced the
        // model.
        string carName = "AI " + botModel + " " + missions[missionIndexCurrent].bot.RCCSettings;

        GameObject botPrefab = Controllers.Instance.Player.FindVehicle(botModel);
        botCurrent = Spawn(botPrefab, submissionCurrent.positionStartBot, carName, "Bot");
        Controllers.Instance.RCC.ApllyCharacteristic(botCurrent.GetComponent<RCC_CarControllerV3>(), characteristic);
        rigidCarActive.Add(botCurrent.GetComponent<Rigidbody>());
        Waypoints();
        RCC_AICarController aiController = botCurrent.AddComponent<RCC_AICarController>();
        aiController.nextWaypointPassRadius = missions[missionIndexCurrent].bot.AISettings.nextWaypointRadius;
        //Renderer color of bot
        MeshRenderer[] renderers = botCurrent.GetComponentsInChildren<MeshRenderer>();
        // Every mesh renderer of the bot gets the mission's bot material.
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = missions[missionIndexCurrent].bot.AISettings.material;
        }
    }

    private void Player()
    {
        string playerModel = Managers.Instance.Player.car;
        CarCharacteristics characteristic = Managers.Instance.Player.CalculateCarCharacteristic();
        string carName = "Player " + playerModel;
        GameObject playerPrefab = Controllers.Instance.Player.FindVehicle(playerModel);
        // If the chosen model has no prefab, the player controller's first vehicle is spawned
        // instead.
        GameObject playerCar = (playerPrefab == null) ? Spawn(Controllers.Instance.Player.vehicles[0], submissionCurrent.positionStartPlayer, carName, "Player") : Spawn(playerPrefab, submissionCurrent.positionStartPlayer, carName, "Player");
        Controllers.Instance.Player.SetPlayer(playerCar);
        Controllers.Instance.RCC.ApllyCharacteristic(playerCar.GetComponent<RCC_CarControllerV3>(), characteristic);
        // The rigidbody is read back from the player controller after SetPlayer.
        rigidCarActive.Add(Controllers.Instance.Player.player.GetComponent<Rigidbody>());
    }

    private void SendFps()
    {
        if (Managers.Instance.Game.levelCurrent == 1)
        {
            Messenger.Broadcast("SEND_FPS", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// The paused check makes only the first win or loss of a mission take effect.
    /// </summary>
    public void MissionCompleted()
    {
        if (Managers.Instance.Game.paused)
        {
            return;
        }
        Managers.Instance.Game.paused = true;
        stopTimer = true;
        SendFps();
        Controllers.Instance.Player.ControlPlayer(false);
        Managers.Instance.Audio.TurnOffGameSound();
        Managers.Instance.Audio.StopBackGroundMusic();
        Managers.Instance.Audio.PLayWinMusic();
        int reward;
        GameMode playMode = Managers.Instance.Game.playMode;

        // A daily challenge not yet won pays its own reward and is marked won.
        if (playMode == GameMode.DailyChallenge && Managers.Instance.Game.AvailableDayChall)
        {
            reward = Managers.Instance.Game.dailyChallenge.reward;
            Managers.Instance.Game.WinDailyChallenge();
        }
        else
        {
            reward = Managers.Instance.Economy.GetActionSum("Level Completed " + missionIndexCurrent.ToString());
            Managers.Instance.Economy.OnEconomyActionHappened("Level Completed " + missionIndexCurrent.ToString());
        }
        // The next level is unlocked only when the highest unlocked level is the one just won and
        // more levels exist.
        if (Managers.Instance.Game.levelCurrent == Managers.Instance.Game.levelMax && Managers.Instance.Game.levelMax < Managers.Instance.Game.LevelCount)
        {
            Managers.Instance.Game.IncreaseMaxLevel();
        }
        Messenger<int>.Broadcast("MISSION_WIN", reward, MessengerMode.DONT_REQUIRE_LISTENER);
        Managers.Instance.Ads.ShowAdvertisement(2f);
    }

    public void MissionLose(string causeKey)
    {
        if (Managers.Instance.Game.paused)
        {
            return;
        }
        Managers.Instance.Game.paused = true;
        Controllers.Instance.Player.ControlPlayer(false);
        stopTimer = true;
        SendFps();
        Managers.Instance.Audio.StopBackGroundMusic();
        Managers.Instance.Audio.TurnOffGameSound();
        Managers.Instance.Audio.PlayFailMusic();
        Messenger<string>.Broadcast("MISSION_LOSE", causeKey, MessengerMode.DONT_REQUIRE_LISTENER);
        Managers.Instance.Ads.ShowAdvertisement(2f);
    }

    /// <summary>
    /// Example: at index 2 with levelMax 5, the index becomes 3 and is stored as the current level.
    /// At index 5 the current level is reset instead.
    /// </summary>
    public void OnMoveNextLevel()
    {
        if (missionIndexCurrent < Managers.Instance.Game.levelMax)
        {
            Managers.Instance.Game.SetLevelCurrent(++missionIndexCurrent);
        }
        else 
        {
            Managers.Instance.Game.ResetLevelCurrent();
        }
    }

    /// <summary>
    /// The submission finishes only when the running sum equals progressToFinish exactly. Example:
    /// with a target of 3, the third +1 toggles the finish objects and then either wins the mission
    /// or sets up the next submission.
    /// </summary>
    public void ChangeMissionProgress(int param)
    {
        progressOnSubmission += param;
        if (progressOnSubmission == submissionCurrent.progressToFinish)
        {
            SubMissionObjectsAtFinish();
            if (submissionIndexCurrent == missionCurrent.submissions.Length - 1)
            {
                MissionCompleted();
            }
            else
            {
                submissionIndexCurrent++;
                submissionCurrent = missionCurrent.submissions[submissionIndexCurrent];
                SetSubmission();
            }
        }
    }

    private void OnActionDone(string key, int value)
    {
        if (submissionCurrent.key == key)
        {
            ChangeMissionProgress(value);
        }
    }

    private void OnLoseTriggerIsReached()
    {
        // A lose trigger gives an empty cause key, unlike a crash ("loseCauseWreck") or a timeout
        // ("loseCauseTime").
        MissionLose(string.Empty);
    }

    private void SubMissionObjectsAtStart()
    {
        SetObjects(submissionCurrent.startObjectsToDeactivate, false);
        SetObjects(submissionCurrent.startObjectsToActivate, true);
    }

    private void SubMissionObjectsAtFinish()
    {
        SetObjects(submissionCurrent.finishObjectsToDeactivate, false);
        SetObjects(submissionCurrent.finishObjectsToActivate, true);
    }

    /// <summary>
    /// Null entries are skipped, but the array itself must be non-null.
    /// </summary>
    private void SetObjects(GameObject[] gameobjects, bool enable)
    {
        for (int i = 0; i < gameobjects.Length; i++)
        {
            if (gameobjects[i] != null)
            {
                gameobjects[i].SetActive(enable);
            }
        }
    }
}
