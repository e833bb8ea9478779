/*
 * Fires the tap animation for any character when SelectCorrectActionToShow is called, once until
 * UnlockTapAction clears CR_Running and IsTappingSpot. PlayTapSound starts its clip only when no
 * earlier play is still waiting for the IsNotPlaying callback.
 */
using UnityEngine;
using System.Collections;




public class Cristallo2Controller : ActivableSpot {

    bool CR_Running;
	/// <summary>
	/// Set before PlayNewSound and cleared by its callback; while true, PlayTapSound does nothing.
	/// </summary>
	bool isPlayingSound;
	// Use this for initialization
	void Awake () {
		spotName = this.gameObject.name;	
	}
	
	void Start () {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	void OnEnable()
	{
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}
	
	void OnDisable()
	{
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}
	
	void onChangeCharacter()
	{
		this.activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	public void UnlockTapAction()
	{
		this.isAnimating = false;
		CR_Running = false;
		this.activePlayer.IsTappingSpot = false;
	}
	
	protected override void SelectCorrectActionToShow (Vector3 touch)
	{
		touchPosition = touch;
		this.activePlayer.IsTappingSpot = true;
		
		// The switch has only a default branch, so the character's name does not change the
		// action.
		switch (this.activePlayer.CharacterName)
		{
		default :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionCommon());
			}
			break;
		}
	}
	protected override IEnumerator ActionCommon ()
	{
		TriggerAnimator ("tap");
		yield return null;
		
	}
	void IsNotPlaying(){
		isPlayingSound = false;
	}
	
	public void PlayTapSound(){
		if (!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Cristallo 2-01", false, false, s => IsNotPlaying ());
		}
	}

}
