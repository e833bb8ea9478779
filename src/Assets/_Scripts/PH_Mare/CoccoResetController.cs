/*
 * Holds the Cocco object's sound helpers and its reset hook. callback forwards to
 * CoccoController.UnlockTapAction, and each Play method starts one clip whose completion handler
 * clears isPlayingSound.
 */
using UnityEngine;

public class CoccoResetController : MonoBehaviour {

	public CoccoController cocco;
	bool isPlayingSound;

	void callback(){
		cocco.UnlockTapAction ();
	}

	void IsNotPlaying(){
		isPlayingSound = false;
	}


	public void PlayFulmineSound(){
		if (!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Cocco_fulmine-01", false,false, s => {
				IsNotPlaying();
			});
		}
	}
	public void PlayTapSound(){
		if (!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Cocco_dondola-01", false,false, s => {
				IsNotPlaying();
			});
		}
	}

	/// <summary>
	/// Sets the flag without checking it first, unlike the other two Play methods.
	/// </summary>
	public void PlayVentoSound(){
		isPlayingSound = true;
		AudioManager.Main.PlayNewSound ("Sounds/SPOT/Cocco_vento-01", false,false, s => {
			IsNotPlaying();
		});
	}



}
