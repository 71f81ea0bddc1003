/// Save game data holds the player's progress and settings.
[System.Serializable]
public class SaveGameData
{
	public int Score;

	public int HighScore;

	/// <summary>
	/// AdController's reward handler raises this by 300, 200 or 100, chosen from the two unlock
	/// flags below.
	/// </summary>
	public int Coin;

	public int NumberOfDamageUpgrades;

	public int NumberOfArmorUpgrades;

	public int NumberOfMoveSpeedUpgrades;

	public int NumberOfArrows;

	public int NumberOfArrowUpgrades;

	public int NumberOfWalls;

	public int NumberOfWallUpgrades;

	public int NumberOfSuperchargePowerUpgrades;

	public int NumberOfSuperchargeFrequencyUpgrades;

	public int NumberOfSuperchargeLengthUpgrades;

	public float BackgroundMusicVolume;

	public float SoundEffectsVolume;

	public bool VibrateOn;

	public bool TutorialOn;

	public bool ShopEnticementShown;

	public bool MediumDifficultyUnlocked;

	public bool HardDifficultyUnlocked;

	/// <summary>
	/// Calling ResetGame here gives a new object a new player's values, and that is what
	/// SaveGameController starts from when it has no readable save.
	/// </summary>
	public SaveGameData()
	{
		ResetGame();
	}

	/// Call this when a new game starts.
	public void NewGameReset()
	{
		// Only the run's score is cleared; coins, upgrades, unlocks and settings carry over to the
		// next run.
		Score = 0;
	}

	/// Call this to put every value back to a new player's.
	public void ResetGame()
	{
		Score = 0;
		HighScore = 0;
		Coin = 0;

		NumberOfDamageUpgrades = 0;
		NumberOfArmorUpgrades = 0;
		NumberOfMoveSpeedUpgrades = 0;
		NumberOfArrows = 0;
		NumberOfArrowUpgrades = 0;
		NumberOfWalls = 0;
		NumberOfWallUpgrades = 0;
		NumberOfSuperchargePowerUpgrades = 0;
		NumberOfSuperchargeFrequencyUpgrades = 0;
		NumberOfSuperchargeLengthUpgrades = 0;

		// Volumes start at 1, the top of an AudioSource's 0 to 1 range, and vibration and the
		// tutorial start switched on.
		BackgroundMusicVolume = 1f;
		SoundEffectsVolume = 1f;
		VibrateOn = true;
		TutorialOn = true;

		ShopEnticementShown = false;
		MediumDifficultyUnlocked = false;
		HardDifficultyUnlocked = false;
	}
}
