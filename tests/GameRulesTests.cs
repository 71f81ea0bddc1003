/*
 * Checks game rules through the game scene, using GameTests' Launch, Round, Run, Data, Player and
 * Get, and Runner.Set to reach private fields. Covered: the advantage table and its values, enemy
 * hits by facing, difficulty unlocks, game-over messages, shop prices, back navigation,
 * per-difficulty scoring, death timing, health display, the tutorial and the debug log limits.
 * Most tests start a fresh launch or round, set saved data or private enemy state, then drive
 * runner commands and assert on the printed screen or on Data. The waits used give the intro and
 * the game-over screen time to pass.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests;
using Advantage = Enemy.AdvantageType;
using Selection = PlayerController.Selection;

// The rules the game's jobs rest on, through the game scene.
public class GameRulesTests
{
    // Rows: the player's sign (Rock, Paper, Scissors); columns: the enemy's. Easy: damage and defense by advantage.
    [Fact]
    public void AdvantageFollowsRockPaperScissorsWithTheDifficultysEnemyData()
    {
        Round();
        var enemy = Object.FindObjectOfType<Enemy>();
        var expected = new[,]
        {
            { Advantage.Neutral, Advantage.EnemyAdvantage, Advantage.PlayerAdvantage },
            { Advantage.PlayerAdvantage, Advantage.Neutral, Advantage.EnemyAdvantage },
            { Advantage.EnemyAdvantage, Advantage.PlayerAdvantage, Advantage.Neutral }
        };
        // Indexed by the advantage's enum value, so entries 0, 1 and 2 belong to the first three
        // members of Enemy.AdvantageType in declaration order.
        var damageAndDefense = new[] { (10f, 0.5f), (5f, 0.25f), (2f, 0f) };

        // Toggle is clicked in the loop's increment, after each row, so the player must start on
        // Rock for the rows to line up.
        for (var player = 0; player < 3; player++, Run("click Toggle"))
        {
            for (var sign = 0; sign < 3; sign++)
            {
                Runner.Set(enemy, "_currentSelection", (Selection)sign);
                enemy.CalculateAdvantage();
                Assert.Equal(expected[player, sign], enemy.CurrentAdvantageType);
                Assert.Equal(damageAndDefense[(int)expected[player, sign]], (Get<float>(enemy, "_damage"), Get<float>(enemy, "_defense")));
            }
        }

        Runner.Set(enemy, "_currentSelection", Selection.Rock);
        enemy.CalculateAdvantage();
        Runner.Set(enemy, "_takingDamage", true);
        enemy.TakeDamage();
        // The enemy's health of 20 takes a hit of 10 cut by its defense of 0.25: 20 − 10 × 0.75 =
        // 12.5.
        Assert.Equal(20f - 10f * (1f - 0.25f), Get<float>(enemy, "_health"));
    }

    // An enemy hits a hero facing it with its own damage, a hero's back with the next advantage's (double at its best).
    [Theory]
    [InlineData(Selection.Scissors, false, 2f)]
    [InlineData(Selection.Rock, false, 5f)]
    [InlineData(Selection.Paper, false, 10f)]
    [InlineData(Selection.Scissors, true, 5f)]
    [InlineData(Selection.Rock, true, 10f)]
    [InlineData(Selection.Paper, true, 20f)]
    public void EnemyDamageByAdvantageAndFacing(Selection sign, bool behind, float damage)
    {
        Round();
        var enemy = Object.FindObjectOfType<Enemy>();
        Runner.Set(enemy, "_currentSelection", sign);
        enemy.CalculateAdvantage();
        // Touching at (200, 100) and releasing turns the hero to face the enemy; wait 0 changes
        // nothing, leaving the hero's back to it.
        Run(behind ? "wait 0" : "touch 200 100", "release");

        // Steps at most 600 frames and stops at the first change of health, so exactly one hit is
        // measured.
        for (var i = 0; i < 600 && Get<float>(Player, "_health") == 100f; i++)
        {
            Engine.Step();
        }

        Assert.True(enemy.Attack);
        Assert.Equal(100f - damage, Get<float>(Player, "_health"));
    }

    /// <summary>
    /// Scores of 99 for Medium and 299 for Hard fall one short and show the Info screen; 300 opens
    /// Hard, which starts with the tutorial.
    /// </summary>
    [Theory]
    [InlineData("Medium", 99, "UI: Info")]
    [InlineData("Hard", 299, "UI: Info")]
    [InlineData("Hard", 300, "UI: Tutorial")]
    public void DifficultyUnlocksAtItsScore(string difficulty, int highScore, string ui)
    {
        Launch();
        Data.HighScore = highScore;
        Assert.Contains(ui, Run("click Play", "click " + difficulty));
    }

    // Game over shows the first of: shop enticement, Medium unlocked, Hard unlocked (each once: they are saved as shown).
    [Theory]
    [InlineData(100, 300, false, "You've collected 100 coins!")]
    [InlineData(0, 300, false, "You Have unlocked the Medium difficulty!")]
    [InlineData(0, 300, true, "You Have unlocked the Hard difficulty!")]
    [InlineData(0, 99, false, "UI: GameOver")]
    public void GameOverInfos(int coins, int highScore, bool mediumUnlocked, string text)
    {
        Round();
        Data.Coin = coins;
        Data.HighScore = highScore;
        Data.MediumDifficultyUnlocked = mediumUnlocked;
        // DealDamage 100 kills the hero and wait 4.5 lets game over appear; the row with 0 coins
        // and a high score of 99 meets no condition and shows the plain game over screen.
        Assert.Contains(text, Run("send Player DealDamage 100", "wait 4.5"));
    }

    /// <summary>
    /// From the rows: arrows cost 50 (50 left 0), a second wall 24 (50 left 26), an arrow damage
    /// upgrade 30 (100 left 70); refused buys leave the coins as they were, and upgrades need an
    /// arrow or wall first.
    /// </summary>
    [Theory]
    [InlineData(19, 0, 0, "Buy0", "The purchase failed, not enough coins!", 19)]
    [InlineData(100, 0, 0, "Buy4", "You must have purchased at least one arrow", 100)]
    [InlineData(100, 0, 0, "Buy6", "You must have purchased at least one wall", 100)]
    [InlineData(100, 1, 0, "Buy4", "Item4: Arrow Damage | 45 | Purchased: 1 | 50%", 70)]
    [InlineData(50, 0, 0, "Buy3", "Item3: Arrows | 24 | Purchased: 1 | 5", 0)]
    [InlineData(50, 0, 1, "Buy5", "Item5: Walls | 36 | Purchased: 2 | 2", 26)]
    public void ShopPricesAndRefusals(int coins, int arrows, int walls, string button, string text, int coinsLeft)
    {
        Launch();
        Data.Coin = coins;
        Data.NumberOfArrows = arrows;
        Data.NumberOfWalls = walls;
        Assert.Contains(text, Run("click Shop", "click " + button));
        Assert.Equal(coinsLeft, Data.Coin);
    }

    // Where each screen goes back to: its button, the back key, the background.
    [Theory]
    [InlineData("click Play", "DifficultySelect", "click Back", "MainMenu")]
    [InlineData("click Options", "Options", "key Escape", "MainMenu")]
    [InlineData("click Credits", "Credits", "click Back", "MainMenu")]
    [InlineData("click Shop", "Shop", "key Escape", "MainMenu")]
    [InlineData("click Shop;click Info0", "Info", "click Middleground", "Shop")]
    [InlineData("click Options;click ResetGame", "Confirm", "click No", "Options")]
    [InlineData("click Credits;click CrossPromotion", "CrossPromotion", "click NoThanks", "Credits")]
    [InlineData("round;click Pause", "Pause", "click Resume", "Game")]
    [InlineData("round;send Player DealDamage 100;wait 4.5", "GameOver", "key Escape", "Game")]
    [InlineData("round;send Player DealDamage 100;wait 4.5", "GameOver", "click MainMenu", "MainMenu")]
    public void BackFromEachScreen(string open, string ui, string back, string previous)
    {
        Launch();

        // Steps are ';'-separated, and "round" is run here through Round rather than as a runner
        // command.
        foreach (var command in open.Split(';'))
        {
            if (command == "round")
            {
                Round();
            }
            else
            {
                Run(command);
            }
        }

        // The space after the screen name keeps "Game" from matching "GameOver".
        Assert.Contains("UI: " + ui + " ", Run());
        Assert.Contains("UI: " + previous + " ", Run(back));
    }

    [Theory]
    [InlineData("Easy", 10, 1, 0.5f)]
    [InlineData("Medium", 20, 2, 0.6f)]
    [InlineData("Hard", 30, 3, 0.7f)]
    public void KillScoreCoinValueAndSpawnLikelihoodByDifficulty(string difficulty, int score, int coin, float likelihood)
    {
        Launch();
        Data.HighScore = 300;
        Data.TutorialOn = false;
        // HighScore 300 opens every difficulty and TutorialOn false skips the tutorial; one kill
        // and one coin then give 10, 20 or 30 points and 1, 2 or 3 coins, and HighScore stays 300
        // because the score is lower.
        Run("click Play", "click " + difficulty, "wait 2.5", "send Player IncreaseScore", "send Coins IncrementCoins");
        Assert.Equal((score, coin, 300), (Data.Score, Data.Coin, Data.HighScore));
        Assert.Equal(likelihood, Get<float>(EnemyController.Instance, "_baseSpawnLikelihood"));
    }

    // A dead enemy lies still until its death animation ends, also once a round has ended with the most dead enemies.
    [Fact]
    public void ADeadEnemyLiesStillUntilItsDeathAnimationEnds()
    {
        Round();
        Run("send EnemyController EnemyDead", "send EnemyController EnemyDead", "send EnemyController EnemyDead", "send Player DealDamage 100", "wait 4.5", "click Retry", "wait 2.5");
        var enemy = Object.FindObjectOfType<Enemy>();

        // Waits up to 600 frames for the enemy to start attacking before it is killed.
        for (var i = 0; i < 600 && !enemy.Attack; i++)
        {
            Engine.Step();
        }

        enemy.Die();
        var x = enemy.transform.position.x;
        // 0.65 seconds must still fall within the death animation: the enemy must still exist and
        // must not have moved.
        Run("wait 0.65");
        Assert.True(enemy != null);
        Assert.Equal(x, enemy.transform.position.x);
    }

    // The health bar shrinks with the health, halved below a tenth.
    [Fact]
    public void PauseWaitsForTheIntroAndHealthIsCapped()
    {
        Launch();
        Data.TutorialOn = false;
        // Pause during the 2.5 second intro leaves the Game screen up.
        Assert.Contains("UI: Game ", Run("click Play", "click Easy", "click Pause"));
        // 100 − 55 + 25 = 70; healing 50 more stops at 100.
        Assert.Contains("health 70", Run("wait 2.5", "send Player DealDamage 55", "send Player Heal 25"));
        Assert.Contains("health 100", Run("send Player Heal 50"));
        // 100 − 94 = 6 shows a bar of 0.03, half of 0.06, and 4 more gives 0.02.
        Assert.Contains("health 6 (bar 0.03)", Run("send Player DealDamage 94", "wait 0.5"));
        Assert.Contains("health 4 (bar 0.02)", Run("send Player DealDamage 2", "wait 0.5"));
        Assert.Contains("UI: Pause ", Run("click Pause"));
    }

    [Fact]
    public void TutorialOnlyOnTheFirstRound()
    {
        Launch();
        // Four NextPage clicks, spaced by waits, page through the tutorial; after a lost round,
        // Retry goes straight to Game while TutorialOn stays true in the save.
        Run("click Play", "click Easy", "wait 0.3", "click NextPage", "wait 0.6", "click NextPage", "wait 0.6", "click NextPage", "wait 0.6", "click NextPage");
        Assert.Contains("UI: Game ", Run("wait 2.5", "send Player DealDamage 100", "wait 4.5", "click Retry"));
        Assert.True(Data.TutorialOn);
    }

    [Fact]
    public void DebugFileAndScreenKeepTheLastLines()
    {
        Launch();

        for (var i = 0; i < 10; i++)
        {
            Run("send UICrossPromotion Yes");
        }

        // After ten sends the debug file ends with 15 lines and the on-screen debug line shows 7
        // entries separated by " / ".
        Assert.Equal(15, File.ReadAllLines(Path.Combine(Application.persistentDataPath, "Debug.dat")).Length);
        var screen = Run().Split('\n').Single(x => x.StartsWith("Debug Screen"));
        Assert.Equal(7, screen.Split(" / ").Length);
    }
}
