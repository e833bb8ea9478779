// Replacement for prime31 TransitionKit's FadeTransition: fades to a colour, loads nextScene behind it, waits fadedDelay.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Prime31.TransitionKit
{
	public class FadeTransition : TransitionKitDelegate
	{
		public Color fadeToColor = Color.black;
		public int nextScene = -1;
		public float fadedDelay = 0f;

		public Shader shaderForTransition()
		{
			return Shader.Find("prime[31]/Transitions/Fader");
		}

		public Mesh meshForDisplay()
		{
			return null;
		}

		public Texture2D textureForDisplay()
		{
			return null;
		}

		public IEnumerator onScreenObscured(TransitionKit transitionKit)
		{
			if (nextScene >= 0)
				SceneManager.LoadScene(nextScene);
			yield return new WaitForSeconds(fadedDelay);
		}
	}
}
