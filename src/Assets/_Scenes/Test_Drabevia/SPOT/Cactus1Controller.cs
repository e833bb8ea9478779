/*
 * Starts a per-character reaction when the player taps this spot. Each frame, while Fire1 is held,
 * the player is not moving, mainAction is set and no tutorial runs, Update projects the mouse onto
 * the spot's z plane. It then uses OverlapPoint to look for a collider tagged Spot with this
 * object's name. A hit sets the player's IsTappingSpot, and SelectCorrectActionToShow starts the
 * coroutine for the CharacterName, guarded by CR_Running. Both flags stay set until
 * UnlockTapAction runs, except where the Neve or Pioggia coroutines clear them.
 */
using UnityEngine;
using System.Collections;




public class Cactus1Controller : ActivableSpot {

	/// <summary>
	/// True from the start of an action coroutine until UnlockTapAction or a coroutine clears it;
	/// while true, further taps start nothing.
	/// </summary>
	bool CR_Running;
	// Use this for initialization
	void Awake () {
		// The hit collider's name must equal this, which ties the tap to this spot.
		spotName = this.gameObject.name;	
	}
	
	void Start () {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	void OnEnable()
	{
		// Subscribing in OnEnable and removing in OnDisable keeps one handler per enabled spot, so
		// activePlayer follows character changes.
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

	/// <summary>
	/// Resets the three flags that gate taps, so the next tap can start an action.
	/// </summary>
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
		case "Fulmine" :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionFulmine());
			}
			break;
			
		case "Pioggia" :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionPioggia());
			}
			break;
		case "Neve" :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionNeve());
			}
			break;
		case "Nuvola" :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionNuvola());
			}
			break;
		case "Vento" :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionVento());
			}
			break;
		case "Termo" :
			if(!CR_Running)
			{
				CR_Running = true;
				StartCoroutine(ActionTermo());
			}
			break;
		// Any other name starts nothing, yet IsTappingSpot stays true until UnlockTapAction.
		default :
			break;
		}
	}

	protected override IEnumerator ActionFulmine ()
	{
	//animatore Fulmine
		activePlayer.TriggerMainActionFromSpot_Fulmine (touchPosition , EsitoHotspot.esitoBase);
		// Half a second passes between the player's action and the spot's fulmine animation.
		yield return new WaitForSeconds (0.5f);

		TriggerAnimator ("fulmine");
	}

	protected override IEnumerator ActionVento ()
	{
		// The 1.2 second wait happens only if the player was not already animating.
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(1.2f);
		}
	//animatore Vento
	TriggerAnimator ("vento");

		// Releasing Fire1 ends the player's action; holding it keeps mainAction true.
		if (Input.GetButton ("Fire1") == false) {
			this.activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		} else {
			this.activePlayer.mainAction = true;
		}
	}

	protected override IEnumerator ActionPioggia ()
	{
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}

		// The rain must lie strictly within 2 units of this spot on x and be playing: with the
		// spot at x=5, rain at 6.5 passes and rain at 7.2 fails.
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
				// On a miss both flags are cleared here, so the player can tap again without
				// UnlockTapAction.
				CR_Running = false;
				this.activePlayer.IsTappingSpot = false;
			}
				
		} else
		{
			CR_Running = false;
			this.activePlayer.IsTappingSpot = false;
		}

	}

	protected override IEnumerator ActionNuvola ()
	{
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.noPower);
			yield return new WaitForSeconds(1.5f);
		}
		
		//animatore Nuvola
		TriggerAnimator("nuvola");
	}

	protected override IEnumerator ActionTermo ()
	{
		this.activePlayer.isCold = false;
		// Both branches trigger the player's action; only a player who was not animating gets the
		// 3 second wait before termo.
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(3f);
		}
		else
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);

		}
		TriggerAnimator("termo");
		yield return new WaitForSeconds (1f);
		if (Input.GetButton ("Fire1") == false) {
			this.activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		} else {
			this.activePlayer.mainAction = true;
		}

	}

	protected override IEnumerator ActionNeve ()
	{
		// After 2 seconds this action plays Neve_deluso and clears both flags itself.
		activePlayer.TriggerAnimator(GameCommonVariables.Neve_action);
		yield return new WaitForSeconds (2f);
		this.activePlayer.TriggerAnimator(GameCommonVariables.Neve_deluso);
		CR_Running = false;
		
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}
	/// <summary>
	/// Empty callback passed to each PlayNewSound call.
	/// </summary>
	void IsNotPlaying(){
	}


	/// <summary>
	/// Uses the same clip as PlayTapSound.
	/// </summary>
	public void PlayFulmineSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus2_tap-01", false, false, s => IsNotPlaying ());
	}
	public void PlayTapSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus2_tap-01", false, false, s => IsNotPlaying ());
	}
	public void PlayVentoSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus3_vento-01", false, false, s => IsNotPlaying ());
	}
	public void PlayNuvolaSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus3_nuvola-01", false, false, s => IsNotPlaying ());
	}
	public void PlayBeveSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus_beve", false, false, s => IsNotPlaying ());
	}
	public void PlayFioreINSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus1_fiore esce-01", false, false, s => IsNotPlaying ());
	}
	public void PlayFioreOUTSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus2_fiore entra-01", false, false, s => IsNotPlaying ());
	}
	public void PlayTermoINSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus3_termo-01", false, false, s => IsNotPlaying ());
	}
	public void PlayTermoOUTSound(){
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cactus3_termo 2-01", false, false, s => IsNotPlaying ());
	}
}
