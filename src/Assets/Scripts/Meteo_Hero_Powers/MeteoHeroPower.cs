/*
 * Base for the hero power objects. It holds the touch position, the animator and the isAnimating
 * flag, and TriggerAnimator sets that flag before firing a trigger. Each of the three power
 * coroutines is virtual and throws MissingMethodException unless a subclass overrides it.
 */
using System.Collections;
using UnityEngine;
using System;

public  class MeteoHeroPower : MonoBehaviour {

    protected Vector3 touchPosition;

    public bool isAnimating = false;
    public Animator animator;
    protected string powerName;

    protected void TriggerAnimator(string name)
    {
        isAnimating = true;
        animator.SetTrigger(name);
    }
    /// <summary>
    /// These bodies contain no yield, so the exception is thrown at the call itself rather than on
    /// the coroutine's first step.
    /// </summary>
    protected virtual IEnumerator NuvolaPower()
    {
        throw new MissingMethodException("Non è stato implementato il metodo NuvolaPower per la classe figlio");
    }

    protected virtual IEnumerator TermoPowerCR(Vector3 touch,int type)
    {
        throw new MissingMethodException("Non è stato implementato il metodo TermoPower per la classe figlio");

    }

    protected virtual IEnumerator VentoPower(Vector3 touch)
    {
        throw new MissingMethodException("Non è stato implementato il metodo TermoPower per la classe figlio");
    }

}
