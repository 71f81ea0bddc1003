/*
 * Acts as a persistent singleton that holds game-wide settings and services: frame rate and
 * multi-touch at startup, play and game-over counters, pausing, a timed freeze, vibration, camera
 * shake, screenshots and sharing. Awake must run first, since it fills Instance for other callers,
 * and Start then applies the serialized settings. Time.timeScale is shared by PauseGame,
 * ResumeGame and Freeze. TakeScreenshotAndShare relies on TakeScreenshot writing the same file
 * path it reads.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using TMPro;
using Sirenix.OdinInspector;

/// Game controller handles general game related tasks.
[DisallowMultipleComponent]
public class GameController : MonoBehaviour
{	
	public enum Difficulty { Easy, Medium, Hard };

	public enum TargetFrameRateType { Uncapped, ThirtyFramesPerSecond, SixtyFramesPerSecond };

	public Difficulty CurrentDifficulty;

	/// <summary>
	/// Set by the first instance to wake.
	/// </summary>
	public static GameController Instance;

	[SerializeField] int _gamePlayCounter = 0;

	[SerializeField] int _gameOverCounter = 0;

	[TitleGroup("Store Page Info")]
	[SerializeField] string _androidURL;

	[SerializeField] string _iOSURL;

	/// <summary>
	/// Set by ShakeCamera and cleared only by the tween's completion callback, so shakes never
	/// overlap.
	/// </summary>
	bool _shakingCamera = false;

	[SerializeField] float _freezeDuration; 

	[TitleGroup("General Game Info")]

	[SerializeField] TargetFrameRateType _targetFrameRate = TargetFrameRateType.SixtyFramesPerSecond;

	[SerializeField] bool _multiTouchEnabled = true;

	public int GamePlayCounter { get => _gamePlayCounter; private set => _gamePlayCounter = value; } 

	public int GameOverCounter { get => _gameOverCounter; private set => _gameOverCounter = value; } 

	public string AndroidURL { get => _androidURL; private set => _androidURL = value; }

	public string IOSURL { get => _iOSURL; private set => _iOSURL = value; }
	
	/// <summary>
	/// The first instance becomes Instance and survives scene loads. Any later copy destroys its
	/// whole game object, not just this component.
	/// </summary>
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
	}
	
	void Start()
	{	
		//Set target frame rate
		if(_targetFrameRate == TargetFrameRateType.ThirtyFramesPerSecond)
		{
			Application.targetFrameRate = 30;

			// Syncs to every second vertical blank, which gives 30 frames per second on a 60 Hz
			// display.
			QualitySettings.vSyncCount = 2;
		}
		else if(_targetFrameRate == TargetFrameRateType.SixtyFramesPerSecond)
		{
			Application.targetFrameRate = 60;
		
			// VSync is turned off here so that targetFrameRate controls the frame rate.
			QualitySettings.vSyncCount = 0;
		}

		Input.multiTouchEnabled = _multiTouchEnabled;
	}
	
	/// Call this to update game play counter.
	public void IncrementGamePlayCounter()
	{
		_gamePlayCounter++;
		
        // Each new play also calls NewGameReset on the saved data.
        SaveGameController.Instance.SaveGameData.NewGameReset();
    }
	
	/// Call this to update game over counter.
	public void IncrementGameOverCounter()
	{
		_gameOverCounter++;
	}
	
	// Call this to pause game.
	public void PauseGame()
	{
		Time.timeScale = 0;
	}
	
	/// Call this to resume the game.
	public void ResumeGame()
	{
		// Always restores normal speed, whatever the scale was before pausing.
		Time.timeScale = 1;
	}
	
	/// Call this to use haptic feedback.
	public void Vibrate()
	{
		if(SaveGameController.Instance.SaveGameData.VibrateOn)
		{
            Handheld.Vibrate();
		}
	}

	/// Call this to shake the camera.
	public void ShakeCamera(float duration, float strength, int vibrato, float randomness)
	{
		// A call made while a shake is still running is ignored, not queued.
		if(_shakingCamera)
			return;

		_shakingCamera = true;

		Camera.main.DOShakePosition(duration, strength, vibrato, randomness).OnComplete(DoneShaking);
	}

	void DoneShaking()
	{
		_shakingCamera = false;
	}

	/// Call this to check if internet is available.
	public bool CheckInternetAvailability()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
			return true;

		return false;
	}
	
	/// Call this to save current screenshot.
	public void TakeScreenshot()
	{
		int width = Screen.width;

		int height = Screen.height;

		Camera cam = Camera.main;

		// The 24-bit depth buffer lets the camera depth-test while rendering off screen.
		RenderTexture renderTexture = new RenderTexture(width, height, 24);

		cam.targetTexture = renderTexture;

		Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

		// Only what Camera.main draws is captured.
		cam.Render();
		
		// ReadPixels copies from the active render texture, so it must be set first.
		RenderTexture.active = renderTexture;

		screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);

		// The camera's target and the active texture are both cleared before the texture is
		// destroyed, so neither keeps pointing at a freed texture.
		cam.targetTexture = null;

		RenderTexture.active = null;

		Destroy(renderTexture);

		byte[] bytes = screenshot.EncodeToPNG();

		Destroy(screenshot);

		// Uses a fixed file name, so each capture overwrites the last one.
		string path = System.IO.Path.Combine(Application.persistentDataPath, "Screenshot.png");
		
		System.IO.File.WriteAllBytes(path, bytes);
	}
	
	public void TakeScreenshotAndShare()
	{	
        string text = "Check this out!\n";

		// Must match the path that TakeScreenshot writes to.
		string path = System.IO.Path.Combine(Application.persistentDataPath, "Screenshot.png");
		
		TakeScreenshot();
				
		if (Application.platform == RuntimePlatform.Android)
		{
			string urlText = "Try the game on play store at:\n" + _androidURL;

            string subject = Application.productName;

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass fileProviderClass = new AndroidJavaClass("androidx.core.content.FileProvider");
			
			// Turns the file into a content URI under the authority "<app
			// identifier>.fileprovider". This authority must match a provider declared by the app.
			AndroidJavaObject uriObject = fileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, Application.identifier + ".fileprovider", new AndroidJavaObject("java.io.File", path));
		
			// Lets the receiving app read the file behind the URI.
			intentObject.Call<AndroidJavaObject>("addFlags", intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION"));

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text + urlText);
            
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

			currentActivity.Call("startActivity", intentObject);
		}
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            Debug.LogError("Sharing not implemented for iOS yet...");
        }
    }
	
	/// Call this to check store page URLs are properly set.
	public void CheckStorePageURLsBeforePublish()
	{	
		// Only logs errors and does not stop anything.
		if(_androidURL.IsNullOrEmpty())
		{
			Debug.LogError("Build Error - Android store page URL not setup properly.\nWill fail android publish build.");
		}
		
		if(_iOSURL.IsNullOrEmpty())
		{
			Debug.LogError("Build Error - iOS store page URL not setup properly.\nWill fail iOS publish build.");
		}
	}
	
	/// Call this to apply the freeze effect on game.
	public void Freeze()
	{
		float originalTimeScale = Time.timeScale;

		// Does nothing while paused or already frozen, so a frozen scale of 0 is never saved and
		// restored as the original.
		if(originalTimeScale > 0)
		{
			Time.timeScale = 0;
		
			StartCoroutine(FreezeTimer(originalTimeScale));
		}
	}
	
	IEnumerator FreezeTimer(float originalTimeScale)
	{
		// Uses real time, because scaled time is stopped. For example, with a scale of 1 and a
		// freeze duration of 0.1, the game stops for 0.1 real seconds and then returns to 1.
		yield return new WaitForSecondsRealtime(_freezeDuration);
		
		Time.timeScale = originalTimeScale;
	}
}
