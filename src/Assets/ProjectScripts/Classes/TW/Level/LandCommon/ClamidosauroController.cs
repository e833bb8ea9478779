using UnityEngine;
using System.Collections;

/// <summary>
/// Spot with a wind (Vento) action; any other character gets the common tap.
/// </summary>
public class ClamidosauroController : ActivableSpot {
	bool CR_Running = false;
	
	public ClamidosauroController ()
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
						SelectCorrectActionToShow(touchPosition);	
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
		// If the player is already animating, its action and the 1 s wait are skipped.
		if(!activePlayer.isAnimating) 
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);		// azione normale del vento
			yield return new WaitForSeconds(1f);	// tempo minimo prima che checkI l'azione del vento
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
		// Nothing follows the wait, so CR_Running stays true until UnlockTapAction.
		yield return new WaitForSeconds(1.7f);
	}
	
	/// <summary>
	/// Target of the sound callbacks here; it changes no state.
	/// </summary>
	void IsNotPlaying()
	{
	}

    /// <summary>
    /// Eseguo l'animazione quando tocco la lucertola con il vento
    /// </summary>
    public void PlayLinguaFuoriSound()
    {
        // No playing guard: every call starts a new sound.
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Lucertola_tira fuori la lingua-01",false,false,delegate(Sound s) 
        {
            IsNotPlaying();
        });
    }

    /// <summary>
    /// Eseguo l'animazione quando tocco la lucertola con il vento
    /// </summary>
	public void PlayVentoSound()
	{
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Lucertola_vento-01",false,false,delegate(Sound s) 
        {
            IsNotPlaying();
        });
	}
}
