/*
 * Plays the game's sound effects, the background music and the spoken numbers. It comes from the
 * Prefabs/Audion/AudioManager prefab that each menu start instantiates; the first copy stays for
 * the whole run and later copies remove themselves. Sounds obey the settings PopUpSettingUI keeps
 * (enableSound, enableMusic). Clips are Resources/Audio/<AudioName>, Audio/BGM<index> and
 * Audio/Number/<n>.
 */
using System;
using UnityEngine;

/// <summary>
/// The sound effects, by their index in AudioManager.myAudio.
/// </summary>
public enum AudioName
{
	btn_confirm = 0,
	ball_in_hole = 1,
	win = 2,
	lose = 3,
	level_up = 4,
	popui = 5,
	got_frag = 6,
	cash_fly = 9,
	coins_fly = 10,
	confirm_buy = 11,
	matching = 12,
	matched = 13,
	bought = 14,
	your_turn = 15,
	achievement = 16,
	open_box = 17,
	combo = 18,
	turntable = 19,
}

public static class AudioConst
{
	public const int popui = (int)AudioName.popui;
}

public static class AudioIdentification
{
	public const int btn_confirm = (int)AudioName.btn_confirm;
}

public static class BackgourndSound
{
	public const int MAIN = 0;
}

/// <summary>
/// Reward kinds as the reward popups number them, and the end-of-match sounds.
/// </summary>
public static class AssetsType
{
	public const int Gold = 1;
	public const int Cash = 2;
	public const int Box = 4;
	public const int PlayerExp = 10;
	public const int Win = (int)AudioName.win;
	public const int Lose = (int)AudioName.lose;
}

public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public const string AudioPath = "Audio/";

	public static class Sound
	{
		public const int LevelUpSound = (int)AudioName.level_up;
	}

	[NonSerialized]
	public AudioSource[] myAudio;
	AudioSource bgmAudio;
	AudioSource voiceAudio;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		AudioName[] names = (AudioName[])Enum.GetValues(typeof(AudioName));
		myAudio = new AudioSource[(int)names[names.Length - 1] + 1];
		foreach (AudioName name in names)
		{
			myAudio[(int)name] = gameObject.AddComponent<AudioSource>();
			myAudio[(int)name].clip = Resources.Load<AudioClip>(AudioPath + name);
		}
		bgmAudio = gameObject.AddComponent<AudioSource>();
		bgmAudio.loop = true;
		voiceAudio = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// A negative volume keeps the source's volume.
	/// </summary>
	public void PlaySound(int index, float volume = -1f)
	{
		if (!PopUpSettingUI.SoundOn())
			return;
		AudioSource source = myAudio[index];
		if (volume >= 0f)
			source.volume = volume;
		source.pitch = 1f;
		source.Play();
	}

	public void StopSound(int index)
	{
		myAudio[index].Stop();
	}

	public void PlayBGM(int index, float volume = -1f)
	{
		if (!PopUpSettingUI.MusicOn())
			return;
		bgmAudio.clip = Resources.Load<AudioClip>(AudioPath + "BGM" + index);
		if (volume >= 0f)
			bgmAudio.volume = volume;
		bgmAudio.Play();
	}

	public void StopBGM()
	{
		bgmAudio.Stop();
	}

	/// <summary>
	/// Speaks a number, e.g. the break reached in snooker.
	/// </summary>
	public void PlayNumberVoice(int number)
	{
		if (!PopUpSettingUI.SoundOn())
			return;
		voiceAudio.clip = Resources.Load<AudioClip>(AudioPath + "Number/" + number);
		voiceAudio.Play();
	}
}
