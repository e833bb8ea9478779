/*
 * Turns a held Fire1 press over this object's 2D collider into one reaction chosen by the current
 * character. Fulmine and Vento get their own coroutines, and every other character plays the "tap"
 * animation. activePlayer follows MainSceneLevelManager's current player through the
 * onChangeCharacter event. CR_Running and the player's IsTappingSpot block further taps until
 * UnlockTapAction clears them, and CoccoResetController.callback calls that reset.
 */
using UnityEngine;
using System.Collections;

public class CoccoController : ActivableSpot {

	bool CR_Running;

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

		// Reacts only while nothing is animating, the player stands still with its main action
		// available, and no tutorial is running. The hit collider must carry the "Spot" tag and
		// this object's name.
		if (!isAnimating && Input.GetButton ("Fire1") && !activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) {

			touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
			Collider2D Hit = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
			if (Hit && Hit.tag == "Spot" && Hit.name == spotName && !activePlayer.IsTappingSpot) {
				activePlayer.IsTappingSpot = true;
				SelectCorrectActionToShow(touchPosition);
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

		case GameCommonVariables.Fulmine_Name: 
			if (!CR_Running) 
			{
				CR_Running = true;
				StartCoroutine (ActionFulmine ());
			}
			break;
		case GameCommonVariables.Vento_Name:
			if (!CR_Running) {
				CR_Running = true;
				StartCoroutine (ActionVento ());
			}
			break;

		default:
			if (!CR_Running) 
			{
				CR_Running = true;
				StartCoroutine (ActionCommon ());
			}
			break;
		}
	}

	protected override IEnumerator ActionFulmine(){
		activePlayer.TriggerMainActionFromSpot_Fulmine (touchPosition,EsitoHotspot.esitoBase);
		yield return new WaitForSeconds(0.5f);

		TriggerAnimator ("fulmine");

	}


	protected override IEnumerator ActionVento(){

		// If the player is already animating, the 1.5 s wait is skipped. After the "vento"
		// trigger, a released Fire1 stops the player's action, while a held one leaves mainAction
		// set.
		if (!activePlayer.isAnimating){
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (1.5f);
		}

		TriggerAnimator ("vento");

		if (!Input.GetButton("Fire1")){
			activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		}
		else{
			activePlayer.mainAction = true;
		}

	}

	protected override IEnumerator ActionCommon(){

		TriggerAnimator ("tap");
		yield return null;
	}

}
