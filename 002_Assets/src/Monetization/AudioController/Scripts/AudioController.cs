/*
 * Keeps one audio manager across scenes with two AudioSources. The music source plays the
 * background clip in a loop from Start. The effects source plays each effect with PlayOneShot, so
 * overlapping effects do not cut each other off. Each source has its own volume setter.
 */
using UnityEngine;
using Sirenix.OdinInspector;

/// Audio controller plays the background music and the sound effects.
[DisallowMultipleComponent]
public class AudioController : MonoBehaviour
{
	public static AudioController Instance;

	[TitleGroup("Audio Sources")]
	[SerializeField] AudioSource _backgroundMusicAudioSource;

	[SerializeField] AudioSource _soundEffectsAudioSource;

	[TitleGroup("Audio Clips")]
	[SerializeField] AudioClip _backgroundMusicAudioClip;

	[SerializeField] AudioClip _buttonClickAudioClip;

	[SerializeField] AudioClip[] _swordAudioClipArray;

	[SerializeField] AudioClip _battleCryAudioClip;

	[SerializeField] AudioClip _arrowAudioClip;

	[SerializeField] AudioClip _coinAudioClip;

	[SerializeField] AudioClip _healAudioClip;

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
		_backgroundMusicAudioSource.clip = _backgroundMusicAudioClip;

		// Looping is switched on before Play, so the music repeats without any further call.
		_backgroundMusicAudioSource.loop = true;

		_backgroundMusicAudioSource.Play();
	}

	public void PlayButtonClickSoundEffect()
	{
		_soundEffectsAudioSource.PlayOneShot(_buttonClickAudioClip);
	}

	/// Plays one of the sword clips at random.
	public void PlayRandomSwordSoundEffect()
	{
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Length - 1; with three clips it is 0, 1 or 2. The array must hold at least one clip.
		_soundEffectsAudioSource.PlayOneShot(_swordAudioClipArray[Random.Range(0, _swordAudioClipArray.Length)]);
	}

	public void PlayBattleCrySoundEffect()
	{
		_soundEffectsAudioSource.PlayOneShot(_battleCryAudioClip);
	}

	public void PlayArrowSoundEffect()
	{
		_soundEffectsAudioSource.PlayOneShot(_arrowAudioClip);
	}

	public void PlayCoinSoundEffect()
	{
		_soundEffectsAudioSource.PlayOneShot(_coinAudioClip);
	}

	public void PlayHealSoundEffect()
	{
		_soundEffectsAudioSource.PlayOneShot(_healAudioClip);
	}

	public void SetBackgroundMusicVolume(float volume)
	{
		_backgroundMusicAudioSource.volume = volume;
	}

	public void SetSoundEffectsVolume(float volume)
	{
		_soundEffectsAudioSource.volume = volume;
	}
}
