/*
 * Plays the OcchioDiBue animation and hides the wall when something enters the trigger, or at
 * start when the saved Grotta key is 1. It saves the key as 1 once the wall is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OcchioDiBueAddController : MonoBehaviour 
{

	public GameObject parete;
	public GameObject occhio;

	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.GetInt("Grotta") == 1)
		{
			AddOcchio();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		AddOcchio();
	}

	IEnumerator ModifyEffectWithState(bool active)
	{
		occhio.GetComponent<Animator>().SetBool("Active", active);
		yield return new WaitForSeconds(.4f);
		parete.SetActive(!active);
		PlayerPrefs.SetInt("Grotta", 1);
    }

	public void AddOcchio()
	{
		occhio = GameObject.Find("OcchioDiBue");

		// The Active check keeps a second entry from restarting the sequence.
		if (!occhio.GetComponent<Animator>().GetBool("Active"))
		{
			StartCoroutine(ModifyEffectWithState(true));
		}
	}
}
