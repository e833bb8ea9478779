/*
 * Forwards callback to the duck controller's UnlockTapAction, which releases its tap locks.
 */
using UnityEngine;

public class PaperaUtility : MonoBehaviour {

	public PaperaController controller;

    void callback() {
    	controller.UnlockTapAction();
    }

}
