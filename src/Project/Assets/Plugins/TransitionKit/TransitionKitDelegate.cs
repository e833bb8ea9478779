/*
 * Interface a transition uses to get its shader, mesh and texture, plus a coroutine to run while
 * the screen is obscured.
 */
using System.Collections;
using UnityEngine;

namespace Prime31.TransitionKit
{
    public interface TransitionKitDelegate
    {
        Shader shaderForTransition();
        Mesh meshForDisplay();
        Texture2D textureForDisplay();
        IEnumerator onScreenObscured(TransitionKit transitionKit);
    }
}
