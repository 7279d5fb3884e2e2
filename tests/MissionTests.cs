/*
 * Checks the mission lifecycle from loading through spawning, countdown, navigation, finishing and
 * losing to the buttons after a mission. Levels are started with the Start button, StartFirstLevel
 * or Play(n). The tests then fire zone triggers, move objects or set speed through Host, and read
 * the resulting UI, money and mission indices. Positions are compared as ToString text, so they
 * only have to match at the precision of that string form.
 */
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    /// <summary>
    /// Looks up the named object through Host and returns its world position.
    /// </summary>
    private static Vector3 Position(string name)
    {
        return Host.Named(name).transform.position;
    }

    [Fact]
    public void ALevelLoadsThroughTheLoadingScreenWithOneAdPastHalf()
    {
        // The loading screen shows first, and its progress fill must grow between two 0.1 s
        // samples. The level controllers appear only after about a further second, and exactly one
        // interstitial is logged.
        Host.Click("Start");
        Assert.True(Shown("Loading", UIType.Screen));
        Host.Wait(0.1f);
        float early = Fill("Loading Progress");
        Host.Wait(0.1f);
        Assert.True(Fill("Loading Progress") > early);
        Assert.True(Controllers.Instance == null);
        Host.Wait(1);
        Assert.True(Controllers.Instance != null);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Printed(), "\\[ad\\] interstitial"));
    }

    [Fact]
    public void ALevelPastTheTracksPlaysTheFirstTrack()
    {
        // Play(9) is past the last track and lands on mission index 0.
        Play(9);
        Assert.Equal(0, Controllers.Instance.Missions.missionIndexCurrent);
    }

    [Fact]
    public void TheMissionSpawnsTheCarsAndHoldsThemThroughTheCountdown()
    {
        // With acceleration upgrade 4 on Bullet, the spawned car's engine torque is expected to be
        // 2000.
        Managers.Instance.Player.GetCarSettings("Bullet").upgrades.acceleration = 4;
        Host.Click("Start");
        Host.Wait(1.5f);
        Assert.Contains("[sound] Countdown: play countdown", Printed());
        // At 1.5 s the countdown sound has played and the player sits exactly on Start Player. One
        // bot, AI Bullet 1, has been spawned with its top speed, waypoint pass radius and red
        // material, and four waypoints are set.
        Assert.Equal(Position("Start Player").ToString(), PlayerCar.transform.position.ToString());
        Assert.Equal(2000, PlayerCar.GetComponent<RCC_CarControllerV3>().engineTorque);
        GameObject bot = Host.Named("Bot");
        Assert.Equal("AI Bullet 1", bot.name);
        Assert.Equal(130, bot.GetComponent<RCC_CarControllerV3>().maxspeed);
        Assert.Equal(8, bot.GetComponent<RCC_AICarController>().nextWaypointPassRadius);
        Assert.Equal("Bot Red", bot.GetComponentInChildren<MeshRenderer>().material.name);
        Assert.Equal(4, Object.FindObjectOfType<RCC_AIWaypointsContainer>().waypoints.Count);
        // Both rigidbodies stay kinematic during the countdown so the cars cannot move. 3.5 s
        // later, 5 s after Start, both are released.
        Assert.True(PlayerCar.GetComponent<Rigidbody>().isKinematic);
        Assert.True(bot.GetComponent<Rigidbody>().isKinematic);

        Host.Wait(3.5f);
        Assert.False(PlayerCar.GetComponent<Rigidbody>().isKinematic);
        Assert.False(bot.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TheNavigatorWalksTheBotsRouteAndStopsOnTheEnd()
    {
        StartFirstLevel();
        // The navigator starts on WP 1 and steps to WP 2 once the Arrow reaches WP 1, turning the
        // Arrow as well. After the finish the navigator object is gone.
        Assert.Equal(Position("WP 1").ToString(), Position("Navigator").ToString());
        Host.Move("Arrow", "WP 1");
        Host.Wait(0.1f);
        Assert.Equal(Position("WP 2").ToString(), Position("Navigator").ToString());
        Assert.NotEqual(Quaternion.identity.ToString(), Host.Named("Arrow").transform.rotation.ToString());
        Finish();
        Assert.Null(GameObject.Find("Navigator"));

        // Five seconds into the level at index 3 the navigator sits on WP 4; at index 0 it sits on
        // Finish.
        Managers.Instance.Game.StartGame(3);
        Host.Wait(5);
        Assert.Equal(Position("WP 4").ToString(), Position("Navigator").ToString());
        Managers.Instance.Game.StartGame(0);
        Host.Wait(5);
        Assert.Equal(Position("Finish").ToString(), Position("Navigator").ToString());
    }

    [Fact]
    public void ReachingTheFinishWinsTheMissionOnce()
    {
        StartFirstLevel();
        Finish();
        // A Lose Zone trigger after the win must not change the result: Win Main stays shown and
        // Lose stays hidden.
        Host.Trigger("OnTriggerEnter", "Lose Zone");
        Assert.True(Shown("Win Main"));
        Assert.False(Shown("Lose"));
        // A first-level win pays 1000, taking money from the starting 5000 to 6000, and raises
        // levelMax from 1 to 2.
        Assert.Equal("1000", Label("Reward Main"));
        Assert.True(Shown("Next Level", UIType.Button));
        Assert.Equal(6000, Managers.Instance.Economy.money);
        Assert.Equal(2, Managers.Instance.Game.levelMax);
        Assert.Contains("[sound] Music: play win", Printed());
        // The interstitial is logged about two seconds after the win.
        Host.Wait(2.1f);
        Assert.Contains("[ad] interstitial", Printed());

        // At level 5 with levelMax already 5, a win shows no Next Level button and leaves levelMax
        // at 5.
        Managers.Instance.Data.SetLevelMax(5);
        Restart();
        Play(5);
        Finish();
        Assert.False(Shown("Next Level", UIType.Button));
        Assert.Equal(5, Managers.Instance.Game.levelMax);
    }

    [Fact]
    public void AStopFinishWinsOnlyWhenTheCarIsSlow()
    {
        Play(2);
        // At speed 50, staying in Finish Stop does not win. Only after the speed drops to 0 does
        // the next OnTriggerStay show Win Main.
        Host.Speed(50);
        Host.Move("Player", "Finish Stop");
        Host.Trigger("OnTriggerEnter", "Finish Stop");
        Host.Trigger("OnTriggerStay", "Finish Stop");
        Assert.False(Shown("Win Main"));
        Host.Speed(0);
        Host.Trigger("OnTriggerStay", "Finish Stop");
        Assert.True(Shown("Win Main"));
    }

    [Fact]
    public void ATwoPartTrackStartsItsSecondPartAtTheFirstFinish()
    {
        // Level 4 has two parts, and its first finish does not win. It removes Finish, sets
        // submission 1, moves the car to Start Player 2 and resets the timer to 00:40.
        Play(4);
        Finish();
        Assert.False(Shown("Win Main"));
        Assert.Null(GameObject.Find("Finish"));
        Assert.Equal(1, Controllers.Instance.Missions.submissionIndexCurrent);
        Assert.Equal(Position("Start Player 2").ToString(), PlayerCar.transform.position.ToString());
        Assert.Equal("00:40", Label("Mission Timer", UIType.Timer));
        // After 5 s the navigator is on the second route's first waypoint; after 9.5 s more, 14.5
        // s in all, the timer reads 00:30.
        Host.Wait(5);
        Assert.Equal(Position("WP2 1").ToString(), Position("Navigator").ToString());
        Host.Wait(9.5f);
        Assert.Equal("00:30", Label("Mission Timer", UIType.Timer));
        Finish("Finish 2");
        Assert.True(Shown("Win Main"));
    }

    [Theory]
    [InlineData("Lose Zone", null, "")]
    [InlineData("Cargo Zone", "Cargo", "")]
    [InlineData("Finish", "Bot", "Your rival was first")]
    public void AZoneOrTheRivalLosesTheMission(string zone, string tag, string cause)
    {
        StartFirstLevel();
        // Cargo loses by leaving its zone, so only the Cargo row uses OnTriggerExit. Only the
        // rival reaching Finish sets a cause text; the zones leave it empty. A later Finish must
        // not turn the loss into a win.
        Host.Trigger(tag == "Cargo" ? "OnTriggerExit" : "OnTriggerEnter", zone, tag);
        Assert.True(Shown("Lose"));
        Assert.Equal(cause, Label("Lose Cause"));
        Assert.Contains("[sound] Music: play fail", Printed());
        Finish();
        Assert.False(Shown("Win Main"));
    }

    [Fact]
    public void RunningOutOfTimeLoses()
    {
        Play(2);
        // After 30 s the mission is still running; 1.1 s more runs the time out and takes control
        // away from the player.
        Host.Wait(30);
        Assert.False(Shown("Lose"));
        Host.Wait(1.1f);
        Assert.Equal("Time is out", Label("Lose Cause"));
        Assert.False(PlayerCar.GetComponent<RCC_CarControllerV3>().canControl);
    }

    [Fact]
    public void AfterAMissionRestartMenuAndNextLevelDoWhatTheySay()
    {
        StartFirstLevel();
        Finish();
        // Next Level from level 1 loads index 2. Restart from pause keeps index 2 and puts time
        // scale back to 1, and Menu returns to the Mode screen.
        Host.Click("Next Level");
        Host.Wait(2);
        Assert.Equal(2, Controllers.Instance.Missions.missionIndexCurrent);
        Host.Click("Pause");
        Host.Click("Restart");
        Host.Wait(2);
        Assert.Equal(2, Controllers.Instance.Missions.missionIndexCurrent);
        Assert.Equal(1, Time.timeScale);
        Host.Click("Pause");
        Host.Click("Menu");
        Host.Wait(2);
        Assert.True(Shown("Mode", UIType.Screen));

        Managers.Instance.Game.StartGame(2);
        Host.Wait(2);
        // MoveNextLevel after StartGame(2) is expected to give mission index 0.
        Managers.Instance.Game.MoveNextLevel();
        Host.Wait(2);
        Assert.Equal(0, Controllers.Instance.Missions.missionIndexCurrent);
    }
}
