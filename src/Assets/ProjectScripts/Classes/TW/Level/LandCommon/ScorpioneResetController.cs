using UnityEngine;

/// <summary>
/// Receives the scorpion animation's callbacks and releases the ScorpioneController tap lock.
/// </summary>
public class ScorpioneResetController : MonoBehaviour {
	
	public ScorpioneController scorpio;
	bool isPlayingSound = false;
	
	
	/// <summary>
	/// Alla fine dell'animazione si chiama in automatico la callback, che riattiva lo spot sul protagonista corrente
	/// </summary>
	void callback()
	{
		// If this never runs, the scorpion and the player's IsTappingSpot stay locked.
		scorpio.UnlockTapAction();
	}

	void IsNotPlaying()
	{
		isPlayingSound = false;
	}

    /// <summary>
    /// Eseguo l'animazione quando tocco lo scorpione
    /// </summary>
    public void PlaySaltoSound()
    {
        // The jump sound always plays and sets the flag, so walk sounds requested meanwhile are
        // skipped.
        isPlayingSound = true;
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Scorpione salta-01",false,false,delegate(Sound s) 
        {
            IsNotPlaying();
        });
    }

    /// <summary>
    /// Eseguo l'animazione quando tocco lo scorpione
    /// </summary>
	public void PlayCamminaSound()
	{
        if(!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/SPOT/Scorpione cammina-01",false,false,delegate(Sound s) 
            {
                IsNotPlaying();
            });
        }
	}
}
