// Replacement for prime31 TransitionKit (not in the tree but for its delegate interface): runs a transition's onScreenObscured.
using System;
using System.Collections;
using UnityEngine;

namespace Prime31.TransitionKit
{
	public class TransitionKit : MonoBehaviour
	{
		static TransitionKit _instance;

		/// <summary>Raised when the screen is covered and the delegate starts its work.</summary>
		public static event Action onScreenObscured;

		public static TransitionKit instance
		{
			get
			{
				if (_instance == null)
					_instance = new GameObject("TransitionKit").AddComponent<TransitionKit>();
				return _instance;
			}
		}

		public void transitionWithDelegate(TransitionKitDelegate transitionKitDelegate)
		{
			StartCoroutine(transition(transitionKitDelegate));
		}

		IEnumerator transition(TransitionKitDelegate transitionKitDelegate)
		{
			if (onScreenObscured != null)
				onScreenObscured();
			yield return StartCoroutine(transitionKitDelegate.onScreenObscured(this));
		}
	}
}
