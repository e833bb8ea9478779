/*
 * Runs a shorter version of the staged stone fall, with four ice pieces and three stages. Update
 * moves the animator on when piece 1 or 2 is gone, then piece 3, then piece 4, and stage 3 is the
 * last. Reaching Step_3 starts ExplosionPart3. After 2 seconds it marks the stone fallen, tells
 * ArticoHotspotController, and melts every object tagged "HotspotTermo_fase3" at 0.3-second
 * intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Masso2Caduta : ActivableSpot
{
    public ArticoHotspotController artico;
    public Animator controllerAnimator;
    public Animator controllerGhiaccio1;
    public Animator controllerGhiaccio2;
    public Animator controllerGhiaccio3;
    public Animator controllerGhiaccio4;
    GameObject[] listaGhiaccio;
    public bool isFallen = false;

    private void Awake()
    {
        spotName = this.gameObject.name;
    }

    void Update()
    {
        // Step_3, not masso_end, ends the checks here because this chain stops at three steps.
        if (artico.gameObject.activeSelf && !controllerAnimator.GetBool("Step_3"))
        {
            if (controllerGhiaccio1.GetBool("eliminato") || controllerGhiaccio2.GetBool("eliminato"))
            {
                if (!controllerAnimator.GetBool("Step_1"))
                {
                    controllerAnimator.SetTrigger("step_successivo");
                    controllerAnimator.SetBool("Step_1", true);
                }
            }

            // Step_1 must already be set, so piece 3 melting early has no effect until piece 1 or
            // 2 is gone.
            if (controllerAnimator.GetBool("Step_1") && controllerGhiaccio3.GetBool("eliminato"))
            {
                if (!controllerAnimator.GetBool("Step_2"))
                {
                    controllerAnimator.SetTrigger("step_successivo");
                    controllerAnimator.SetBool("Step_2", true);
                }
                if (controllerGhiaccio4.GetBool("eliminato"))
                {
                    if (!controllerAnimator.GetBool("Step_3"))
                    {
                        controllerAnimator.SetTrigger("step_successivo");
                        controllerAnimator.SetBool("Step_3", true);
                        // Runs only once, because Step_3 is set in the same block and the outer
                        // check then skips all further work.
                        StartCoroutine(ExplosionPart3());
                    }
                }
            }
        }

    }

    IEnumerator ExplosionPart3()
    {
        yield return (new WaitForSeconds(2f)); 
        // Set before CheckCompletion so the controller moves on to masso3.
        isFallen = true;
        artico.CheckCompletion();
        listaGhiaccio = GameObject.FindGameObjectsWithTag("HotspotTermo_fase3");

        foreach (GameObject Item in listaGhiaccio)
        {
            Item.GetComponent<Animator>().SetTrigger("sciogli subito");
            yield return (new WaitForSeconds(0.3f)); 
        }
    }

    private void IsNotPlaying()
    {
    }

    public void PlayCadutaMassoSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Termo_hotspot_masso", false, false, (Sound s) => { IsNotPlaying(); });
    }
}
