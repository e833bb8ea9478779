/*
 * Base class for tappable spots, sharing touchPosition, isAnimating, spotName and activePlayer
 * with its subclasses. The animator helpers set isAnimating to true, and the spot controllers'
 * Update methods ignore input while it is true, until their UnlockTapAction clears it. A subclass
 * picks a character action in SelectCorrectActionToShow and runs it as a coroutine. Every virtual
 * action here throws unless overridden, so a subclass only needs to override the actions its
 * dispatch can reach.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This class is the one that controls every spot in the game. This is the father of the "spot inheritance"
/// </summary>
public class ActivableSpot : MonoBehaviour {

	protected Vector3 touchPosition;
	/// <summary>
	/// Blocks new taps in subclasses; set to true by SetAnimatorBool and TriggerAnimator, and
	/// cleared through the IsAnimating setter or a subclass.
	/// </summary>
	protected bool isAnimating = false;
	public Animator animator;
	
	protected string spotName;
	
	protected PlayerHandler activePlayer; 
	
	public bool IsAnimating {
		get {
			return this.isAnimating;
		}
		set {
			isAnimating = value;
		}
	}

	// FUNZIONI PER ANIMARE LE BOOLEANS (ogni animazione aggiunge un frame in più)
	protected void SetAnimatorBool(string name, bool toggle)
	{
		isAnimating = true;
		// The bool is written only when it changes, but isAnimating is set to true either way.
		if(animator.GetBool(name) != toggle) { 
			animator.SetBool(name, toggle);
		}
	}

	protected void TriggerAnimator(string name)
	{
		isAnimating = true;
		animator.SetTrigger(name);
	}
	
	// Flip the spriterenderer direction accordingly to the boolean received.
	protected void FlipSprite(bool flip) {
		SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		spriteRenderer.flipX = flip;
	}
	
	/// <summary>
	/// The touch argument defaults to the zero vector.
	/// </summary>
	protected virtual void SelectCorrectActionToShow(Vector3 touch = default(Vector3))
	{
		throw new System.MissingMethodException ("Non è stato implementato il metodo SelectCorrectActionToShow per la classe figlio");
	}
	
	protected virtual IEnumerator ActionFulmine()
	{
		// These bodies contain no yield, so they are not iterators: the exception is thrown as
		// soon as the method is called, before StartCoroutine receives anything.
		throw new System.MissingMethodException ("Non è stato implementato il metodo ActionFulmine per la classe figlio");
	}
	
	protected virtual IEnumerator ActionPioggia()
	{
		throw new System.MissingMethodException ("Non è stato implementato il metodo ActionPioggia per la classe figlio");
	}

	protected virtual IEnumerator ActionNeve()
	{
		throw new System.MissingMethodException ("Non è stato implementato il metodo ActionNeve per la classe figlio");
	}

	protected virtual IEnumerator ActionNuvola()
	{
		throw new System.MissingMethodException ("Non è stato implementato il metodo ActionNuvola per la classe figlio");
	}
	
	protected virtual IEnumerator ActionVento()
	{
		throw new System.MissingMethodException ("Non è stato implementato il metodo ActionVento per la classe figlio");
	}
	
	protected virtual IEnumerator ActionTermo()
	{
		throw new System.MissingMethodException ("Non è stato implementato il metodo ActionTermo per la classe figlio");
	}

	protected virtual IEnumerator ActionCommon()
	{
		throw new System.MissingMethodException ("Non è stato implementato il metodo ActionCommon per la classe figlio");
	}
}
