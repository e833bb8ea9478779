/*
 * Lets a rock spot react to taps by moving two rock animators between a heated state and a snowed
 * state. Update polls the fire button, projects the pointer onto the spot's plane and passes the
 * point to SelectCorrectActionToShow when the 2D collider hit has the Spot tag and this object's
 * name. The Termo and Neve characters each start one coroutine, and CR_Running guards it; any
 * other character clears the tap flags at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MassiTermo : ActivableSpot
{

	/// <summary>
	/// Set when a coroutine starts, so taps during it start nothing new. UnlockTapAction clears it,
	/// and so does the end of ActionNeve when no snow is near.
	/// </summary>
	bool CR_Running = false;

	public Animator MassoIncandescente;
	public Animator MassoNevicato;

	void Awake()
	{
		spotName = gameObject.name;
	}

	void Start ()
	{
		// Read again on each character change event, so actions always target the character in
		// control.
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;

	}
    private void OnEnable()
    {
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}

    private void OnDisable()
    {
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}

	void onChangeCharacter()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;

	}

	void Update()
	{
        if (!isAnimating && Input.GetButton("Fire1") && !activePlayer.IsMoving)
		{

			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

			Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

			// The IsTappingSpot flag set below keeps a held button from re-entering the action
			// every frame until the flag is cleared.
			if ((hit) && (hit.tag == "Spot") && (hit.name == spotName) && !activePlayer.IsTappingSpot)
			{
				activePlayer.IsTappingSpot = true;
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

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
		switch (activePlayer.CharacterName)
		{

			case GameCommonVariables.Termo_Name:
				if (!CR_Running)
				{
					CR_Running = true;
					StartCoroutine(ActionTermo());
				}
				break;

			case GameCommonVariables.Neve_Name:
				if (!CR_Running)
				{
					CR_Running = true;
					StartCoroutine(ActionNeve());
				}
				break;

			default:
				isAnimating = false;
				CR_Running = false;
				activePlayer.IsTappingSpot = false;
				break;
		}
	}

	protected override IEnumerator ActionNeve()
	{
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}
		
		// The snow counts only if its x lies strictly within 2 units of this spot. With the spot
		// at x=10, snow at 8.5 passes and snow at 12 does not.
		if ((WeatherSystem.Weather.CurrentSnow.transform.position.x < transform.position.x+2)&&(WeatherSystem.Weather.CurrentSnow.transform.position.x > transform.position.x - 2))
		{

			if (WeatherSystem.Weather.Snow.isPlaying)
			{
				MassoIncandescente.SetBool("termo", false);
				MassoNevicato.SetBool("neve", true);
				yield return new WaitForSeconds(8);
				MassoNevicato.SetBool("neve", false);

				// While the button is still held, the player's main action stays on instead of
				// being stopped.
				if (!Input.GetButton("Fire1"))
				{
					activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
				}
				else
				{
					activePlayer.mainAction = true;
				}
				// Leaves CR_Running and IsTappingSpot set; the reset below runs only when no snow
				// is falling near the spot.
				yield break;
			}

		}



		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionTermo()
	{
		activePlayer.isCold = false;

		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(3);
		}

		

		// When the player was idle, the glow starts 4 seconds after the tap and lasts 8 seconds.
		yield return new WaitForSeconds(1);
		MassoIncandescente.SetBool("termo", true);
		MassoNevicato.SetBool("neve", false);
		yield return new WaitForSeconds(8);
		MassoIncandescente.SetBool("termo", false);
		yield return new WaitForSeconds(1);

		if (!Input.GetButton("Fire1"))
		{
			activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		}
		else
		{
			activePlayer.mainAction = true;
		}

	}
}
