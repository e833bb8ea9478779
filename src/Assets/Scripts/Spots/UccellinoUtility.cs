/*
 * Forwards its private callback to the linked controller's UnlockTapAction, which lets the bird
 * react to presses again.
 */
using UnityEngine;

public class UccellinoUtility : MonoBehaviour
{
	public UccellinoController controller;

	void callback()
	{
		controller.UnlockTapAction();
	}
}
