/*
 * Reacts to taps on this spot. While Fire1 is held and the player is free, Update looks under the
 * mouse for a collider tagged Spot with this object's name and then calls
 * SelectCorrectActionToShow. Pioggia gets a coroutine that needs rain near the spot; every other
 * character only fires the tap trigger. CR_Running and the player's IsTappingSpot block more taps
 * until UnlockTapAction clears them or the rain check fails.
 */
using UnityEngine;
using System.Collections;




public class Cactus2Controller : ActivableSpot {

	/// <summary>
	/// Set when an action coroutine starts; cleared by UnlockTapAction or a failed rain check.
	/// </summary>
	bool CR_Running;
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
	
	// Update is called once per frame
	void Update () {
		if (isAnimating == false && Input.GetButton ("Fire1") && !this.activePlayer.isMoving && this.activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) {
			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, this.transform.position.z);
			Collider2D coll2D = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
			// A missing collider converts to false; IsTappingSpot stops a second tap while one is
			// being handled.
			if (coll2D && coll2D.tag == "Spot" && coll2D.name == spotName && !activePlayer.IsTappingSpot) {
				activePlayer.IsTappingSpot = true;
				SelectCorrectActionToShow (touchPosition);
			}
		}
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

		switch (this.activePlayer.CharacterName)
		{			
		case "Pioggia" :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionPioggia());
			}
			break;

		// Every character except Pioggia lands here.
		default :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionCommon());
			}
			break;

		}
	}
	protected override IEnumerator ActionPioggia ()
	{
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			// The 2.5 second wait is skipped if the player was already animating.
			yield return new WaitForSeconds(2.5f);
		}
		
		// The rain's x must be strictly between spot x - 2 and spot x + 2, and Rain must be
		// playing; with the spot at x=0, rain at 1.9 passes and 2.0 fails.
		if(WeatherSystem.Weather.CurrentRain.transform.position.x < this.transform.position.x + 2.0f)
		{
			if(WeatherSystem.Weather.CurrentRain.transform.position.x > this.transform.position.x - 2.0f && WeatherSystem.Weather.Rain.isPlaying)
			{
				//animatore Pioggia
				TriggerAnimator("pioggia");
				if(Input.GetButton("Fire1") == false)
				{
					this.activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
				}
				else
				{
					this.activePlayer.mainAction = true;
				}
			} else
			{
				// On failure both flags are cleared, so another tap can retry.
				CR_Running = false;
				this.activePlayer.IsTappingSpot = false;
			}
			
		} else
		{
			CR_Running = false;
			this.activePlayer.IsTappingSpot = false;
		}
		
	}
	/// <summary>
	/// Fires the tap trigger and finishes a frame later without touching the flags.
	/// </summary>
	protected override IEnumerator ActionCommon ()
	{
		TriggerAnimator("tap");
		yield return null;
	}
	void IsNotPlaying(){
	}
	public void PlayTapSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus2_tap-01", false, false, s => IsNotPlaying ());
	}
	public void PlayFioreINSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus1_fiore esce-01", false, false, s => IsNotPlaying ());
	}
	public void PlayFioreOUTSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus2_fiore entra-01", false, false, s => IsNotPlaying ());
	}

}
