/*
 * Acts as a tappable dinosaur spot. Each frame a held tap on this object's "Spot" collider starts
 * one coroutine for the active hero. Termo toggles the frozen state and the player's isCold; every
 * other hero triggers the tap animation. After a Termo action, locked stays set for a further 2 s,
 * and a Termo tap during that time releases the tap locks at once and does nothing else. The sound
 * methods play without an overlap guard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DinoController : ActivableSpot {
	
	/// <summary>
	/// Stays true from the start of an action until UnlockTapAction clears it, or until ActionTermo
	/// finds the spot locked.
	/// </summary>
	bool CR_Running = false;

    bool congelato = true;

	/// <summary>
	/// Cooldown flag. Unlock clears it 2 s after a Termo action finishes.
	/// </summary>
	bool locked = false;
	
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
	void Update () {
		
		// Taps are ignored during spot animation, hero movement, the tutorial, or when mainAction
		// is off.
		if(!isAnimating && Input.GetButton("Fire1") && !activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn)
		{
			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
			Collider2D col = Physics2D.OverlapPoint (new Vector2(touchPosition.x, touchPosition.y));
			// A hit must be this object's own "Spot" collider, and the hero must not already be
			// tapping a spot.
			if(null !=  col && col.tag == "Spot" && col.name == spotName &&  !activePlayer.IsTappingSpot)
			{
				activePlayer.IsTappingSpot = true;
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}
	
	/// <summary>
	/// Clears both locks so another tap can start an action.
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
		// Runs the action only when the cooldown has passed. Example: a second Termo tap 1 s after
		// the first action ends lands in the else branch and clears the locks at once.
		if (!locked)
		{
			locked = true;
			
			// Toggles the frozen state and sets the hero's isCold to match.
			if (congelato)
			{
				activePlayer.isCold = false;
				congelato = false;
			}
			else
			{
				activePlayer.isCold = true;
				congelato = true;
			}
			
	
			// An idle hero gets 3 s for its action before the dinosaur animates; a hero that is
			// already animating does not wait.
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

			// After 1 s, a released button ends the hero's action with esitoBase. A held button
			// keeps mainAction on.
			if (!Input.GetButton("Fire1"))
			{
				activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
			}
			else
			{
				activePlayer.mainAction = true;
			}

			// Starts the 2 s cooldown only after the whole action has finished.
			StartCoroutine(Unlock());
		}
		else
		{
			// When locked, resets the same flags as UnlockTapAction so taps are not left blocked.
			isAnimating = false;
			CR_Running = false;
			activePlayer.IsTappingSpot = false;
		}
        
    }

	IEnumerator Unlock()
	{
		yield return new WaitForSeconds(2);
		locked = false;
	}
	
	/// <summary>
	/// Triggers the tap animation and ends after one frame.
	/// </summary>
	protected override IEnumerator ActionCommon()
	{
		TriggerAnimator("tap");
		yield return null;
	}

    /// <summary>
    /// Empty completion callback: these sounds keep no playing flag.
    /// </summary>
    void IsNotPlaying()
    {
        
    }

    public void PlayTapSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Dinosauro_tap", false, false, s => IsNotPlaying());
    }

    public void PlayScioglieSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Dinosauro_termo 1-01", false, false, s => IsNotPlaying());
    }

    public void PlayCongelaSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Dinosauro_termo 2-01", false, false, s => IsNotPlaying());
    }

    public void PlayRuggisceSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Dinosauro_ruggisce-01", false, false, s => IsNotPlaying());
    }
}
