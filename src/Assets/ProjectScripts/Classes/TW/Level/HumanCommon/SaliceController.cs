using UnityEngine;
using System.Collections;

/// <summary>
/// Spot with a wind (Vento) action; every other character gets the common tap.
/// </summary>
public class SaliceController : ActivableSpot {
	bool CR_Running = false;
	
	public SaliceController ()
	{
	}

	void Awake() {
		spotName = gameObject.name;
	}
	
	// Use this for initialization
	void Start () {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	void OnEnable() {
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}
	
	void OnDisable()
	{
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}
	
	void onChangeCharacter() {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	/// <summary>
	/// This is where the magic happens.
	/// </summary>
	void Update () {

		// GetButton is true on every frame the button is held, so the IsTappingSpot check is what
		// stops a new start each frame.
		if (!isAnimating && Input.GetButton("Fire1")) {
			if(!activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) 
			{
				touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, gameObject.transform.position.z);

				Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

				if (hit && hit.tag == "Spot" && hit.name == spotName)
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
	
	public void UnlockTapAction()
	{
		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}
	
	/// <summary>
	/// Elegge l'azione corretta da visualizzare per questo spot, dipendentemente al personaggio selezionato
	/// </summary>
	/// <param name='touch'>
	/// Touch.
	/// </param>
	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		touchPosition = touch;
		activePlayer.IsTappingSpot = true;
		
		switch(activePlayer.CharacterName)
		{
			case "Vento":
			if(!CR_Running) { CR_Running = true; StartCoroutine(ActionVento()); }
			break;
			
			//Il tap COMMON potrebbe scatenare anche i sound di Lucky. 
			default:
			if(!CR_Running) { CR_Running = true; StartCoroutine(ActionCommon()); }
			break;
		}
	}
	
	protected override IEnumerator ActionVento()
	{
		// If the player is already animating, its action and the 1.2 s wait are skipped.
		if(!activePlayer.isAnimating) 
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);		// azione normale del vento
			yield return new WaitForSeconds(1.2f);	// tempo minimo prima che checkI l'azione del vento
		}

		TriggerAnimator("vento");

		// Released button stops the wind action; still held, mainAction is set back to true.
		if(!Input.GetButton ("Fire1")) {
			activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		} 
		else {
			activePlayer.mainAction = true;
		}
	}

	protected override IEnumerator ActionCommon()
	{
		TriggerAnimator("tap");
		yield return null;
	}
}
