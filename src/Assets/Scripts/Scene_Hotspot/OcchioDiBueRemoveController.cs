/*
 * When something enters the trigger and the OcchioDiBue animator is active, clears its Active
 * flag. Half a second later it shows the wall again and saves the Grotta key as 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OcchioDiBueRemoveController : MonoBehaviour 
{

	public GameObject parete;
	public GameObject occhio;
	

	void OnTriggerEnter(Collider other)
	{
		occhio = GameObject.Find("OcchioDiBue");

		if (occhio.GetComponent<Animator>().GetBool("Active"))
		{
			StartCoroutine(ModifyEffectWithState(false));
		}
		
	}

	IEnumerator ModifyEffectWithState(bool active)
	{
		occhio.GetComponent<Animator>().SetBool("Active", active);
		yield return new WaitForSeconds(.5f);
		parete.SetActive(!active);
		PlayerPrefs.SetInt("Grotta", 0);
    }
}
