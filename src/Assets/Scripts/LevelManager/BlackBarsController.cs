/*
 * Copies isOpen into the animator's "isOpen" bool every frame, so setIsOpen takes effect on the
 * next Update.
 */
using UnityEngine;

public class BlackBarsController : MonoBehaviour {
	public bool isOpen;
	public Animator animator;

	void Update() {
		if(isOpen){
			animator.SetBool("isOpen", true);
		}else
			animator.SetBool("isOpen", false);
	}

	public void setIsOpen(bool open) {
		isOpen = open;
	}
}
