/*
 * Checks that the save file written in the persistent data folder survives a relaunch, that edits
 * made outside the game mark it hacked until undone, and how the two reset methods treat the data.
 * Launch builds the scene on a given or new temp folder and returns that folder, so a test can
 * edit the JSON and relaunch on the same save.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveGameTests
{
    internal static SaveGameData Data => SaveGameController.Instance.SaveGameData;

    // The game scene as the program builds it, on a save folder (a fresh one by default).
    internal static string Launch(string folder = null)
    {
        // ??= stores the new temp folder back into folder, so the same path is both used and
        // returned.
        Application.persistentDataPath = folder ??= Directory.CreateTempSubdirectory("save").FullName;
        GameScene.Build();
        Runner.Execute("wait 0.5");
        return folder;
    }

    [Fact]
    public void SaveRoundTrip()
    {
        var folder = Launch();
        Assert.True(File.Exists(Path.Combine(folder, "SaveGame.json")));
        Data.Coin = 250;
        Data.HighScore = 40;
        Data.NumberOfWalls = 2;
        Data.SoundEffectsVolume = 0.3f;
        Data.MediumDifficultyUnlocked = true;
        // The edits are written out before the relaunch reads them back.
        SaveGameController.Instance.SaveGame();

        Launch(folder);
        Assert.False(SaveGameController.Instance.Hacked);
        Assert.Equal((250, 40, 2, 0.3f, true), (Data.Coin, Data.HighScore, Data.NumberOfWalls, Data.SoundEffectsVolume, Data.MediumDifficultyUnlocked));
    }

    // A value changed by hand, or a file that is no longer a save: hacked, the Hacked info shows,
    // and the game does not write over the file (it stays hacked until changed back).
    [Theory]
    [InlineData("\"Coin\": 5,", "\"Coin\": 99999,")]
    [InlineData("{", "")]
    public void ChangedSaveIsHacked(string text, string changedText)
    {
        var folder = Launch();
        Data.Coin = 5;
        SaveGameController.Instance.SaveGame();
        var path = Path.Combine(folder, "SaveGame.json");
        var original = File.ReadAllText(path);
        // The first case changes only the coin value; the second removes every opening brace, so
        // the file no longer reads as a save.
        File.WriteAllText(path, original.Replace(text, changedText));

        Launch(folder);
        Assert.True(SaveGameController.Instance.Hacked);
        Runner.Execute("screen");
        Assert.Contains("The game was hacked!", Runner.Output);
        // Saving while hacked leaves the edited file in place, so the next launch is still hacked.
        SaveGameController.Instance.SaveGame();
        Launch(folder);
        Assert.True(SaveGameController.Instance.Hacked);

        // Putting back the exact text the game wrote clears the hacked state and loads 5 coins
        // again.
        File.WriteAllText(path, original);
        Launch(folder);
        Assert.False(SaveGameController.Instance.Hacked);
        Assert.Equal(5, Data.Coin);
    }

    [Fact]
    public void NewGameResetAndResetGame()
    {
        Launch();
        Data.Score = 70;
        Data.HighScore = 90;
        Data.Coin = 30;
        Data.NumberOfArrows = 1;
        Data.TutorialOn = false;
        Data.BackgroundMusicVolume = 0.2f;
        Data.HardDifficultyUnlocked = true;

        // NewGameReset clears the round score only; high score, coins, arrows and the tutorial
        // setting are kept.
        Data.NewGameReset();
        Assert.Equal((0, 90, 30, 1, false), (Data.Score, Data.HighScore, Data.Coin, Data.NumberOfArrows, Data.TutorialOn));

        Data.ResetGame();
        // Comparing as JSON checks every serialized field against a new SaveGameData, including
        // HardDifficultyUnlocked.
        Assert.Equal(JsonUtility.ToJson(new SaveGameData()), JsonUtility.ToJson(Data));
        Assert.Equal((0, true, true, 1f, 1f), (Data.HighScore, Data.TutorialOn, Data.VibrateOn, Data.BackgroundMusicVolume, Data.SoundEffectsVolume));
    }
}
