/*
 * Drives the main-menu reward video through the command runner and checks the coins it pays by
 * unlocked difficulty. The offer shows the amount, Yes plays the video to the end, a second later
 * the screen shows the new total, and relaunching from the same save folder proves the coins were
 * saved.
 */
using System.IO;
using Xunit;

public class AdTests
{
    // Reward video from the main menu: confirm, the video plays to the end, the coins by unlocked difficulty.
    [Theory]
    [InlineData(false, false, 100)]
    [InlineData(true, false, 200)]
    [InlineData(true, true, 300)]
    public void RewardBasedVideoGivesCoinsByUnlockedDifficulty(bool medium, bool hard, int coins)
    {
        var folder = SaveGameTests.Launch();
        SaveGameTests.Data.MediumDifficultyUnlocked = medium;
        SaveGameTests.Data.HardDifficultyUnlocked = hard;

        Runner.Execute("click RewardVideo");
        // The amount may appear in the click's own output or in the screen dump, so both are
        // searched.
        Assert.Contains(coins + " coins", Runner.Output + ScreenText());
        Runner.Execute("click Yes");
        Assert.Contains("Ads: reward based video played to the end", Runner.Output);
        Runner.Execute("wait 1");
        Assert.Contains("coins " + coins, ScreenText());

        SaveGameTests.Launch(folder);
        Assert.Equal(coins, SaveGameTests.Data.Coin);
    }

    private static string ScreenText()
    {
        Runner.Execute("screen");
        return Runner.Output;
    }
}
