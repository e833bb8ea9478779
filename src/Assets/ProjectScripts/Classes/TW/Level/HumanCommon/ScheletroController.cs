using UnityEngine;
using System.Collections;

/// <summary>
/// Spot with Fulmine, Nuvola and Vento actions; any other character gets the common tap.
/// </summary>
public class ScheletroController : ActivableSpot {
	bool CR_Running = false;
	
	public ScheletroController ()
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
		// If our object is not animating, we can check for input.
		if (!isAnimating && Input.GetButton("Fire1")) {	
			// PLAYER IS NOT MOVING AND MAIN ACTION ENABLED AND TUTORIAL OFF
			if(!activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) 
			{
				touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, gameObject.transform.position.z);
				Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

				//We hit an object!
				if (hit && hit.tag == "Spot" && hit.name == spotName) 
				{
					// Shared player lock: only one spot at a time can start an action.
					if(!activePlayer.IsTappingSpot)
					{
						activePlayer.IsTappingSpot = true;
						SelectCorrectActionToShow(touchPosition);	 	// Azioni animate (Vento, Fulmine, Nuvola, Common)
					}
				}
			}	
		}
	}
	
	/// <summary>
	/// Releases the tap lock; until it runs this spot ignores input.
	/// </summary>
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
			case "Fulmine":
			if(!CR_Running) { CR_Running = true; StartCoroutine(ActionFulmine()); }
			break;
			
			case "Nuvola":
			if(!CR_Running) { CR_Running = true; StartCoroutine(ActionNuvola()); }
			break;
			
			case "Vento":
			if(!CR_Running) { CR_Running = true; StartCoroutine(ActionVento()); }
			break;
			
			//Il tap COMMON potrebbe scatenare anche i sound di Ally. 
			default:
			if(!CR_Running) { CR_Running = true; StartCoroutine(ActionCommon()); }
			break;
		}
	}
	
	protected override IEnumerator ActionVento()
	{
		// If the player is already animating, its action and the 1.7 s wait are skipped.
		if(!activePlayer.isAnimating) 
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(1.7f);	// tempo minimo prima che checkI l'azione del vento
		}
		
		TriggerAnimator("vento");
		// Here the wind action is stopped after the animation whether or not the button is still
		// held.
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
	}
	
	protected override IEnumerator ActionFulmine()
	{
		// Player action first, then the skeleton trigger 0.5 s later.
		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoBase);
		yield return new WaitForSeconds(0.5f);

		TriggerAnimator("fulmine");
	}

	protected override IEnumerator ActionNuvola()
	{
		// Nuvola passes noPower, not esitoBase.
		activePlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.noPower);
		yield return new WaitForSeconds(1.5f);

		TriggerAnimator("nuvola");
	}
	
	protected override IEnumerator ActionCommon()
	{
		activePlayer.IsTappingSpot = true;
		
		TriggerAnimator("tap");
		// Nothing follows the wait, so the lock still depends on UnlockTapAction.
		yield return new WaitForSeconds(1.7f);
	}

	/// <summary>
	/// Target of every sound callback in this class; it changes no state.
	/// </summary>
	void IsNotPlaying()
	{
	}

    /// <summary>
    /// Eseguo l'animazione quando tocco lo scheletro di coyote col fulmine
    /// </summary>
    public void PlayFulmineSound()
    {
        // These sound methods have no playing guard, so every call starts a new sound even while
        // one is playing.
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Scheletro Coyote_balletto-01",false,false,delegate(Sound s) 
        {
            IsNotPlaying();
        });
    }

    /// <summary>
    /// Eseguo l'animazione quando tocco lo scheletro di coyote senza personaggio
    /// </summary>
	public void PlayTapSound()
	{
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Scheletro Coyote_saltello-01",false,false,delegate(Sound s) 
        {
            IsNotPlaying();
        });
	}

    /// <summary>
    /// Eseguo l'animazione quando tocco lo scheletro di coyote con il vento
    /// </summary>
	public void PlayVentoSound()
	{
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Scorpione cammina-01",false,false,delegate(Sound s) 
        {
            IsNotPlaying();
        });
	}

    /// <summary>
    /// Eseguo l'animazione quando tocco lo scheletro di coyote con la nuvola
    /// </summary>
	public void PlayNuvolaSound()
	{
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Scheletro Coyote_con nuvola-01",false,false,delegate(Sound s) 
        {
            IsNotPlaying();
        });
	}

    /// <summary>
    /// Eseguo l'animazione quando tocco lo scheletro di coyote con la nuvola
    /// </summary>
    public void PlayNuvola_BelatoSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Scheletro Coyote_belato-01",false,false,delegate(Sound s) 
        {
            IsNotPlaying();
        });
    }
}
