/*
 * Plays this object's "tap" animation and a sound when the player holds Fire1 over its collider,
 * whatever the character is, because the switch has only a default branch. CR_Running and the
 * player's IsTappingSpot stay set after ActionCommon ends, and only UnlockTapAction clears them.
 */
using UnityEngine;
using System.Collections;

public class GabbianoFermoController : ActivableSpot {
	bool CR_Running;
	bool isPlayingSound;

	void Awake(){
		spotName = gameObject.name;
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
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

	void Update () {

		// Ignores input during animation, movement or a tutorial, or when the player's main action
		// is off.
		if (!isAnimating && Input.GetButton ("Fire1") && !activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) {

			touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
			Collider2D Hit = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
			if (Hit && Hit.tag == "Spot" && Hit.name == spotName && !activePlayer.IsTappingSpot) {
				activePlayer.IsTappingSpot = true;
				SelectCorrectActionToShow (touchPosition);
			}
		}
	}

	public void UnlockTapAction(){
		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override void SelectCorrectActionToShow(Vector3 touch){

		touchPosition = touch;
		activePlayer.IsTappingSpot = true;

		switch (activePlayer.CharacterName) 
		{
		
		default:
			if (!CR_Running) 
			{
				CR_Running = true;
				StartCoroutine (ActionCommon ());
			}
			break;
		}
	}


	protected override IEnumerator ActionCommon(){

		TriggerAnimator ("tap");
		// PlayTapSound is ignored while the previous clip is still playing, so rapid taps do not
		// stack sounds.
		PlayTapSound (); 
		yield return new WaitForSeconds (1.7f);

	}

	void IsNotPlaying(){
		isPlayingSound = false;
	}
	public void PlayTapSound(){
		if (!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Gabbiano-01", false,false, s => {
				IsNotPlaying();
			});
		}
	}




}
