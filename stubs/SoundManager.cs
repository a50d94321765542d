// Stand-in for a sound-manager asset (SoundManager, Audio): keeps the sounds asked for; no sound is played.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Starts sounds on objects of their own and finds them again by id.</summary>
public static class SoundManager
{
	public static float globalSoundsVolume = 1;
	public static float globalMusicVolume = 1;

	static readonly Dictionary<int, Audio> sounds = new Dictionary<int, Audio>();
	static int lastId;

	/// <summary>
	/// Keeps a new sound on an object "Sound" placed at the source; one that does not loop is over,
	/// its object destroyed, after the clip's length.
	/// </summary>
	public static int PlaySound(AudioClip clip, float volume, bool loop, Transform sourceTransform)
	{
		var go = new GameObject("Sound");
		if (sourceTransform != null)
			go.transform.position = sourceTransform.position;
		var audio = new Audio { audioSource = go.AddComponent<AudioSource>(), clip = clip, volume = volume, loop = loop };
		if (!loop)
			Object.Destroy(go, clip != null ? clip.length : 0);
		sounds[++lastId] = audio;
		return lastId;
	}

	/// <summary>The sound started with that id, or null.</summary>
	public static Audio GetSoundAudio(int audioID) => sounds.TryGetValue(audioID, out Audio audio) ? audio : null;
}

/// <summary>One sound started by SoundManager; its source compares equal to null once it is over.</summary>
public class Audio
{
	public AudioSource audioSource;
	public AudioClip clip;
	public float volume;
	public bool loop;
	public bool paused;

	public void Pause() => paused = true;
	public void Resume() => paused = false;
}
