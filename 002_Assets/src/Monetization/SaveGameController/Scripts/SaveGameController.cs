using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// Save game controller loads and saves the player's save game data.
[DisallowMultipleComponent]
public class SaveGameController : MonoBehaviour
{
	public static SaveGameController Instance;

	const string SaveGameFileName = "SaveGame.json";

	const string Salt = "Rock-Paper-Scissors-Brawler-7f3a9c";

	SaveGameData _saveGameData;

	bool _hacked = false;

	public SaveGameData SaveGameData { get => _saveGameData; private set => _saveGameData = value; }

	public bool Hacked { get => _hacked; private set => _hacked = value; }

	string SaveGamePath => Path.Combine(Application.persistentDataPath, SaveGameFileName);

	void Awake()
	{
		//Singleton
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this != Instance)
		{
			Destroy(gameObject);

			return;
		}

		LoadGame();
	}

	/// Loads the save game from disk, or starts a new one.
	void LoadGame()
	{
		if(!File.Exists(SaveGamePath))
		{
			_saveGameData = new SaveGameData();

			SaveGame();

			return;
		}

		SaveGameFile saveGameFile = null;

		try
		{
			saveGameFile = JsonUtility.FromJson<SaveGameFile>(File.ReadAllText(SaveGamePath));
		}
		catch(System.ArgumentException)
		{
		}

		//A save that can not be read was changed outside the game too
		if(saveGameFile == null || saveGameFile.SaveGameData == null)
		{
			_saveGameData = new SaveGameData();

			_hacked = true;

			return;
		}

		_saveGameData = saveGameFile.SaveGameData;

		_hacked = saveGameFile.Hash != ComputeHash(_saveGameData);
	}

	/// Call this to write the save game to disk.
	public void SaveGame()
	{
		//A hacked save stays on disk as it is until it is changed back
		if(_hacked)
			return;

		SaveGameFile saveGameFile = new SaveGameFile();

		saveGameFile.SaveGameData = _saveGameData;

		saveGameFile.Hash = ComputeHash(_saveGameData);

		File.WriteAllText(SaveGamePath, JsonUtility.ToJson(saveGameFile, true));
	}

	/// The check value of the data: a salted SHA-256 of its JSON.
	string ComputeHash(SaveGameData saveGameData)
	{
		using(SHA256 sha256 = SHA256.Create())
		{
			byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(JsonUtility.ToJson(saveGameData) + Salt));

			return System.BitConverter.ToString(hash).Replace("-", string.Empty);
		}
	}

	[System.Serializable]
	class SaveGameFile
	{
		public SaveGameData SaveGameData;

		public string Hash;
	}
}
