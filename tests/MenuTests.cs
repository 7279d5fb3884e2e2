/*
 * Exercises the menu flow after a first run: level unlocking, garage browsing, buying and picking
 * a car, the rate-us and store buttons, and the animated menu scene. Most tests call SecondRun and
 * then click through the screens in the order a player would. After each step they read button
 * states, bar fills and labels.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// A UIToggle button holds one GameObject per visual state, and this reports whether the given
    /// state's object is active. In the level test, index 0 is the unlocked look and 1 the locked
    /// look.
    /// </summary>
    private static bool StateShown(string button, int state)
    {
        return ((UIToggle)Element(button, UIType.Button)).states[state].activeSelf;
    }

    [Fact]
    public void LevelsUpToTheMaximumAreUnlockedAndALevelButtonStartsItsLevel()
    {
        // With the maximum at 3, level 3 is pressable and shows state 0, while level 4 is not
        // pressable and shows only state 1.
        Managers.Instance.Data.SetLevelMax(3);
        SecondRun();
        Host.Click("Career");
        Host.Click("Car Selection");
        Assert.True(Pressable("Level 3"));
        Assert.True(StateShown("Level 3", 0));
        Assert.False(Pressable("Level 4"));
        Assert.True(StateShown("Level 4", 1));
        Assert.False(StateShown("Level 4", 0));

        Host.Click("Level 3");
        Host.Wait(2);
        // After the two-second load, missionIndexCurrent equals the number on the level button
        // clicked.
        Assert.Equal(3, Controllers.Instance.Missions.missionIndexCurrent);
    }

    [Fact]
    public void TheGarageWalksTheCarsInOrderWithTheirNamesBarsAndPrices()
    {
        SecondRun();
        Host.Click("Career");
        Assert.Equal("Bullet", Label("Garage Car Model"));
        Assert.False(Pressable("Car Show Previous"));
        Assert.True(Pressable("Car Show Next"));
        Assert.Equal("Go", Label("Car Selection", UIType.Button));
        // For the owned Bullet, both strength bars equal 0.985 times its saved strength parameter,
        // compared to four decimals. For the next car the current bar differs.
        float saved = Managers.Instance.Player.GetVizualParameterSaved("Bullet", "Strength");
        Assert.Equal(0.985f * saved, Fill("Strength Current"), 4);
        Assert.Equal(0.985f * saved, Fill("Strength Possible"), 4);

        // Cars come in the order Bullet, Tank, Rocket. Previous is disabled on the first car and
        // Next on the last, and an unowned car shows its price in place of Go, 3000 for Tank.
        Host.Click("Car Show Next");
        Assert.Equal("Tank", Label("Garage Car Model"));
        Assert.Equal("3000", Label("Car Selection", UIType.Button));
        Assert.NotEqual(0.985f * saved, Fill("Strength Current"), 4);
        Host.Click("Car Show Next");
        Assert.Equal("Rocket", Label("Garage Car Model"));
        Assert.False(Pressable("Car Show Next"));
        Host.Click("Car Show Previous");
        Assert.Equal("Tank", Label("Garage Car Model"));
    }

    [Fact]
    public void AnOwnedCarSelectedIsTheOnePlayedAndSaved()
    {
        SecondRun();
        Host.Click("Career");
        // The first Car Selection click on Tank opens a pop-up. After that pop-up is closed, a
        // second click reaches the level screen, so Tank can now be played.
        Host.Click("Car Show Next");
        Host.Click("Car Selection");
        Host.Click("Close Pop Up");
        Host.Click("Car Selection");
        Assert.True(Shown("Menu Levels", UIType.Screen));
        Host.Click("Level 1");
        Host.Wait(2);
        Assert.Equal("Player Tank", PlayerCar.name);
        // Restart reloads the game, and the saved car is still Tank.
        Restart();
        Assert.Equal("Tank", Managers.Instance.Player.car);
    }

    [Fact]
    public void RateUsIsOfferedOnceAndTheStoreAddressesOpenOrAreLoggedInADebugBuild()
    {
        // Across both visits to the main screen, the rate address may appear in the log only once,
        // so rate-us is offered a single time.
        SecondRun();
        Host.Click("Home");
        Host.Click("Start");
        Host.Click("Home");
        Host.Click("Free Games");
        string printed = Printed();
        Assert.Single(Regex.Matches(printed, "market://details\\?id=com.pelnedex.convoy"));
        Assert.Contains("[url] market://search?q=pub:Nuclear+Jump", printed);

        // In a debug build the Free Games button also logs the company name.
        Debug.isDebugBuild = true;
        Host.Click("Free Games");
        Assert.Contains("[log] Company name: Nuclear+Jump", Printed());
    }

    [Fact]
    public void TheMenuScenePiecesTurnTheCameraScaleTheLogoAndOpenTheirAddress()
    {
        // Between the two one-second samples the showcase camera moves, yet it stays at a distance
        // of 10 from the world origin.
        Transform camera = GameObject.Find("Showcase Camera").transform;
        Host.Wait(1);
        Vector3 before = camera.position;
        Host.Wait(1);
        Assert.NotEqual(before.ToString(), camera.position.ToString());
        Assert.Equal(10, camera.position.magnitude, 3);

        // The logo is expected at x scale 2.7 and local y 270.
        Transform logo = GameObject.Find("Logo").transform;
        Assert.Equal(2.7f, logo.localScale.x, 3);
        Assert.Equal(270, logo.localPosition.y, 3);

        Host.Click("Privacy Policy");
        Assert.Contains("[url] https://pelnedex.com/privacy", Printed());
    }
}
