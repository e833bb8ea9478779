/*
 * Relays callback to the linked GranchioController's UnlockTapAction, reopening that spot for
 * taps.
 */
using UnityEngine;

public class GranchioUtility : MonoBehaviour
{

    public GranchioController controller;
    void callback()
    {
        controller.UnlockTapAction();
    }

}
