/*
 * Plays one daily challenge from the second menu screen through to its renewal. The menu text
 * names the bot from a list indexed by nameIndex, and the race spawns a bot of the challenge's
 * model at the lowest top speed of its range. Finishing adds the reward to the starting 5000 cash.
 * The challenge is then locked until the period ends, and a new, unwon challenge replaces it.
 */
using System;
using Xunit;

public class DailyChallengeTests : GameTest
{
    [Fact]
    public void TheChallengeIsPlayedAgainstItsBotWonPaidAndThenWaitsForTheNextPeriod()
    {
        SecondRun();
        DailyChallenge challenge = Managers.Instance.Game.dailyChallenge;
        string name = new[] { "Max", "Lena", "Viktor", "Olga", "Boris", "Nina", "Igor", "Dasha", "Pavel", "Katya" }[challenge.nameIndex];
        Assert.Equal("Beat " + name + " in the " + challenge.model + " and win " + challenge.reward + "!", Label("Daily Challenge Not Win Yet"));

        Host.Click("Button Daily Challenge");
        Host.Wait(5);
        UnityEngine.GameObject bot = Host.Named("Bot");
        Assert.StartsWith("AI " + challenge.model + " ", bot.name);
        Assert.Equal(challenge.characteristics.maximumSpeed.min, bot.GetComponent<RCC_CarControllerV3>().maxspeed);
        Finish();
        Assert.True(challenge.win);
        Assert.Equal(5000 + challenge.reward, Managers.Instance.Economy.money);
        Assert.Equal(challenge.reward.ToString(), Label("Reward Main"));

        Host.Click("Menu");
        Host.Wait(2);
        Assert.Equal("Challenge won! The next one comes in", Label("Daily Challenge Win"));
        Assert.False(Pressable("Button Daily Challenge"));
        Assert.Matches("^00:0[0-3]:\\d\\d$", Label("Timer Daily Challenge"));

        // The timer showed under four minutes left, so moving the generation time four minutes
        // back ends the period; the wait of just over a second lets the game notice and make the
        // new challenge.
        challenge.lastGenerated = DateTime.Now.AddMinutes(-4);
        Host.Wait(1.1f);
        Assert.True(Pressable("Button Daily Challenge"));
        Assert.False(Managers.Instance.Game.dailyChallenge.win);
        Assert.NotSame(challenge, Managers.Instance.Game.dailyChallenge);
    }
}
