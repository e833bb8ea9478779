/*
 * Hooks that release BoscoPostHotspot's tap lock through UnlockTapAction and play the two rainbow
 * sounds through AudioManager.
 */
using UnityEngine;

public class BoscoPostFunctionStop : MonoBehaviour 
{
    public BoscoPostHotspot controller;

    void callback()
    {
        controller.UnlockTapAction();
    }


    public void PlayArcobalenoNuvoleSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Arcobaleno_nuvole", false, false);
    }

    public void PlayArcobalenoEsceSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Arcobaleno", false, false);
    }
}
