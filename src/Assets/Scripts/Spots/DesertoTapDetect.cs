/*
 * Handles taps on one desert ray, and only while Deserto_Hotspot is active, the camera is zoomed
 * and no GUI or tutorial is open. Presses over UI, or on a cloud power found by a 3D raycast, are
 * skipped. A valid press takes the player's IsTappingSpot lock and starts a reaction chosen by
 * character name. Fulmine, Pioggia, Neve, Termo and Vento each end in a disappointed outcome and a
 * Tempus message from the hotspot, while Nuvola starts its cloud action at the pointer.
 * DesertoController fixes the ray through launchTrigger, which saves the animation step under this
 * object's name so that Deserto_Hotspot.LoadGame can replay it.
 */
using UnityEngine;
using System.Collections;

public class DesertoTapDetect : ActivableSpot
{
	/// <summary>
	/// True while a reaction coroutine runs, so only one runs at a time.
	/// </summary>
	private bool CR_Action;
	public bool isFixed = false;

	public Deserto_Hotspot deserto;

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
		if (deserto.ObjectIsActive) {
	
			// Presses over UI elements are dropped before any spot check.
			if (MainSceneLevelManager.Brain.eventSystem.IsPointerOverGameObject ())
			{
				return;
			}
			if (Input.GetButton ("Fire1"))
			{
			
				if(!MainSceneLevelManager.Brain.currentPlayer.isMoving &&
				   !MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot &&
				   !isFixed && MainSceneLevelManager.Brain.mainCamera.isZoomed 
				   && !MainSceneLevelManager.Brain.GUIOpen
				   && !MainSceneLevelManager.Brain.tutorialOn)
				{
					touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					// A press whose first 3D hit is a cloud power belongs to dragging that cloud,
					// not to this ray.
					if (Physics.Raycast(ray, out hit))
					{
						if (hit.transform.tag == "MHPower")
						{
							return;
						}
					}
					
					Collider2D colliderSpot = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
					
					if(colliderSpot != null)
						if(colliderSpot.tag == "Spot" && colliderSpot.name == spotName)
						{
							// The press is also refused while a cloud is being dragged, so a drag
							// that ends over the ray does not count as a tap.
							if(!MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot
							   && !MainSceneLevelManager.Brain.currentPlayer.draggingCloud)
							{
								MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;
								SelectCorrectActionToShow(touchPosition);
							}
						}
				}
			}
		}
	}

	protected override void SelectCorrectActionToShow(Vector3 touch){
		// The state is checked again here. When the press is refused, the IsTappingSpot lock that
		// Update took is released, or no spot could be tapped afterwards.
		if(deserto.ObjectIsActive
		   && !MainSceneLevelManager.Brain.isChangingHero 
		   && !MainSceneLevelManager.Brain.GUIOpen)
		{
			switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName)
			{
			case "Fulmine":
				// When CR_Action is already set the press is dropped, and the running coroutine
				// releases IsTappingSpot when it ends.
				if (!CR_Action){
					StartCoroutine(ActionFulmine());
				}
				break;
			case "Pioggia":
				if (!CR_Action){
					StartCoroutine(ActionPioggia());
				}
				break;
			case "Neve":
				if (!CR_Action){
					StartCoroutine(ActionNeve());
				}
				break;
			case "Nuvola":
				if (!CR_Action){
					StartCoroutine(ActionNuvola());
				}
				break;
			case "Vento":
				if (!CR_Action){
					StartCoroutine(ActionVento());
				}
				break;
			case "Termo":
				if (!CR_Action){
					StartCoroutine(ActionTermo());
				}
				break;
			}
		}
		else
			MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}

	/// <summary>
	/// Neve plays its own animator triggers rather than a main action, waits 2 seconds, and then
	/// plays the disappointed animation.
	/// </summary>
	protected override IEnumerator ActionNeve()
	{
		CR_Action = true;
		activePlayer.TriggerAnimator(GameCommonVariables.Neve_action);
		yield return new WaitForSeconds(2f);
		activePlayer.TriggerAnimator(GameCommonVariables.Neve_deluso);
		deserto.MessagePlayerWithTempus ();
		CR_Action = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}
	
	protected override IEnumerator ActionPioggia()
	{
		CR_Action = true;
		// If the player is already animating, the main action is not started and there is no wait;
		// the coroutine goes straight to the stop with esitoDeluso.
		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating){
			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		deserto.MessagePlayerWithTempus ();
		CR_Action = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}
	
	protected override IEnumerator ActionFulmine()
	{
		CR_Action = true;
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoDeluso);
		yield return new WaitForSeconds(0.5f);
		deserto.MessagePlayerWithTempus ();
		CR_Action = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionTermo()
	{
		CR_Action = true;
		// isCold is cleared first. The coroutine waits 4 seconds in total when it starts the
		// action (3 + 1) and 1 second when the player is already animating.
		MainSceneLevelManager.Brain.currentPlayer.isCold = false;

		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating){
			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(3f);
		}
		
		yield return new WaitForSeconds(1);
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		deserto.MessagePlayerWithTempus ();
		CR_Action = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}

	
	protected override IEnumerator ActionVento()
	{
		CR_Action = true;
		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
		{
			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		deserto.MessagePlayerWithTempus ();
		CR_Action = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionNuvola()
	{
		CR_Action = true;
		// This local value hides the field and is recomputed at depth 2 rather than at the plane z
		// used in Update. The outcome is esitoBase, not the disappointed one the other characters
		// get.
		Vector3 touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2);
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.esitoBase);
		// Waits one frame before releasing the flags.
		yield return null;
		CR_Action = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}

	public void launchTrigger(string triggerText){
		// Disables this ray's 2D collider so a fixed ray can no longer be tapped, and stores the
		// step so LoadGame can replay it.
		GetComponent<BoxCollider2D> ().enabled = false;
		PlayerPrefs.SetString (this.gameObject.name, triggerText);
		TriggerAnimator (triggerText);
	}
}
