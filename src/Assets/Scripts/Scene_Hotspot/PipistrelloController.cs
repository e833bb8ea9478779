/*
 * Gives every character the same reaction to a bat spot. A touch that begins while the player is
 * neither moving nor animating, and that hits this object's Spot collider, starts one ActionCommon
 * coroutine, which fires the tap animator trigger. CR_Running blocks further starts until
 * UnlockTapAction clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PipistrelloController : ActivableSpot
{

	bool CR_Running = false;

	void Awake()
	{
		spotName = gameObject.name;
	}

	void Start ()
	{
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
		// Only the first touch is read, and only in the frame its phase is Began, so holding a
		// finger down does not repeat the action.
		if (!isAnimating && Input.touchCount > 0)
		{


			if ((Input.GetTouch(0).phase == TouchPhase.Began) && (!activePlayer.IsMoving)&&(!activePlayer.isAnimating))
			{

				touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

				Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

				if ((hit) && (hit.tag == "Spot") && (hit.name == spotName))
				{
					SelectCorrectActionToShow(touchPosition);
				}
			}

		}
	}

	public void UnlockTapAction()
	{
		isAnimating = false;
		CR_Running = false;
	}

	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		touchPosition = touch;

		// The switch has only a default branch, so the character's name never changes the outcome.
		switch (activePlayer.CharacterName)
		{

			default:
				if (!CR_Running)
				{
					CR_Running = true;
					StartCoroutine(ActionCommon());
				}
				break;

		}

	}

	protected override IEnumerator ActionCommon()
	{
		TriggerAnimator("tap");
		yield return new WaitForSeconds(1.7f);
	}

	/// <summary>
	/// Shared by both sound methods, so only one bat sound plays at a time; the audio callback
	/// clears it.
	/// </summary>
	bool isPlayingSound = false;

	void IsNotPlaying()
	{
		isPlayingSound = false;
	}

	public void PlayTapSound()
	{
		if (!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Pipistrello_1-01", false, false, s => IsNotPlaying());
		}
	}

	public void PlayVolaSound()
	{
		if (!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Pipistrello_ali 2-01", false, false, s => IsNotPlaying());
		}
	}
}
