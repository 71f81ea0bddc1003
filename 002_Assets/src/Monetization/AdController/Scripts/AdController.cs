/*
 * Keeps one ad manager across scenes. Start initialises the mobile ads SDK with the app ID, then
 * creates and loads one interstitial and one rewarded video. Each display method shows its ad only
 * when IsLoaded is true and then calls LoadAd again, so a call made before loading finishes does
 * nothing. The reward event adds 300 coins when hard is unlocked, 200 when only medium is, and 100
 * otherwise, then saves and refreshes the coin text.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using Sirenix.OdinInspector;

/// Ad controller shows the interstitial and the reward based video ads.
[DisallowMultipleComponent]
public class AdController : MonoBehaviour
{
	public static AdController Instance;

	[TitleGroup("Ad Unit IDs")]
	[SerializeField] string _appID;

	[SerializeField] string _interstitialID;

	[SerializeField] string _rewardBasedVideoID;

	InterstitialAd _interstitialAd;

	RewardBasedVideoAd _rewardBasedVideoAd;

	UIViewCoin _uiViewCoin;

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

		// This is looked up once, after the duplicate check has returned, so the reward handler
		// can only refresh a UIViewCoin that existed when this object woke.
		_uiViewCoin = FindObjectOfType<UIViewCoin>();
	}

	void Start()
	{
		MobileAds.Initialize(_appID);

		_interstitialAd = new InterstitialAd(_interstitialID);

		_interstitialAd.LoadAd();

		_rewardBasedVideoAd = new RewardBasedVideoAd(_rewardBasedVideoID);

		_rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;

		_rewardBasedVideoAd.LoadAd();
	}

	/// Call this to show an interstitial ad.
	public void DisplayInterstitial()
	{
		if(_interstitialAd.IsLoaded())
		{
			_interstitialAd.Show();

			_interstitialAd.LoadAd();
		}
	}

	/// Call this to play a reward based video ad; watched to the end it gives coins.
	public void DisplayRewardBasedVideo()
	{
		if(_rewardBasedVideoAd.IsLoaded())
		{
			_rewardBasedVideoAd.Show();

			_rewardBasedVideoAd.LoadAd();
		}
	}

	void HandleRewardBasedVideoRewarded(object sender, System.EventArgs args)
	{
		if(SaveGameController.Instance.SaveGameData.HardDifficultyUnlocked)
		{
			SaveGameController.Instance.SaveGameData.Coin += 300;
		}
		else if(SaveGameController.Instance.SaveGameData.MediumDifficultyUnlocked)
		{
			SaveGameController.Instance.SaveGameData.Coin += 200;
		}
		else
		{
			SaveGameController.Instance.SaveGameData.Coin += 100;
		}

		SaveGameController.Instance.SaveGame();

		_uiViewCoin.UpdateCoinText();
	}
}
