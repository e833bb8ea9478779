/*
 * Keeps one looping track while isEnabled. Update starts the hotspot or world track whenever none
 * is held, and EnterHotspot or ExitHotspot stops and destroys the current one so the next Update
 * starts the other.
 */
using UnityEngine;

// musica di sottofondo del mondo, sostituita da quella dell'hotspot quando l'eroe ci entra
public class SoundManager : MonoBehaviour {
	public static SoundManager instance;

	public bool isEnabled;
	public string worldMusic = "Sounds/Mondo";
	public string hotspotMusic = "Sounds/Hotspot";

	Sound music;
	bool inHotspot;

	void Awake() {
		instance = this;
	}

	void Update() {
		if (isEnabled && music == null) {
			music = AudioManager.Main.PlayNewSound(inHotspot ? hotspotMusic : worldMusic, true, false);
		}
	}

	public void EnterHotspot() {
		inHotspot = true;
		StopMusic();
	}

	public void ExitHotspot() {
		inHotspot = false;
		StopMusic();
	}

	void StopMusic() {
		if (music != null) {
			music.playing = false;
			Destroy(music.source);
			music = null;
		}
	}
}
