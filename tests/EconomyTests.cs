/*
 * Checks the garage's money rules from the career screen of a second run, where the owned Bullet
 * is shown and cash starts at 5000. It covers buying cars, upgrades paid at each click and then
 * kept by Confirm or refunded by Reject, the everyday gift, the rewarded video and the sums of
 * repeated economy actions. Each check reads the managers' state and the labels, bars and buttons
 * that GameTest finds by element name.
 */
using System;
using Xunit;

public class EconomyTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from its own fresh game at
    /// the career screen.
    /// </summary>
    public EconomyTests()
    {
        SecondRun();
        Host.Click("Career");
    }

    /// <summary>
    /// Reads the stored levels of a model; the Reject test shows they already change at each click,
    /// before Confirm.
    /// </summary>
    private static CarUpgrades Upgrades(string model)
    {
        return Managers.Instance.Player.GetCarSettings(model).upgrades;
    }

    [Fact]
    public void EnoughCashBuysACarAndTooLittleSaysSo()
    {
        // Next goes from Bullet to Tank; buying it takes 5000 down to 2000, so it costs 3000, and
        // the button then reads Go.
        Host.Click("Car Show Next");
        Host.Click("Car Selection");
        Assert.Equal(2000, Managers.Instance.Economy.money);
        Assert.True(Managers.Instance.Player.GetCarSettings("Tank").available);
        Assert.Equal("Congratulations! Tank is yours!", Label("Pop Up Text"));
        Assert.Equal("Go", Label("Car Selection", UIType.Button));

        // The Rocket comes next and costs more than the 2000 left, so cash and ownership stay as
        // they were.
        Host.Click("Car Show Next");
        Host.Click("Car Selection");
        Assert.Equal(2000, Managers.Instance.Economy.money);
        Assert.False(Managers.Instance.Player.GetCarSettings("Rocket").available);
        Assert.Equal("Not enough money", Label("Pop Up Text"));
    }

    [Fact]
    public void AConfirmedUpgradeIsPaidAndKept()
    {
        // The first level costs 500, paid at once; the button then shows the next level's price,
        // 1000.
        Host.Click("Upgrade Acceleration");
        Assert.Equal(4500, Managers.Instance.Economy.money);
        Assert.True(Shown("Confirm Upgrades", UIType.Panel));
        Assert.True(Fill("Acceleration Possible") > Fill("Acceleration Current"));
        Assert.Equal("1000", Label("Upgrade Acceleration"));

        Host.Click("Confirm");
        Assert.False(Shown("Confirm Upgrades", UIType.Panel));
        Assert.Equal(Fill("Acceleration Possible"), Fill("Acceleration Current"));
        // A restart reloads the save, so these checks prove the confirmed level and the spent cash
        // were stored.
        Restart();
        Assert.Equal(4500, Managers.Instance.Economy.money);
        Assert.Equal(1, Upgrades("Bullet").acceleration);
        Assert.Equal(1, Managers.Instance.Economy.GetAction("Upgrade Acceleration Bullet").level);
    }

    [Fact]
    public void ARejectedUpgradeGivesTheCashBackAndRestoresTheLevels()
    {
        float bar = Fill("Nitro Possible");
        // Two levels at 500 and 1000 take 1500, leaving 3500; Reject returns all of it and sets
        // moneyReturn back to 0.
        Host.Click("Upgrade Nitro");
        Host.Click("Upgrade Nitro");
        Assert.Equal(3500, Managers.Instance.Economy.money);
        Host.Click("Reject");
        Assert.Equal(5000, Managers.Instance.Economy.money);
        Assert.Equal(0, Upgrades("Bullet").nitro);
        Assert.Equal(bar, Fill("Nitro Possible"));
        Assert.Equal("500", Label("Upgrade Nitro"));
        Assert.Equal(0, Managers.Instance.Data.moneyReturn);
    }

    [Fact]
    public void AMaxedUpgradeShowsLevelMax()
    {
        // Four levels at 500, 1000, 1500 and 2000 spend exactly the 5000.
        for (int i = 0; i < 4; i++)
        {
            Host.Click("Upgrade Brakes");
        }
        Assert.Equal(0, Managers.Instance.Economy.money);
        UnityEngine.Transform brakes = Element("Upgrade Brakes", UIType.Button).transform;
        Assert.False(brakes.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Level Max", brakes.GetChild(1).name);
        Assert.True(brakes.GetChild(1).gameObject.activeSelf);
        Assert.False(Pressable("Upgrade Brakes"));
        Assert.Equal(4, Upgrades("Bullet").brakes);
    }

    [Fact]
    public void PendingUpgradesBlockSwitchingAndSelectingAndAnUnownedCarCantBeUpgraded()
    {
        // A pending Steering level keeps both Next and selecting from leaving Bullet in the
        // garage.
        Host.Click("Upgrade Steering");
        Host.Click("Car Show Next");
        Assert.Equal("Bullet", Label("Garage Car Model"));
        Assert.Equal("Confirm or cancel the upgrades first", Label("Pop Up Text"));
        Host.Click("Car Selection");
        Assert.True(Shown("Garage", UIType.Screen));

        // After Confirm the Tank shows, but it isn't owned, so its upgrade is refused and cash
        // stays at 4500.
        Host.Click("Confirm");
        Host.Click("Car Show Next");
        Host.Click("Upgrade Steering");
        Assert.Equal("Buy this car first", Label("Pop Up Text"));
        Assert.Equal(0, Upgrades("Tank").steering);
        Assert.Equal(4500, Managers.Instance.Economy.money);
    }

    [Fact]
    public void TheEverydayGiftPaysOnceThenShowsItsTimerUntilItIsDueAgain()
    {
        Assert.Equal("+500", Label("Gift Sum"));
        Host.Click("Gift");
        Assert.Equal(5500, Managers.Instance.Economy.money);
        Assert.Equal("Congratulations! You got 500!", Label("Pop Up Text"));
        Assert.False(Pressable("Gift"));
        // The timer starts just under 24 hours, so the gift comes once a day.
        Assert.Matches("^23:59:5\\d$", Label("Gift Timer", UIType.Timer));
        Host.Click("Gift");
        Assert.Equal(5500, Managers.Instance.Economy.money);

        // Moving the last claim a day back makes the gift due again, and the next one shows 750
        // instead of 500.
        Managers.Instance.Data.UpdateEconomyActionDaytime("Everyday Gift", DateTime.Now.AddDays(-1));
        Host.Wait(1.1f);
        Assert.True(Pressable("Gift"));
        Assert.Equal("+750", Label("Gift Sum"));
    }

    [Fact]
    public void TheRewardedVideoPaysOnceWithAPopUp()
    {
        Host.Click("Earn");
        Host.Wait(1);
        Assert.Contains("[ad] rewarded video", Printed());
        Assert.Equal(5200, Managers.Instance.Economy.money);
        Assert.Equal("Congratulations! You got 200!", Label("Pop Up Text"));
    }

    [Fact]
    public void ActionSumsStayAtTheLastOncePastTheEndAndACostTooHighChangesNothing()
    {
        ManagerEconomy economy = Managers.Instance.Economy;
        // The sums run 1000, 200, 200: past the end of the action's list the last sum repeats.
        for (int i = 0; i < 3; i++)
        {
            economy.OnEconomyActionHappened("Level Completed 1");
        }
        Assert.Equal(5000 + 1000 + 200 + 200, economy.money);
        Assert.Equal(200, economy.GetActionSum("Level Completed 1"));

        // With 100 cash the Strength upgrade costs too much, so both level and cash stay
        // unchanged.
        Managers.Instance.Data.UpdateCash(100);
        economy.OnEconomyActionHappened("Upgrade Strength Bullet");
        Assert.Equal(100, economy.money);
        Assert.Equal(0, economy.GetAction("Upgrade Strength Bullet").level);
        Assert.Equal("Not enough money", Label("Pop Up Text"));
    }
}
