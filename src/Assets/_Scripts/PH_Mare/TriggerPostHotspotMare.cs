/*
 * Drives the spot that Nebbia_Hotspot enables once it is solved. ExitCard, called from
 * Nebbia_Hotspot, triggers card2 while no CardVento key is saved, and taps on this object's
 * collider run a coroutine chosen by the current character. Pioggia alone uses esitoBase and goes
 * on to this object's "active" animation, the player's Pioggia_yeah and, after 20 s, a card. The
 * other characters end with esitoDeluso, or esitoImbarazzato for Termo, and release CR_Action,
 * isAnimating and IsTappingSpot themselves. After Pioggia, CR_Action and isAnimating stay set
 * until UnlockTapAction runs.
 */
using UnityEngine;
using System.Collections;

public class TriggerPostHotspotMare : ActivableSpot {
	 
	bool CR_Action;

	public CardScript card;
	public CardScript card2;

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
		
	public void UnlockTapAction(){
		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}


	void Update () {

		if (MainSceneLevelManager.Brain.eventSystem.IsPointerOverGameObject())
			return;
		// Update does not test isAnimating or mainAction here; repeated taps are held back by
		// IsTappingSpot and CR_Action instead.
		if (Input.GetButton ("Fire1") && !activePlayer.IsMoving && !activePlayer.isBlockedByHotspot && MainSceneLevelManager.Brain.mainCamera.isZoomed) {
			touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
			Collider2D Hit = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
			// The tap lock is read and set on MainSceneLevelManager's current player, which
			// onChangeCharacter keeps equal to activePlayer.
			if (Hit && Hit.tag == "Spot" && Hit.name == spotName && !MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot) {
				MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

	public void ExitCard(){
			//show first card
			if (!PlayerPrefs.HasKey (GameCommonVariables.CardVento)) {
				card2.animator.SetTrigger ("tap");
			}
	
	}

	protected override void SelectCorrectActionToShow(Vector3 touch){

		if (MainSceneLevelManager.Brain.eventSystem.IsPointerOverGameObject())
			return;
		if (!MainSceneLevelManager.Brain.isChangingHero)
		{
			// isAnimating is raised for every character here, including ones with no case, and the
			// coroutines lower it again.
			isAnimating = true;
			touchPosition = touch;
			activePlayer.IsTappingSpot = true;

			switch (activePlayer.CharacterName) 
			{
			case GameCommonVariables.Termo_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionTermo ());
				}
				break;

			case GameCommonVariables.Fulmine_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionFulmine ());
				}
				break;
			case GameCommonVariables.Pioggia_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionPioggia ());
				}
				break;
			case GameCommonVariables.Neve_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionNeve ());
				}
				break;
			case GameCommonVariables.Nuvola_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionNuvola ());
				}
				break;
			case GameCommonVariables.Vento_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionVento ());
				}
				break;
						
			default:
				break;
			}
	}
	}


	protected override IEnumerator ActionTermo(){
		CR_Action = true;
		activePlayer.isCold = false;
		// Termo waits 4 s in total when the player was idle, and only 1 s if it was already
		// animating.
		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (3f);
		}
		yield return new WaitForSeconds (1f);
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoImbarazzato);
		isAnimating = false;
		CR_Action = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionNeve(){
		
		CR_Action = true;

		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (2.5f);
		}
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);

		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;

		yield return null;

	}
	protected override IEnumerator ActionPioggia(){
		CR_Action = true;

		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (2.5f);
		}
		// IsTappingSpot is released before the long sequence, so other spots can take taps during
		// the 20 s wait while CR_Action still blocks this one.
		activePlayer.IsTappingSpot = false;

		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);


		TriggerAnimator ("active");
		activePlayer.TriggerAnimator (GameCommonVariables.Pioggia_yeah);
		yield return new WaitForSeconds (20f);

		// The card appears 20 s after the "active" trigger, and only while no CardPHpioggia key is
		// saved.
		if (!PlayerPrefs.HasKey (GameCommonVariables.CardPHpioggia)) {
			card.animator.SetTrigger ("tap");
		}
	}

	protected override IEnumerator ActionFulmine(){
		CR_Action = true;

		// Fulmine needs no stop call because its trigger takes the outcome; the locks clear after
		// 0.5 s.
		activePlayer.TriggerMainActionFromSpot_Fulmine (touchPosition,EsitoHotspot.esitoDeluso);
		yield return new WaitForSeconds(0.5f);

		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}
	protected override IEnumerator ActionVento(){
		CR_Action = true;

		if (!activePlayer.isAnimating){
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (2.5f);
		}

		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);

		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionNuvola(){
		CR_Action = true;

		activePlayer.TriggerMainActionFromSpot_Nuvola (touchPosition,EsitoHotspot.esitoDeluso);

		yield return new WaitForSeconds (2.5f);

		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}

	void IsNotPlaying(){
		isPlayingSound = false;
	}

	public void PlayTempestaSound(){
		// A second call is ignored until the clip's completion callback clears isPlayingSound.
		if (!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Tempesta", false,false, s => {
				IsNotPlaying();
			});
		}
	}

}
