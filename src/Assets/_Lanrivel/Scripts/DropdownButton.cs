/*
 * Each frame, eases the child "Container" open or shut by moving its y scale toward 1 or 0;
 * setIsOpen flips the target.
 */
using UnityEngine;

public class DropdownButton : MonoBehaviour
{
	public RectTransform container;

	public bool isOpen;



	void Start ()
	{
		container = transform.FindChild ("Container").GetComponent<RectTransform> ();
	}
	
	
	
	void Update ()
	{
		Vector3 scale = container.localScale;
		scale.y = Mathf.Lerp (scale.y, (isOpen) ? 1 : 0, Time.deltaTime * 12);
		container.localScale = scale;
	}



	public void setIsOpen () {
		isOpen = !isOpen;
	}
}
