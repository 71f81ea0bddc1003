/*
 * Drives the built game scene through text commands and checks the printed screen text and the
 * save data, one test per feature. Launch points the persistent data path at a save folder,
 * rebuilds the scene and waits half a second. Round adds a tutorial-free start of an Easy or
 * chosen round on top of Launch. Run executes commands in order, appends a final screen command
 * and joins each command's output, so assertions see everything printed along the way, ending with
 * the current screen. Tests share static save data and scene state, so each one begins with Launch
 * or Round. Get reads non-public fields by reflection for values the screen text does not print.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game (scene `game`): one test per job G1-G20, through the scene as the program builds it.
public class GameTests
{
    /// <summary>
    /// Evaluated on each access, so it follows whatever SaveGameController.Instance is at that
    /// moment, for example after Launch rebuilds the scene.
    /// </summary>
    internal static SaveGameData Data => SaveGameController.Instance.SaveGameData;

    /// <summary>
    /// Searched for in the scene on each access; FindObjectOfType yields null when no
    /// PlayerController exists.
    /// </summary>
    internal static PlayerController Player => UnityEngine.Object.FindObjectOfType<PlayerController>();

    // The game scene on a save folder (a fresh one by default), past its first frames: what they printed.
    internal static string Launch(string folder = null)
    {
        // Passing the folder from an earlier Launch reloads that save; without one, a new temp
        // subdirectory gives the test an empty save folder.
        Application.persistentDataPath = folder ?? Directory.CreateTempSubdirectory("game").FullName;
        GameScene.Build();
        // Half a second of frames lets startup run before the caller checks what was printed; the
        // returned text is the output of this wait.
        Runner.Execute("wait 0.5");
        return Runner.Output;
    }

    // An Easy round without the tutorial, past its intro (the first enemy walks in from the left).
    internal static void Round(string difficulty = "Easy")
    {
        Launch();
        // Set after Launch but before Play, so the round skips the tutorial pages that G12 shows
        // pausing the game.
        Data.TutorialOn = false;
        // The 2.5 second wait matches G3, where the first enemy is at x -10.5 after 0.9 plus 1.6
        // seconds.
        Run("click Play", "click " + difficulty, "wait 2.5");
    }

    // Runs the commands, then `screen`: all they printed.
    internal static string Run(params string[] commands)
    {
        // Append adds screen as the last command, and Select is lazy, so Concat runs each command
        // in turn and reads Runner.Output straight after it. Run() with no commands therefore just
        // prints the screen.
        return string.Concat(commands.Append("screen").Select(x =>
        {
            Runner.Execute(x);
            return Runner.Output;
        }));
    }

    internal static T Get<T>(object target, string field)
    {
        // Climbs from the runtime type through its base types, because GetField with these flags
        // does not return private fields declared on a base class.
        for (var type = target.GetType(); ; type = type.BaseType)
        {
            var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);

            if (info != null)
            {
                // The object is unboxed by the cast, so T must be the field's exact type, such as
                // float for _health.
                return (T)info.GetValue(target);
            }
        }
    }

    [Fact]
    public void G1_LaunchShowsMainMenuAndHackedSaveLocksTheGame()
    {
        // The launch output is kept for the analytics check, since the later Run() only holds what
        // the screen command prints.
        var launch = Launch();
        var folder = Application.persistentDataPath;
        Assert.Contains("Analytics: GameLaunch", launch);
        Assert.Contains("UI: MainMenu", Run());
        // The first launch writes a save file even though nothing has changed yet.
        Assert.True(File.Exists(Path.Combine(folder, "SaveGame.json")));

        var path = Path.Combine(folder, "SaveGame.json");
        // Raising the coin count from 0 to 500 by editing the text, not through the game, makes
        // the next launch on this folder treat the save as hacked.
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"Coin\": 0", "\"Coin\": 500"));
        Launch(folder);
        // With the save hacked, OK and Middleground refuse clicks, and after Escape the Info panel
        // with the Hacked title is still on screen.
        var screen = Run("click OK", "click Middleground", "key Escape");
        Assert.Contains("Button OK is not interactable", screen);
        Assert.Contains("Button Middleground is not interactable", screen);
        Assert.Contains("UI: Info", screen);
        Assert.Contains("Title: Hacked", screen);
    }

    [Fact]
    public void G2_MediumNeedsTheUnlockScoreThenStarts()
    {
        Launch();
        // The unlock is checked against the saved high score, so a fresh save with no score is
        // refused.
        Assert.Contains("You must have received a minimum score of at least 100 to unlock medium difficulty!", Run("click Play", "click Medium"));
        // A high score of exactly 100 meets the threshold; the tutorial is still on, so choosing
        // Medium opens the Tutorial panel.
        Data.HighScore = 100;
        Assert.Contains("UI: Tutorial", Run("click OK", "click Medium"));
        Assert.Equal(GameController.Difficulty.Medium, GameController.Instance.CurrentDifficulty);
    }

    [Fact]
    public void G3_RoundIntroSpawnsFightsKillsAndWalks()
    {
        Launch();
        Data.TutorialOn = false;
        // At 0.9 seconds the intro text is still showing; by 2.5 seconds in total the first enemy
        // has entered on the left at x -10.5.
        Assert.Contains("shows: Rock! Paper!", Run("click Play", "click Easy", "wait 0.9"));
        var screen = Run("wait 1.6");
        Assert.Contains("enemies: 1 | x -10.5", screen);

        // After 5 seconds the enemy has reached the hero, and a short touch at (200, 100) is
        // followed by 1.5 seconds for the fight to finish.
        screen = Run("wait 5", "touch 200 100", "release", "wait 1.5");
        // One kill adds 10 to the score and 10 to experience, out of 50, and the hero is still at
        // 100 health.
        Assert.Contains("score 10 | coins 0 | health 100", screen);
        Assert.Contains("experience 10/50", screen);
        // The next enemy stands at x 3.5 as Scissors, which the hero's starting Rock beats, hence
        // PlayerAdvantage.
        Assert.Contains("x 3.5 Scissors PlayerAdvantage", screen);

        // Holding the touch for 2.5 seconds walks the hero left to x -7.6; the camera follows to x
        // -7.0 with background tiles at -10, 0 and -20.
        screen = Run("touch 200 100", "wait 2.5", "release");
        Assert.Contains("x -7.6 facing left", screen);
        Assert.Contains("camera x -7.0 | background tiles at -10 0 -20", screen);

        // Walking on into the next enemy: the hero stops at it, they fight, and he walks on once it is dead.
        screen = Run("touch 200 100", "wait 2.5");
        // The fight with a Neutral Rock enemy costs 5 health, and the hero stops at x -12.8, short
        // of the enemy at x -13.7.
        Assert.Contains("health 95", screen);
        Assert.Contains("x -12.8 facing left", screen);
        Assert.Contains("x -13.7 Rock Neutral", screen);
        // 1.5 seconds more kills the enemy (score 20), and with the touch still held the hero
        // walks on to x -16.5.
        screen = Run("wait 1.5");
        Assert.Contains("score 20", screen);
        Assert.Contains("x -16.5 facing left", screen);
    }

    [Fact]
    public void G4_ToggleCyclesSignAndEnemyAdvantage()
    {
        Round();
        // The toggle shows the sign it switches to next, cycling Rock, Paper, Scissors and back to
        // Rock.
        Assert.Contains("sign Rock | toggle shows Paper", Run());
        var screen = Run("click Toggle");
        Assert.Contains("sign Paper | toggle shows Scissors", screen);
        // Against the Scissors enemy, Paper loses, so the advantage passes to the enemy; back at
        // Rock it returns to the player.
        Assert.Contains("Scissors EnemyAdvantage", screen);
        Assert.Contains("sign Scissors | toggle shows Rock", Run("click Toggle"));
        screen = Run("click Toggle");
        Assert.Contains("sign Rock | toggle shows Paper", screen);
        Assert.Contains("Scissors PlayerAdvantage", screen);
    }

    [Fact]
    public void G5_SuperchargeGrowsAndBoostsForAWhile()
    {
        Round();
        // Four gains of 10 bring experience to 40 of 50; after 0.6 seconds the bar has reached
        // 40/50 = 0.80.
        Run(Enumerable.Repeat("send Player IncreaseExperience", 4).ToArray());
        Assert.Contains("experience 40/50 (bar 0.80)", Run("wait 0.6"));
        // The fifth gain fills the bar and starts the supercharge: battle cry, hero scaled to 1.5
        // and damage doubled from 10 to 20.
        var screen = Run("send Player IncreaseExperience", "wait 1");
        Assert.Contains("Audio: play BattleCry", screen);
        Assert.Contains("experience Supercharge Active! (bar 1.00)", screen);
        Assert.Contains("scale 1.50, damage 20", screen);
        Assert.Contains("shows: Supercharge!", screen);
        // The supercharge text has shrunk to nothing a second later while the boost itself is
        // still running.
        Assert.Contains("SuperchargeText scale 0.00", Run("wait 1"));
        // Five more seconds ends the boost; experience restarts at 0 and scale and damage return
        // to 1 and 10.
        screen = Run("wait 5");
        Assert.Contains("experience 0/50 (bar 0.00)", screen);
        Assert.Contains("scale 1.00, damage 10", screen);
    }

    [Fact]
    public void G6_ArrowsWallsAndNuke()
    {
        Launch();
        Data.TutorialOn = false;
        // Saved counts of 1 arrow and 1 wall are set before Play, yet the round's buttons show 5
        // arrows and 2 walls.
        Data.NumberOfArrows = 1;
        Data.NumberOfWalls = 1;
        var screen = Run("click Play", "click Easy", "wait 2.5");
        Assert.Contains("buttons: Pause, Nuke, Toggle, Shoot, Wall | arrows 5 | walls 2", screen);

        // Shooting switches the weapon to the bow, spends one arrow and spawns one Arrow object.
        screen = Run("touch 200 100", "release", "wait 2", "click Shoot", "wait 0.3");
        Assert.Contains("weapon Bow", screen);
        Assert.Contains("arrows 4", screen);
        Assert.Contains("spawned: 1 Arrow", screen);
        var enemy = UnityEngine.Object.FindObjectOfType<Enemy>();
        Run("wait 0.3");
        // 0.6 seconds after the shot the enemy is down to 10 health; _health is not printed, so it
        // is read through Get.
        Assert.Equal(10f, Get<float>(enemy, "_health"));
        // By 1.3 seconds after the shot the hero is back on his one-handed melee weapon and the
        // arrow is gone.
        screen = Run("wait 0.7");
        Assert.Contains("weapon Melee1H", screen);
        Assert.Contains("spawned: none", screen);

        // Placing a wall spends one of the two charges; 3 seconds later two enemies are on screen,
        // the nearest Scissors at x -2.3.
        screen = Run("click Wall", "wait 3");
        Assert.Contains("walls 1", screen);
        Assert.Contains("spawned: 1 Wall", screen);
        Assert.Contains("enemies: 2 | x -2.3 Scissors", screen);
        // The wall starts at 40 health, read from its non-public field.
        Assert.Equal(40f, Get<float>(UnityEngine.Object.FindObjectOfType<Wall>(), "_health"));
        // Nuke removes every enemy at once.
        Assert.Contains("enemies: 0", Run("click Nuke"));
    }

    [Fact]
    public void G7_CoinsAndPotions()
    {
        Round("Easy");
        // The same kill as in G3 plays the heal sound here; health is already full, so it stays at
        // 100.
        var screen = Run("wait 5", "touch 200 100", "release", "wait 1.5");
        Assert.Contains("Audio: play Heal", screen);
        Assert.Contains("health 100", screen);
        // A touch at (1700, 100) after the kill collects 2 coins, which reach the save data as
        // well as the screen.
        screen = Run("wait 1", "touch 1700 100", "release", "wait 2");
        Assert.Contains("Audio: play Coin", screen);
        Assert.Contains("coins 2 ", screen);
        Assert.Equal(2, Data.Coin);
    }

    [Fact]
    public void G8_DeathShowsGameOverAndItsButtons()
    {
        Round();
        // After 9 seconds of the round, 100 damage kills the hero from full health, and time then
        // runs at a quarter speed.
        var screen = Run("wait 9", "send Player DealDamage 100");
        Assert.Contains("score 10", screen);
        Assert.Contains("time x0.25", screen);
        // 4.5 seconds later the ad, the GameOver event and the GameOver panel appear, and the high
        // score takes the round's 10 since the fresh save held no score.
        screen = Run("wait 4.5");
        Assert.Contains("Ads: interstitial ad shown", screen);
        // The line break after GameOver makes the check match that exact event name and not a
        // longer one starting with it.
        Assert.Contains("Analytics: GameOver" + Environment.NewLine, screen);
        Assert.Contains("UI: GameOver", screen);
        Assert.Contains("ScoreText: Score: 10", screen);
        Assert.Contains("HighScoreText: High Score: 10", screen);
        Assert.Contains("UI: Shop", Run("click OpenShop"));
    }

    [Fact]
    public void G9_PauseHidesAndStopsBackResumesMainMenu()
    {
        Round();
        // Pausing hides the hero and sets time to 0, so the enemy is still at x -10.5 after a
        // second's wait.
        var screen = Run("click Pause", "wait 1");
        Assert.Contains("UI: Pause", screen);
        Assert.Contains("hero hidden", screen);
        Assert.Contains("enemies: 1 | x -10.5", screen);
        Assert.Contains("time x0", screen);
        // Escape resumes the round; a second later the enemy has moved 2 units, from -10.5 to
        // -8.5.
        screen = Run("key Escape", "wait 1");
        Assert.Contains("UI: Game", screen);
        Assert.Contains("hero shown", screen);
        Assert.Contains("enemies: 1 | x -8.5", screen);
        Assert.Contains("UI: Pause", Run("key Escape"));
        // Going back to the main menu from pause leaves no Enemy object in the scene.
        screen = Run("click MainMenu");
        Assert.Contains("UI: MainMenu", screen);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void G10_ShopBuysWithRisingPrices()
    {
        Launch();
        // Coins are set straight in the save data so that purchases can be afforded.
        Data.Coin = 100;
        var screen = Run("click Shop");
        Assert.Contains("Item0: Damage | 20 | Purchased: 0 | 25%", screen);
        Assert.Contains("Item3: Arrows | 50 | Purchased: 0 | 5", screen);
        // Buying item 0 costs its price of 20, leaving 80 coins, and its next price rises by 10 to
        // 30.
        screen = Run("click Buy0", "wait 0.5");
        Assert.Contains("Item0: Damage | 30 | Purchased: 1 | 25%", screen);
        Assert.Contains("coins 80", screen);
        // Info1 opens the armour upgrade's text, and the damage purchase count is stored in the
        // save data.
        Assert.Contains("Upgrade Armour", Run("click Info1"));
        Assert.Equal(1, Data.NumberOfDamageUpgrades);
    }

    [Fact]
    public void G11_OptionsSetVolumesAndTogglesAndResetGame()
    {
        Launch();
        var folder = Application.persistentDataPath;
        // The effects slider plays its click at the new volume of 0.25, so the change takes effect
        // at once.
        var screen = Run("click Options", "slide Music 0.5", "slide Effects 0.25", "toggle Vibrate", "toggle Tutorial");
        Assert.Contains("Music: 0.50", screen);
        Assert.Contains("Audio: play ButtonClick at volume 0.25", screen);
        Assert.Contains("Vibrate: off", screen);
        // With vibrate turned off, a vibrate call prints nothing from Handheld.
        Assert.DoesNotContain("Handheld", Run("click Back", "send GameController Vibrate"));

        // Relaunching on the same folder shows that the options were saved.
        Launch(folder);
        Assert.Equal((0.5f, 0.25f, false, false), (Data.BackgroundMusicVolume, Data.SoundEffectsVolume, Data.VibrateOn, Data.TutorialOn));
        Assert.Contains("Reset Game", Run("click Options", "click ResetGame"));
        // Confirming the reset restores the defaults: vibrate and tutorial on, music at full
        // volume.
        screen = Run("click Yes");
        Assert.Contains("UI: MainMenu", screen);
        Assert.True(Data.VibrateOn && Data.TutorialOn);
        Assert.Equal(1f, Data.BackgroundMusicVolume);
    }

    [Fact]
    public void G12_TutorialPagesOverAPausedGame()
    {
        Launch();
        // The tutorial is on in a fresh save, so the round opens on tutorial page 1 with time
        // stopped.
        var screen = Run("click Play", "click Easy", "wait 0.3");
        Assert.Contains("UI: Tutorial", screen);
        Assert.Contains("Page1: Touch left or right", screen);
        Assert.Contains("time x0", screen);
        // Each NextPage is followed by 0.6 seconds for the page change to show.
        Assert.Contains("Page2: Face an enemy", Run("click NextPage", "wait 0.6"));
        Assert.Contains("Page4: Kill enemies", Run("click NextPage", "wait 0.6", "click NextPage", "wait 0.6"));
        // Leaving the last page resumes the round, and after 2.5 seconds the first enemy is in.
        screen = Run("click NextPage", "wait 2.5");
        Assert.Contains("UI: Game", screen);
        Assert.Contains("enemies: 1", screen);
    }

    [Fact]
    public void G13_CreditsOpenTheirPages()
    {
        Launch();
        var screen = Run("click Credits", "click Studio", "click Social", "click RateGame");
        Assert.Contains("open URL https://store.example/developer?id=Sample+Studio", screen);
        Assert.Contains("open URL https://social.example/pg/Sample-Studio/about/", screen);
        Assert.Contains("open URL https://store.example/details?id=com.samplestudio.roshambo", screen);
        // Split yields one more piece than there are matches, so this counts 4 click sounds, one
        // for each of the four clicks including Credits.
        Assert.Equal(4, screen.Split("Audio: play ButtonClick").Length - 1);
    }

    [Fact]
    public void G14_CrossPromotionShowsAGameAndOpensItsPage()
    {
        Launch();
        var screen = Run("click CrossPromotion");
        Assert.Contains("GameName: Sample Dash", screen);
        screen = Run("click GetGame");
        Assert.Contains("open URL https://store.example/details?id=com.samplestudio.sampledash", screen);
        // Getting the game also closes the panel and returns to the main menu.
        Assert.Contains("UI: MainMenu", screen);
    }

    [Fact]
    public void G15_BackAtMainMenuAsksToExit()
    {
        Launch();
        Assert.Contains("Title: Exit Game", Run("key Escape"));
        Assert.Contains("UI: MainMenu", Run("click No"));
        Run("key Escape");
        // Confirming the exit makes Execute return false and prints the application quit.
        Assert.False(Runner.Execute("click Yes"));
        Assert.Contains("Application: quit", Runner.Output);
    }

    // G16 (reward video) is AdTests.RewardBasedVideoGivesCoinsByUnlockedDifficulty.

    [Fact]
    public void G17_GameControllerCalls()
    {
        Launch();
        var screen = Run("send GameController TakeScreenshotAndShare", "send GameController Vibrate", "send Demo ThirdDemoMethod");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Screenshot.png")));
        Assert.Contains("UnityPlayer.currentActivity.startActivity(android.content.Intent)", screen);
        Assert.Contains("FileProvider.getUriForFile(com.unity3d.player.UnityPlayer.currentActivity, com.samplestudio.roshambo.fileprovider, java.io.File)", screen);
        Assert.DoesNotContain("file://", screen);
        Assert.Contains("Intent.setType(image/png)", screen);
        Assert.Contains("Handheld: vibrate", screen);
        Assert.NotEqual(0f, Camera.main.transform.position.x);
        // The game's internet check has to agree with Unity's reachability value.
        Assert.Equal(Application.internetReachability != NetworkReachability.NotReachable, GameController.Instance.CheckInternetAvailability());

        Run("send GameController Freeze");
        Assert.Equal(0f, Time.timeScale);
        // string.Concat never returns null, so this always reads timeScale after 0.1 seconds, by
        // which time Freeze must have set it back to 1.
        Assert.Equal(1f, Run("wait 0.1") != null ? Time.timeScale : 0f);

        // Runner.Set blanks the iOS store URL so that the publish check has something to report.
        Runner.Set(GameController.Instance, "_iOSURL", "");
        Assert.Contains("Build Error - iOS store page URL not setup properly", Run("send GameController CheckStorePageURLsBeforePublish"));
        // The cross-promotion publish check finds nothing to report in the built scene.
        Assert.DoesNotContain("Build Error", Run("send UICrossPromotion CheckUICrossPromotionrBeforePublish"));
    }

    [Fact]
    public void G18_DebugOverlayShowsFpsAndExceptions()
    {
        Launch();
        // After a second of frames the FPS counter reads 60.
        Assert.Contains("Debug FPS (Top Left): FPS: 60", Run("wait 1"));
        // Sending Yes to the cross-promotion panel raises a NullReferenceException, which the
        // overlay shows and also writes to Debug.dat.
        var screen = Run("send UICrossPromotion Yes");
        Assert.Contains("Debug Screen (Bottom Left): NullReferenceException", screen);
        Assert.Contains("LogException: NullReferenceException", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Debug.dat")));

        // Clicking the overlay moves it from the bottom left to the bottom right.
        Run("click Debug Screen");
        Assert.Contains("Debug Screen (Bottom Right)", Run("wait 0.1"));

        // A second overlay removes itself, and logs nothing.
        UnityEngine.Object.Instantiate(GameObject.Find("DebugController"));
        // Lines are counted once the copy exists, so any lines it wrote would show up in the
        // difference.
        var lines = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "Debug.dat")).Length;
        Run("wait 0.1", "send UICrossPromotion Yes");
        // The exception adds exactly two lines to Debug.dat.
        Assert.Equal(lines + 2, File.ReadAllLines(Path.Combine(Application.persistentDataPath, "Debug.dat")).Length);
    }

    [Fact]
    public void G19_Animators()
    {
        Launch();
        // 0.7 seconds in, the menu animators are mid-cycle: title and Play recoloured, subtitle
        // faded, cross-promotion raised by 10 and the reward video button scaled to 1.1.
        var screen = Run("wait 0.7");
        Assert.Contains("Title colour #FFD700FF, Subtitle alpha 0.30, Play colour #FFFF00FF", screen);
        Assert.Contains("CrossPromotion position (0.00, 10.00, 0.00), RewardVideo scale 1.10", screen);
        // 0.2 seconds later the colours and alpha are back at their resting values.
        Assert.Contains("Title colour #FFFFFFFF, Subtitle alpha 1.00, Play colour #FFFFFFFF", Run("wait 0.2"));
        screen = Run("wait 1.2");
        Assert.Contains("Play colour #FFFF00FF, CrossPromotion position (0.00, 0.00, 0.00), RewardVideo scale 1.10", screen);
        // Display brings the supercharge text to full scale within 0.98 seconds, and a second
        // later it has shrunk to 0.
        Assert.Contains("SuperchargeText scale 1.00", Run("send SuperchargeText Display", "wait 0.98"));
        Assert.Contains("SuperchargeText scale 0.00", Run("wait 1"));

        var moved = new GameObject("Moved");
        moved.transform.position = new Vector3(1f, 2f, 5f);
        // An animator added to a new object with no settings leaves its position where it was.
        moved.AddComponent<TransformPositionAnimator>().StartAnimation();
        Run("wait 1");
        Assert.Equal(new Vector3(1f, 2f, 5f), moved.transform.position);

        // Round relaunches, so the paused text is looked up in the new scene.
        Round();
        var paused = GameObject.Find("PausedText").transform;
        Run("click Pause");
        var scale = paused.localScale.x;
        Run("wait 0.25");
        Assert.Equal(0f, Time.timeScale);
        // The paused text keeps animating while time is stopped at 0.
        Assert.NotEqual(scale, paused.localScale.x);
    }

    [Fact]
    public void G20_InspectorButtons()
    {
        Launch();
        Assert.Contains("demo", Run("send Demo FirstDemoMethod"));
        var lines = Run("send Demo SecondDemoMethod").Split('\n');
        // SecondDemoMethod prints 100 enemy names, each Weak, Medium or Hard Enemy.
        Assert.Equal(100, lines.Count(x => x == "Weak Enemy" || x == "Medium Enemy" || x == "Hard Enemy"));
        // The hide and display positions move the main menu panel to y 1500 and back to 0.
        Assert.Contains("UI: MainMenu (panel at (0.00, 1500.00)", Run("send UIMainMenu SetHidePosition"));
        Assert.Contains("UI: MainMenu (panel at (0.00, 0.00)", Run("send UIMainMenu SetDisplayPosition"));
        // Hiding all UI except the first leaves the difficulty select panel at its hidden
        // position, y 1500.
        Run("click Play", "wait 0.5", "send UIController HideAllUIExceptFirstUI");
        Assert.Contains("UI: DifficultySelect (panel at (0.00, 1500.00)", Run());
    }
}
