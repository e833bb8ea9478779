/*
 * Turns on an extra penguin object when a saved flag is set, and plays its sounds one at a time.
 */
using UnityEngine;

public class Pinguino : MonoBehaviour {

	public GameObject pinguino;
    private bool isPlayingSound;

	// Use this for initialization
	void Start () {
		// Only a saved value of exactly 1 shows the penguin; otherwise its active state is left as
		// it is.
		if(PlayerPrefs.HasKey("PinguinoSpeciale")){
			int value = PlayerPrefs.GetInt("PinguinoSpeciale");
			if(value==1){
				pinguino.SetActive(true);
			}
		}
	}

    /// <summary>
    /// Callback target that clears the flag so another sound may start.
    /// </summary>
    void IsNotPlaying()
    {
        isPlayingSound = false;
    }

    public void PlayApparSound()
    {
        // While a sound is marked as playing, further calls to either play method do nothing until
        // the callback clears the flag.
        if(!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound(@"Sounds/SPOT/Pinguino Centrale_sbuca", false, false,
                delegate (Sound s) { IsNotPlaying(); });
        }
    }

    public void PlaySuccoSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
			AudioManager.Main.PlayNewSound(@"Sounds/SPOT/Pinguino Centrale_beve succo", false, false,
                delegate (Sound s) { IsNotPlaying(); });
        }
    }

}
