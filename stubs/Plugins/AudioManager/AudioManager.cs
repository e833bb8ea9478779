// Replacement for the audio helper package's AudioManager (global namespace, with the game's edits; not in the tree).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	List<Sound> sounds = new List<Sound>();

	/// <summary>The AudioManager on the main camera.</summary>
	public static AudioManager Main
	{
		get { return Camera.main.GetComponent<AudioManager>(); }
	}

	/// <summary>A sound of the clip Resources/soundName, ready to play; a missing clip is silent.</summary>
	public Sound NewSound(string soundName, bool loop = false, bool interrupts = false, Action<Sound> callback = null)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>(soundName);
		source.loop = loop;
		Sound sound = new Sound(this, source, interrupts, callback);
		sounds.Add(sound);
		return sound;
	}

	/// <summary>Plays a new sound; its source goes when it ends.</summary>
	public Sound PlayNewSound(string soundName, bool loop = false, bool interrupts = false, Action<Sound> callback = null)
	{
		Sound sound = NewSound(soundName, loop, interrupts, callback);
		sound.oneShot = true;
		sound.playing = true;
		return sound;
	}

	internal void Interrupt(Sound by)
	{
		foreach (Sound sound in sounds)
			if (sound != by && sound.playing)
				sound.playing = false;
	}

	void Update()
	{
		foreach (Sound sound in sounds.ToArray())
		{
			if (sound.source == null)
			{
				sounds.Remove(sound);
			}
			else if (sound.playing && !sound.source.isPlaying)
			{
				sound.End();
				if (sound.oneShot)
				{
					sounds.Remove(sound);
					Destroy(sound.source);
				}
			}
		}
	}
}
