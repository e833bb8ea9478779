/*
 * Each LateUpdate eases the camera's x toward the target's x, keeping its y and z, and
 * CameraMoving stays true while more than 0.1 units remain. target is read unchecked, so it must
 * be set before the first LateUpdate.
 */
using UnityEngine;

// camera della Centrale: segue il Target lungo x
public class CentraleCamera : MonoBehaviour
{
    public Transform target;
    public float smoothTime = 0.3f;

    public bool CameraMoving;

    private Vector3 velocity = Vector3.zero;

    private void LateUpdate()
    {
        Vector3 destination = new Vector3(target.position.x, transform.position.y, transform.position.z);
        transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, smoothTime);
        CameraMoving = Mathf.Abs(destination.x - transform.position.x) > 0.1f;
    }
}
