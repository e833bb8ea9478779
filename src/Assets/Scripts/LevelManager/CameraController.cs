/*
 * Each LateUpdate moves the camera's x toward the target's x with SmoothDamp, keeping its own y
 * and z, and moves the field of view toward zoomFieldOfView while isZoomed, otherwise toward the
 * Awake value. setIsHotspot sets both flags.
 */
using UnityEngine;

// camera principale dei livelli: segue il target lungo x e zooma sugli hotspot
public class CameraController : MonoBehaviour {
	public Transform target;
	public float smoothTime = 0.3f;
	public float zoomFieldOfView = 45f;

	public bool isZoomed;
	public bool neveHotspot;

	Camera cam;
	float normalFieldOfView;
	Vector3 velocity = Vector3.zero;

	void Awake() {
		cam = GetComponent<Camera>();
		normalFieldOfView = cam.fieldOfView;
	}

	void LateUpdate() {
		if (target != null) {
			Vector3 destination = new Vector3(target.position.x, transform.position.y, transform.position.z);
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, smoothTime);
		}
		// Closes a fixed share of the gap each frame: at 1/30 s t is 0.133, so going from 60
		// toward 45 gives 58 after one frame.
		cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, isZoomed ? zoomFieldOfView : normalFieldOfView, Time.deltaTime * 4f);
	}

	public void setIsHotspot(Hotspot hotspot, bool isHotspot) {
		isZoomed = isHotspot;
		neveHotspot = isHotspot && hotspot == Hotspot.grotta;
	}
}
