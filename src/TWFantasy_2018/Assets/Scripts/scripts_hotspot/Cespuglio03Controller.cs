/*
 * Handles taps on a bush spot while the player's main action is on. Termo makes the bush wilt and
 * then bloom again, Pioggia and Fulmine end with the base outcome, and other characters are
 * refused at once. CR_Running is set before each coroutine starts, so only one action runs at a
 * time; ActionTermo leaves it set until UnlockTapAction runs. The two Termo sounds share
 * isPlayingSound, so they never overlap.
 */
using UnityEngine;
using System.Collections;

public class Cespuglio03Controller : ActivableSpot
{
	bool CR_Running = false;
	bool isPlayingSound = false;

	#region unityFunctions


	void Awake()
	{
		spotName = gameObject.name;
	}

	void Start()
	{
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

	// Update is called once per frame
	void Update ()
	{
		// A tap counts only while the player's mainAction is on and the player is not moving.
		if (isAnimating || !Input.GetButton ("Fire1") || activePlayer.isMoving || !activePlayer.mainAction || MainSceneLevelManager.Brain.tutorialOn )
		{
			return;
		}

		touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);

		Collider2D col = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));

		if (col && col.tag == "Spot" && col.name == spotName && !activePlayer.IsTappingSpot )
		{
			activePlayer.IsTappingSpot = true;
			SelectCorrectActionToShow(touchPosition);
		}
	}

	public void UnlockTapAction()
	{
		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}
	#endregion

	#region actionFunctions

	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		// Stores the touch and marks the tap before choosing the action.
		touchPosition = touch;
		activePlayer.IsTappingSpot = true;
		switch (activePlayer.CharacterName) 
		{

		case "Termo":
			if (!CR_Running) {
				CR_Running = true;
				StartCoroutine (ActionTermo ());
			}
			break;

		case "Pioggia":
			if (!CR_Running) {
				CR_Running = true;
				StartCoroutine (ActionPioggia ());
			}
			break;

		case "Fulmine":
			if (!CR_Running) {
				CR_Running = true;
				StartCoroutine (ActionFulmine ());
			}
			break;

		// Other characters release every lock immediately, so the next tap can be handled.
		default:
			isAnimating = false;
			CR_Running = false;
			activePlayer.IsTappingSpot = false;
			break;
		}
	}

	protected override IEnumerator ActionTermo()
	{
		activePlayer.isCold = false;
		// The main action is triggered either way; the 3 s wait happens only when the player was
		// idle.
		if (!activePlayer.isAnimating) 
		{
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (3f);
		} 
		else 
		{
			activePlayer.TriggerMainActionFromSpot (touchPosition);
		}

		// Wilts the bush, then one second later checks the button; after another second the bush
		// blooms again.
		TriggerAnimator("appassisce");

		yield return new WaitForSeconds (1f);

		// A released button ends the main action with the base outcome; a held button keeps
		// mainAction on.
		if (!Input.GetButton("Fire1"))
		{
			activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		} 
		else
		{
			activePlayer.mainAction = true;
		}

		yield return new WaitForSeconds (1f);
		TriggerAnimator("fiorisce");
	}

	protected override IEnumerator ActionFulmine()
	{
		// Fulmine unlocks in the same frame, without any wait.
		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoBase);


		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
		yield return null;
	}

	protected override IEnumerator ActionPioggia()
	{
		if (!activePlayer.isAnimating) 
		{
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (2.5f);

		} 

		// The tap lock is released before the button check; the spot unlock follows.
		activePlayer.IsTappingSpot = false;

		if (!Input.GetButton("Fire1"))
		{
			activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		} 
		else
		{
			activePlayer.mainAction = true;
		}
		isAnimating = false;
		CR_Running = false;
	}

	/// <summary>
	/// Same pattern as ActionPioggia, with a 1.2 s wait.
	/// </summary>
	protected override IEnumerator ActionVento()
	{
		if (!activePlayer.isAnimating) 
		{
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (1.2f);

		} 
		activePlayer.IsTappingSpot = false;
		if (!Input.GetButton("Fire1"))
		{
			activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		} 
		else
		{
			activePlayer.mainAction = true;
		}

		isAnimating = false;
		CR_Running = false;
	}

	#endregion


	#region sounds



	void IsNotPlaying()
	{
		isPlayingSound = false;
	}



	public void PlayTermo1Sound()
	{
		

		// The guard is cleared by the callback handed to PlayNewSound; while it is set, another
		// Termo sound request is skipped.
		if (!isPlayingSound) 
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Gruppo fiori_termo 1-01", false, false, s => IsNotPlaying());
		}
	}


	public void PlayTermo2Sound()
	{
		if (!isPlayingSound) 
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Gruppo fiori_termo 2-01", false, false, s => IsNotPlaying());
		}
	}


	#endregion

}
