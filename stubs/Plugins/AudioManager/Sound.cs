// Replacement for the audio helper package's Sound (global namespace; `volume` is the game's addition).
using System;
using UnityEngine;

public class Sound
{
	public AudioSource source;
	internal bool oneShot;

	AudioManager manager;
	bool interrupts;
	Action<Sound> callback;
	bool isPlaying;

	public Sound(AudioManager manager, AudioSource source, bool interrupts, Action<Sound> callback)
	{
		this.manager = manager;
		this.source = source;
		this.interrupts = interrupts;
		this.callback = callback;
	}

	public bool playing
	{
		get { return isPlaying; }
		set
		{
			if (value && !isPlaying)
			{
				if (interrupts)
					manager.Interrupt(this);
				source.Play();
			}
			else if (!value && source != null)
			{
				source.Stop();
			}
			isPlaying = value;
		}
	}

	public float volume
	{
		get { return source.volume; }
		set { source.volume = value; }
	}

	/// <summary>Back to the start of the clip.</summary>
	public void Reset()
	{
		source.time = 0f;
	}

	internal void End()
	{
		isPlaying = false;
		if (callback != null)
			callback(this);
	}
}
