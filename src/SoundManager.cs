using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the sound effects and the music on two sources, SFX and Music. Whether each is on is
/// kept in PlayerPrefs and applied as the source's mute. Clips load from Resources/Sounds.
/// </summary>
public class SoundManager : MonoBehaviour {
	public enum Clips {
		BigWoosh,
		BigWooshReversed,
		ButtonNormal,
		ButtonTiny,
		Coin,
		Complete,
		Drop,
		Explosion,
		FallingTile,
		Goofy,
		GoofyReversed,
		Laser,
		Merge,
		NextLevel,
		Selected,
		Shuffling,
		SlowCeleb,
		Steps,
		TileCollection,
		Woohoo,
		Woosh,
		Wrong,
		Yay,
		Yes,
		Yolo
	}
	
	public enum Sources {
		SFX,
		Music
	}
	
	const string SoundsDirectory = "Sounds/";
	const string MenuMusicName = "MenuMusic";
	const string GameplayMusicName = "GameplayMusic";
	const string MusicAvailableKey = "MusicAvailable";
	const string SfxAvailableKey = "SfxAvailable";
	
	public static SoundManager Instance { get; private set; }
	
	public Dictionary<Sources, AudioSource> SourceDictionary = new Dictionary<Sources, AudioSource>();
	public float MusicVolume = 0.6f;
	public float MusicFadeSeconds = 1f;
	public float MusicSwitchSeconds = 0.5f;
	
	public bool IsMusicAvailable { get; private set; }
	public bool IsSfxAvailable { get; private set; }
	
	private Dictionary<Clips, AudioClip> _clips = new Dictionary<Clips, AudioClip>();
	private AudioClip _menuMusic, _gameplayMusic, _currentMusic;
	// Each music fade takes the next number; a fade stops once a newer one has started.
	private int _musicFadeCount = 0;
	
	void Awake() {
		Instance = this;
		DontDestroyOnLoad(gameObject);
		
		foreach (Sources source in System.Enum.GetValues(typeof(Sources))) {
			SourceDictionary[source] = gameObject.AddComponent<AudioSource>();
		}
		SourceDictionary[Sources.Music].loop = true;
		SourceDictionary[Sources.Music].volume = MusicVolume;
		
		foreach (Clips clip in System.Enum.GetValues(typeof(Clips))) {
			_clips[clip] = Resources.Load<AudioClip>(SoundsDirectory + clip.ToString());
		}
		_menuMusic = Resources.Load<AudioClip>(SoundsDirectory + MenuMusicName);
		_gameplayMusic = Resources.Load<AudioClip>(SoundsDirectory + GameplayMusicName);
		
		IsMusicAvailable = PlayerPrefsX.GetBool(MusicAvailableKey, true);
		IsSfxAvailable = PlayerPrefsX.GetBool(SfxAvailableKey, true);
		ApplyAvailability();
	}
	
	public void SetMusicAvailability(bool available) {
		IsMusicAvailable = available;
		PlayerPrefsX.SetBool(MusicAvailableKey, available);
		ApplyAvailability();
	}
	
	public void SetSfxAvailability(bool available) {
		IsSfxAvailable = available;
		PlayerPrefsX.SetBool(SfxAvailableKey, available);
		ApplyAvailability();
	}
	
	private void ApplyAvailability() {
		SourceDictionary[Sources.Music].mute = !IsMusicAvailable;
		SourceDictionary[Sources.SFX].mute = !IsSfxAvailable;
	}
	
	/// <summary>
	/// A one shot plays over whatever the source is playing; otherwise the clip replaces it.
	/// </summary>
	public void PlaySfx(Clips clip, bool oneShot = false, Sources source = Sources.SFX) {
		AudioSource audioSource = SourceDictionary[source];
		audioSource.pitch = 1f;
		
		if (oneShot) {
			audioSource.PlayOneShot(_clips[clip]);
		} else {
			audioSource.clip = _clips[clip];
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Plays the clip once on the SFX source at the given pitch.
	/// </summary>
	public void PlaySfx(Clips clip, float pitch) {
		AudioSource audioSource = SourceDictionary[Sources.SFX];
		audioSource.pitch = pitch;
		audioSource.PlayOneShot(_clips[clip]);
	}
	
	/// <summary>
	/// Fades the music out to silence, or back in to MusicVolume.
	/// </summary>
	public IEnumerator FadeMusic(bool fadeOut) {
		yield return StartCoroutine(FadeMusicVolume(fadeOut ? 0f : MusicVolume, MusicFadeSeconds));
	}
	
	public IEnumerator StartSceneSounds() {
		yield return StartCoroutine(SwitchMusic(_menuMusic));
	}
	
	public IEnumerator StartGameplaySounds() {
		yield return StartCoroutine(SwitchMusic(_gameplayMusic));
	}
	
	/// <summary>
	/// The playing music fades out and the new one starts from silence and fades in. Music that
	/// is already playing goes on and only comes back to MusicVolume.
	/// </summary>
	private IEnumerator SwitchMusic(AudioClip clip) {
		AudioSource music = SourceDictionary[Sources.Music];
		
		if (clip != _currentMusic) {
			if (_currentMusic != null)
				yield return StartCoroutine(FadeMusicVolume(0f, MusicSwitchSeconds));
			
			_currentMusic = clip;
			music.clip = clip;
			music.volume = 0f;
			music.Play();
		}
		
		yield return StartCoroutine(FadeMusicVolume(MusicVolume, MusicSwitchSeconds));
	}
	
	private IEnumerator FadeMusicVolume(float volume, float seconds) {
		int fade = ++_musicFadeCount;
		AudioSource music = SourceDictionary[Sources.Music];
		float from = music.volume;
		float t = 0;
		
		while (t <= 1) {
			t += Time.deltaTime / seconds;
			music.volume = Mathf.Lerp(from, volume, t);
			yield return null;
			
			if (fade != _musicFadeCount)
				yield break;
		}
	}
}
