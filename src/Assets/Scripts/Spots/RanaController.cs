/*
 * Frog spot that reacts only while the active player is in a main action and no tutorial runs. A
 * press on its collider takes the player's IsTappingSpot lock and starts one reaction, gated by
 * CR_Running. Fulmine, Neve and Vento get their own power sequences, and every other character
 * gets a random tap animation. UnlockTapAction clears isAnimating, CR_Running and the lock, but it
 * is not called within this class. The sound methods share isPlayingSound so that a second frog
 * sound is skipped while one plays.
 */
using UnityEngine;
using System.Collections;

public class RanaController : ActivableSpot
{
	private bool CR_Running = false;
	private bool isPlayingSound;

	private void Awake ()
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

	void Update () {
		if (!isAnimating)
		{
			if (Input.GetButton ("Fire1"))
			{
				// Unlike the other spots, this one requires mainAction to be true, so the frog
				// reacts to a power being used rather than to a plain tap.
				if(!activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn)
				{
					touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
					Collider2D colliderSpot = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

					if(colliderSpot != null)
						if(colliderSpot.tag == "Spot" && colliderSpot.name == spotName)
						{
							if(!activePlayer.IsTappingSpot)
							{
								activePlayer.IsTappingSpot = true;
								SelectCorrectActionToShow(touchPosition);
							}
						}
				}
			}
		}
	}

	void UnlockTapAction()
	{
		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override void SelectCorrectActionToShow(Vector3 touch){

		touchPosition = touch;
		activePlayer.IsTappingSpot = true;

		switch (activePlayer.CharacterName){
		case "Fulmine":
			if(!CR_Running){
				CR_Running = true;
				StartCoroutine(ActionFulmine());
			}
			break;
		case "Neve":
			if(!CR_Running){
				CR_Running = true;
				StartCoroutine(ActionNeve());
			}
			break;
		case "Vento":
			if(!CR_Running){
				CR_Running = true;
				StartCoroutine(ActionVento());
			}
			break;
		// The default branch covers Pioggia, Nuvola, Termo and any other name.
		default:
			if(!CR_Running){
				CR_Running = true;
				StartCoroutine(ActionCommon());
			}
			break;
		}

	}

	protected override IEnumerator ActionFulmine()
	{
		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoBase);
		yield return new WaitForSeconds(0.5f);
		TriggerAnimator("fulmine");
	}
	
	protected override IEnumerator ActionNeve()
	{
		// When the player is already animating, the main action is not started and the 1.2-second
		// wait is skipped.
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(1.2f);
		}
		TriggerAnimator("neve");
		yield return new WaitForSeconds(2f);
		TriggerAnimator("neve");
		// If the button is still held when the sequence ends, mainAction stays true and the player
		// stays in power mode; otherwise the action stops with esitoBase.
		if (!Input.GetButton("Fire1"))
		{
			activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		}
		else
		{
			activePlayer.mainAction = true;
		}
	}
	
	protected override IEnumerator ActionVento()
	{
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(1f);
		}
		TriggerAnimator("vento");
		if (!Input.GetButton("Fire1"))
		{
			activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		}
		else
		{
			activePlayer.mainAction = true;
		}
	}

	protected override IEnumerator ActionCommon()
	{
		// The integer Random.Range excludes its upper bound, so this yields 1 or 2, giving "tap1"
		// or "tap2".
		int random = Random.Range (1, 3);
		string triggerAction = "tap" + random;
		TriggerAnimator(triggerAction);
		yield return null;
	}

	private void IsNotPlaying(){
		isPlayingSound = false;
	}

	public void PlayFulmineSound(){
		if (!isPlayingSound) {
			isPlayingSound = true;
			// isPlayingSound stays set until AudioManager invokes this delegate.
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/ranocchio_saltella-01", false, false, delegate(Sound s) {
				IsNotPlaying ();
			});
		}
	}
	public void PlayNeveSound(){
		if (!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/ranocchio_neve-01", false, false, delegate(Sound s) {
				IsNotPlaying ();
			});
		}
	}
	public void PlayCraSound(){
		if (!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/ranocchio_gracida-01", false, false, delegate(Sound s) {
				IsNotPlaying ();
			});
		}
	}
	public void PlayInsettoSound(){
		if (!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/ranocchio_lingua con insetto-01", false, false, delegate(Sound s) {
				IsNotPlaying ();
			});
		}
	}
	/// <summary>
	/// Unlike the other sound methods, this one plays even while another frog sound runs, and it
	/// still sets the flag.
	/// </summary>
	public void PlayVentoSound(){
		isPlayingSound = true;
		AudioManager.Main.PlayNewSound ("Sounds/SPOT/ranocchio_vento-01", false, false, delegate(Sound s) {
			IsNotPlaying ();
		});
	}
}
