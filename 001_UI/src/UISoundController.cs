using System.Collections.Generic;
using UnityEngine;

// The menus' music and sounds and the game's music, on one object kept between scenes.
// Music volume comes from KEY_MUSIC_LEVEL and sound volume from KEY_SOUND_LEVEL (0-4), scaled
// as SkatingSoundHandler scales the sound level. Clips come from Resources.
public class UISoundController : MonoBehaviour
{
	private const string MUSIC_PATH		= "Audio/Music/";
	private const string UI_FX_PATH		= "Audio/UI_FX/";
	private const string UI_MUSIC_TRACK	= "ui_music";
	private const float FADE_TIME		= 1.0f;
	private const float LEVEL_SCALE		= 5.0f;

	private static UISoundController instance = null;

	private AudioSource m_uiMusic;
	private AudioSource m_gameMusic;
	private AudioSource m_soundFX;

	private Dictionary<UISound, AudioClip> m_sounds = new Dictionary<UISound, AudioClip>();

	// a fade in progress on a music source, and whether it stops or pauses it at silence
	private Dictionary<AudioSource, float> m_fadeTarget = new Dictionary<AudioSource, float>();
	private Dictionary<AudioSource, bool> m_pauseAtSilence = new Dictionary<AudioSource, bool>();

	public static UISoundController GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("UISoundController");
			instance = go.AddComponent<UISoundController>();
			DontDestroyOnLoad(go);
			instance.Init();
		}
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
		Init();
	}

	private void Init()
	{
		if (m_soundFX != null)
			return;

		m_uiMusic = gameObject.AddComponent<AudioSource>();
		m_uiMusic.loop = true;
		m_uiMusic.playOnAwake = false;

		m_gameMusic = gameObject.AddComponent<AudioSource>();
		m_gameMusic.loop = true;
		m_gameMusic.playOnAwake = false;

		m_soundFX = gameObject.AddComponent<AudioSource>();
		m_soundFX.playOnAwake = false;
	}

	void Update()
	{
		if (m_fadeTarget.Count == 0)
			return;

		foreach (AudioSource source in new List<AudioSource>(m_fadeTarget.Keys))
		{
			float target = m_fadeTarget[source];
			source.volume = Mathf.MoveTowards(source.volume, target, Time.unscaledDeltaTime / FADE_TIME);
			if (source.volume != target)
				continue;

			m_fadeTarget.Remove(source);
			if (target <= 0f)
			{
				if (m_pauseAtSilence[source])
					source.Pause();
				else
					source.Stop();
			}
		}
	}

	private float MusicVolume
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_MUSIC_LEVEL, 2) / LEVEL_SCALE; }
	}

	private float SoundVolume
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_SOUND_LEVEL, 2) / LEVEL_SCALE; }
	}

	#region Music

	// The menus' music; it goes on playing from one menu to the next.
	public void PlayUIMusic(bool fadeIn = true)
	{
		StopMusic(m_gameMusic, false);

		if (m_uiMusic.isPlaying && !m_fadeTarget.ContainsKey(m_uiMusic))
			return;

		if (m_uiMusic.clip == null)
			m_uiMusic.clip = LoadMusic(UI_MUSIC_TRACK);

		StartMusic(m_uiMusic, fadeIn);
	}

	public void StopUIMusic(bool fadeOut)
	{
		StopMusic(m_uiMusic, fadeOut);
	}

	// A game track; the same track paused by PauseMusic goes on where it was.
	public void PlayGameMusic(string trackName, AudioClip clip, bool fadeIn)
	{
		// the menus' music may end its fade out under the game track
		if (!IsFadingOut(m_uiMusic))
			StopMusic(m_uiMusic, false);

		if (clip == null)
			clip = LoadMusic(trackName);

		if (clip == null)
		{
			Debug.LogError("UISoundController: no music " + trackName);
			return;
		}

		bool sameTrack = m_gameMusic.clip != null && m_gameMusic.clip.name == clip.name;
		if (sameTrack && m_gameMusic.isPlaying && !m_fadeTarget.ContainsKey(m_gameMusic))
			return;

		if (!sameTrack)
		{
			m_gameMusic.Stop();
			m_gameMusic.clip = clip;
		}
		StartMusic(m_gameMusic, fadeIn);
	}

	public void PauseMusic(bool fadeOut)
	{
		PauseMusic(m_uiMusic, fadeOut);
		PauseMusic(m_gameMusic, fadeOut);
	}

	// The music level was changed in the options.
	public void AdjustUIMusicVolume(bool fade)
	{
		foreach (AudioSource source in new AudioSource[] { m_uiMusic, m_gameMusic })
		{
			if (!source.isPlaying || IsFadingOut(source))
				continue;

			if (fade)
			{
				m_fadeTarget[source] = MusicVolume;
				m_pauseAtSilence[source] = false;
			}
			else
			{
				m_fadeTarget.Remove(source);
				source.volume = MusicVolume;
			}
		}
	}

	private bool IsFadingOut(AudioSource source)
	{
		float target;
		return m_fadeTarget.TryGetValue(source, out target) && target <= 0f;
	}

	private AudioClip LoadMusic(string trackName)
	{
		return Resources.Load(MUSIC_PATH + trackName, typeof(AudioClip)) as AudioClip;
	}

	private void StartMusic(AudioSource source, bool fadeIn)
	{
		if (fadeIn)
		{
			if (!source.isPlaying)
				source.volume = 0f;
			m_fadeTarget[source] = MusicVolume;
			m_pauseAtSilence[source] = false;
		}
		else
		{
			m_fadeTarget.Remove(source);
			source.volume = MusicVolume;
		}

		if (!source.isPlaying)
			source.Play();
	}

	private void StopMusic(AudioSource source, bool fadeOut)
	{
		if (fadeOut && source.isPlaying)
		{
			m_fadeTarget[source] = 0f;
			m_pauseAtSilence[source] = false;
		}
		else
		{
			m_fadeTarget.Remove(source);
			source.Stop();
		}
	}

	private void PauseMusic(AudioSource source, bool fadeOut)
	{
		if (!source.isPlaying)
			return;

		if (fadeOut)
		{
			m_fadeTarget[source] = 0f;
			m_pauseAtSilence[source] = true;
		}
		else
		{
			m_fadeTarget.Remove(source);
			source.Pause();
		}
	}

	#endregion

	#region Sounds

	public void PlaySoundById(UISound soundId)
	{
		AudioClip clip;
		if (!m_sounds.TryGetValue(soundId, out clip))
		{
			clip = Resources.Load(UI_FX_PATH + soundId.ToString().ToLower(), typeof(AudioClip)) as AudioClip;
			m_sounds[soundId] = clip;
		}

		if (clip != null)
			m_soundFX.PlayOneShot(clip, SoundVolume);
	}

	#endregion
}
