using UnityEngine;
using System.Linq;

/// <summary>
/// Plays random clips of a named group, the clips whose names start with that name, on _audioSource.
/// </summary>
public class PlaysSoundsAdvanced : MonoBehaviour
{
	public enum HookTimeUpdateFunc { STANDARD }

	public AudioSource _audioSource = null;
	public AudioClip[] _audioClips = new AudioClip[0];
	System.Action _hook = null;
	float _hookTimer = 0f;

	public void PlayRandomSound(string soundName, bool interrupt, bool loop)
	{
		float length;
		PlayRandomSound(soundName, interrupt, loop, out length);
	}

	/// <summary>
	/// length is the played clip's length, 0 when nothing plays.
	/// </summary>
	public void PlayRandomSound(string soundName, bool interrupt, bool loop, out float length)
	{
		length = play(soundName, interrupt, true, loop, _audioSource.volume);
	}

	/// <summary>
	/// Calls hook once the clip has played out, or at once when nothing plays. random false takes
	/// the group's first clip.
	/// </summary>
	public void PlayHookedRandomSound(bool random, HookTimeUpdateFunc timeFunc, System.Action hook, string soundName, bool interrupt, float volume)
	{
		_hookTimer = play(soundName, interrupt, random, false, volume);
		_hook = hook;
		if (_hookTimer <= 0f)
		{
			callHook();
		}
	}

	float play(string soundName, bool interrupt, bool random, bool loop, float volume)
	{
		AudioClip[] group = _audioClips.Where(c => c.name.StartsWith(soundName)).ToArray();
		if (group.Length == 0 || (!interrupt && _audioSource.isPlaying))
		{
			return 0f;
		}
		_audioSource.clip = group[random ? Random.Range(0, group.Length) : 0];
		_audioSource.loop = loop;
		_audioSource.volume = volume;
		_audioSource.Play();
		return _audioSource.clip.length;
	}

	void Update()
	{
		if (_hook != null)
		{
			_hookTimer -= Time.deltaTime;
			if (_hookTimer <= 0f)
			{
				callHook();
			}
		}
	}

	void callHook()
	{
		System.Action hook = _hook;
		_hook = null;
		hook();
	}
}
