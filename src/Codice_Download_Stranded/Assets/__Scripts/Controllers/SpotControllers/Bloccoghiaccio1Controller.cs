/*
 * Acts as a tappable ice block. Each frame it checks whether a held tap hits this object's "Spot"
 * collider, then starts one coroutine for the active hero. Termo toggles the frozen state and the
 * player's isCold; every other hero plays the tap animation. CR_Running keeps a new action from
 * starting until UnlockTapAction clears it, and activePlayer is read again from
 * MainSceneLevelManager.Brain whenever the hero changes. The two sound methods share
 * isPlayingSound, so only one of them plays at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bloccoghiaccio1Controller : ActivableSpot {
	
	/// <summary>
	/// True from the moment an action starts until UnlockTapAction runs. Nothing else in this class
	/// clears it.
	/// </summary>
	bool CR_Running = false;
    bool isPlayingSound = false;

    /// <summary>
    /// Starts frozen, so the first Termo tap melts the block.
    /// </summary>
    public bool congelato = true;

	void Awake()
	{
		spotName = gameObject.name;
	}
	
	void Start()
	{
		// Brain is assigned in the manager's Awake, so it is already set when Start runs.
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
	void Update () {
		
		// Taps are ignored while the spot is animating, while the hero is moving, while the hero's
		// mainAction is off, and while the tutorial is on.
		if(!isAnimating && Input.GetButton("Fire1") && !activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn)
		{
			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
			Collider2D col = Physics2D.OverlapPoint (new Vector2(touchPosition.x, touchPosition.y));
			// A collider counts as a hit when it is tagged "Spot" and has the same name as this
			// object, and the hero is not already tapping a spot.
			if(null !=  col && col.tag == "Spot" && col.name == spotName &&  !activePlayer.IsTappingSpot)
			{
				activePlayer.IsTappingSpot = true;
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}
	
	/// <summary>
	/// Releases both the spot and the hero's tap lock so the next tap can start an action.
	/// </summary>
	public void UnlockTapAction()
	{
		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}

	
	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		touchPosition = touch;
		activePlayer.IsTappingSpot = true;
		switch(activePlayer.CharacterName)
		{
			case "Termo":
				if(!CR_Running)
				{
			 		CR_Running = true;
		       		StartCoroutine(ActionTermo());
				}
				
				break;
			default:
				if(!CR_Running)
				{
			 		CR_Running = true;
		       		StartCoroutine(ActionCommon());
				}
				
		    break;
		}
	}


    protected override IEnumerator ActionTermo()
    {
        // Toggles the state. Example: the first Termo tap sets congelato to false and isCold to
        // false; the second sets both to true.
        if(congelato)
        {
            activePlayer.isCold = false;
            congelato = false;
        }
        else
        {
            activePlayer.isCold = true;
            congelato = true;
        }

        // If the hero is idle, its action gets 3 s before the block animates; if it is already
        // animating, the block animates at once.
        if (!activePlayer.isAnimating)
        {
            activePlayer.TriggerMainActionFromSpot(touchPosition);
            yield return new WaitForSeconds(3);
        }
        else
        {
            activePlayer.TriggerMainActionFromSpot(touchPosition);
        }
		TriggerAnimator("termo");
        yield return new WaitForSeconds(1);

        // After 1 s, a released button ends the hero's action with esitoBase. A held button keeps
        // mainAction on.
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
		TriggerAnimator("tap");
		yield return new WaitForSeconds(1.7f);
	}

    void IsNotPlaying()
    {
        isPlayingSound = false;
    }

    /// <summary>
    /// A sound that is already playing blocks the freeze sound until its completion callback clears
    /// the flag.
    /// </summary>
    public void PlayCongelaSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/SPOT/Blocco ghiaccio2_chiude-01", false, false, s => IsNotPlaying());
        }
    }

    public void PlayScioglieSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/SPOT/Blocco ghiaccio2_scioglie-01", false, false, s => IsNotPlaying());
        }
    }
}
