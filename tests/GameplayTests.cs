/*
 * Drives the in-level HUD, crash, surface splash, pause and game-button flows and checks what
 * becomes visible: labels, fills, image alpha, audio mute, time scale and printed log lines. Each
 * test starts a level with StartGame at an index or with StartFirstLevel, advances time with
 * Host.Wait and then asserts the UI at that moment. The waits and the expected values are
 * therefore tied together: changing one means changing the other.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>
    /// Reads the alpha of the Image on the named image element; 0 means the overlay has faded out
    /// and values near 1 mean it is fully showing.
    /// </summary>
    private static float Alpha(string image)
    {
        return Element(image, UIType.Image).GetComponent<Image>().color.a;
    }

    [Fact]
    public void TheHudCountsDownAndShowsTheTimerAndTheNitroGauge()
    {
        // Waits add up from the StartGame call: at 0.9 s the countdown shows 3, at 2.9 s it shows
        // 1, and at 3.9 s it shows GO while the timer still reads its full 00:30.
        Managers.Instance.Game.StartGame(2);
        Host.Wait(0.9f);
        Assert.Equal("3", Label("Countdown"));
        Host.Wait(2);
        Assert.Equal("1", Label("Countdown"));
        Host.Wait(1);
        Assert.Equal("GO", Label("Countdown"));
        Assert.Equal("00:30", Label("Mission Timer", UIType.Timer));
        Host.Wait(1);
        // One second after GO the countdown label is hidden; two seconds after that the mission
        // timer has dropped to 00:28.
        Assert.False(Shown("Countdown"));
        Host.Wait(2);
        Assert.Equal("00:28", Label("Mission Timer", UIType.Timer));

        // NoS is set straight on the player's car controller; the short wait lets the HUD update
        // before the gauge is read, and the fill is compared to three decimals.
        PlayerCar.GetComponent<RCC_CarControllerV3>().NoS = 55;
        Host.Wait(0.1f);
        Assert.Equal(0.5f, Fill("Nitro Fill"), 3);
    }

    [Fact]
    public void AHardHitWrecksTheCarAndASoftOneDoesNot()
    {
        StartFirstLevel();
        // A hit of 15 stays below the wreck point, so neither the lose panel nor the crash splat
        // appears.
        Host.Hit(15);
        Assert.False(Shown("Lose"));
        Assert.False(Shown("Splat Crash", UIType.Image));
        // The strength upgrade of Bullet is raised to 4 before the next hits, so a 35 hit is
        // absorbed while a 45 hit still wrecks the car.
        Managers.Instance.Player.GetCarSettings("Bullet").upgrades.strength = 4;
        Host.Hit(35);
        Assert.False(Shown("Lose"));
        Host.Hit(45);
        Assert.True(Shown("Splat Crash", UIType.Image));
        Assert.Equal("Your car is wrecked", Label("Lose Cause"));
        // A wreck mutes the game sound, and Restart has to unmute it.
        Assert.True(Managers.Instance.Audio.gameSound.mute);
        Host.Click("Restart");
        Assert.False(Managers.Instance.Audio.gameSound.mute);
    }

    [Fact]
    public void MudSplatsAndFadesAndWaterSplashes()
    {
        StartFirstLevel();
        // Entering Mud plays the mud sound. 0.2 s later the mud splat is fully opaque while the
        // water splat stays at 0, and two seconds after that the mud splat has faded back to 0.
        Host.Trigger("OnTriggerEnter", "Mud");
        Assert.Contains("[sound] Game Sound: play mud", Printed());
        Host.Wait(0.2f);
        Assert.True(Alpha("Splat Mud") > 0.99f);
        Assert.Equal(0, Alpha("Splat Water"));
        Host.Wait(2);
        Assert.Equal(0, Alpha("Splat Mud"));

        // Water uses its own Splat Water image, carrying the water splash sprite.
        Host.Trigger("OnTriggerEnter", "Water");
        Host.Wait(0.2f);
        Assert.True(Alpha("Splat Water") > 0.99f);
        Assert.Equal("water splash", Element("Splat Water", UIType.Image).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ADebugBuildShowsTheLevel()
    {
        // Debug.isDebugBuild is set before the level starts so that the Current Level label shows
        // 1.
        Debug.isDebugBuild = true;
        StartFirstLevel();
        Assert.Equal("1", Label("Current Level"));
    }

    [Fact]
    public void PauseHoldsTimeSoundHudAndCountdownAndPlayResumesThem()
    {
        // The pause comes two seconds in, while the countdown is still running. With time scale at
        // 0, the countdown label must stay the same across the three-second wait.
        Managers.Instance.Game.StartGame(2);
        Host.Wait(2);
        Host.Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("[sound] Countdown: pause countdown", Printed());
        Assert.True(Managers.Instance.Audio.gameSound.mute);
        Assert.Equal(0, Element("HUD", UIType.Screen).GetComponent<CanvasGroup>().alpha);
        string countdown = Label("Countdown");
        Host.Wait(3);
        Assert.Equal(countdown, Label("Countdown"));

        // Settings opened from pause moves the state to GameSettings. Closing it must go back to
        // GamePause with the pause panel shown, not resume play.
        Host.Click("Settings");
        Assert.Equal(GameStates.GameSettings, Managers.Instance.Game.state);
        Host.Click("Close Settings");
        Assert.Equal(GameStates.GamePause, Managers.Instance.Game.state);
        Assert.True(Shown("Pause"));

        // After Play the HUD returns, and five more seconds bring the timer to 00:28. The paused
        // stretch is not counted: 2 s before the pause plus 5 s after it gives about the same
        // reading as the HUD test.
        Host.Click("Play");
        Assert.Contains("[sound] Countdown: resume countdown", Printed());
        Assert.Equal(1, Element("HUD", UIType.Screen).GetComponent<CanvasGroup>().alpha);
        Host.Wait(5);
        Assert.Equal("00:28", Label("Mission Timer", UIType.Timer));
    }

    [Fact]
    public void TheGameButtonsChangeTheCameraOpenTheStoreAndShowAds()
    {
        StartFirstLevel();
        // One Camera click sets the camera to mode 1.
        Host.Click("Camera");
        Assert.Equal(1, Object.FindObjectOfType<RCC_Camera>().cameraMode);
        Host.Click("Pause");
        // Each store and ad button is clicked from the pause panel; only the log lines they print
        // are checked below.
        foreach (string button in new[] { "Free Games", "Rate Us", "Interstitial", "Skippable Video", "Rewarded Video", "Non Skippable Video" })
        {
            Host.Click(button);
        }
        string printed = Printed();
        Assert.Contains("[url] market://search?q=pub:Nuclear+Jump", printed);
        Assert.Contains("[url] market://details?id=com.pelnedex.convoy", printed);
        foreach (string ad in new[] { "interstitial", "skippable video", "rewarded video", "non-skippable video" })
        {
            // The trailing newline makes each check match a whole log line, not just its start.
            Assert.Contains("[ad] " + ad + "\n", printed);
        }
    }

    /// <summary>
    /// Test-only component that records the last value passed to ReachCorrectZone, so the zone's
    /// message to the player car can be observed.
    /// </summary>
    private class ZoneReceiver : MonoBehaviour
    {
        public bool inZone;

        private void ReachCorrectZone(bool reached)
        {
            inZone = reached;
        }
    }

    [Fact]
    public void TheCameraGetsItsCullDistancesAndTheCorrectZoneTellsTheCarIfItIsIn()
    {
        StartFirstLevel();
        // Layer 8 is expected to have a cull distance of 300 on the scene camera.
        Assert.Equal(300, Object.FindObjectOfType<Camera>().layerCullDistances[8]);
        // The first enter happens before any receiver is added, so a car without a
        // ReachCorrectZone handler must be tolerated. After that, entering sets inZone and exiting
        // clears it.
        Host.Trigger("OnTriggerEnter", "Correct Zone");
        ZoneReceiver receiver = PlayerCar.AddComponent<ZoneReceiver>();
        Host.Trigger("OnTriggerEnter", "Correct Zone");
        Assert.True(receiver.inZone);
        Host.Trigger("OnTriggerExit", "Correct Zone");
        Assert.False(receiver.inZone);
    }
}
