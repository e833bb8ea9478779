/*
 * Each frame, slides a container toward one of two x positions offset by the screen width, and
 * mirrors the open state into the Animator's "isOpen" bool; setIsOpen toggles that state.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour
{

	const int startRotationAngle = 0;

	const int startPosX = 500;
	const int targetPosX = 198;

	int relativeStartPosX;
	int relativeTargetPosX;

	public RectTransform container;

	public bool isOpen;

	public Animator animator;



	void Awake ()
	{
		// A screen 1920 pixels wide, for example, gives a closed x of 2420 and an open x of 2118.
		relativeStartPosX = startPosX + Screen.width;
		relativeTargetPosX = targetPosX + Screen.width;
		
	}



	void Update ()
	{
		Vector3 position = container.position;
		position.x = Mathf.Lerp (position.x, (isOpen) ? relativeTargetPosX : relativeStartPosX, Time.deltaTime * 5);
		container.position = position;

		if (isOpen) {
			animator.SetBool ("isOpen", true);
		} else {
			animator.SetBool ("isOpen", false);
		}


	}




	public void setIsOpen () {
		isOpen = !isOpen;
	}



}
