using UnityEngine;
using System.Collections;

/// <summary>
/// On the close-up camera: a drag turns the camera round the target.
/// </summary>
public class CameraOrbit : MonoBehaviour {

	public Transform target;
	public float distance = 3;
	public float speed = 0.3f; // degrees per pixel

	private bool isDrag;
	private Vector3 lastPos;

	void OnEnable() {
		isDrag = false;
	}

	void Update() {
		if(target == null)
			return;

		if(Input.GetMouseButtonDown(0)) {
			isDrag = true;
			lastPos = Input.mousePosition;
		}

		// the release frame still counts its movement
		if(isDrag && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))) {
			Vector3 delta = Input.mousePosition - lastPos;
			lastPos = Input.mousePosition;

			if(delta.x != 0 || delta.y != 0) {
				Vector3 angles = transform.localEulerAngles;
				float pitch = angles.x > 180 ? angles.x - 360 : angles.x;
				pitch = Mathf.Clamp(pitch - delta.y * speed, -80, 80);
				transform.localEulerAngles = new Vector3(pitch, angles.y + delta.x * speed, 0);
				transform.position = target.position - transform.forward * distance;
			}
		}

		if(Input.GetMouseButtonUp(0)) {
			isDrag = false;
		}
	}
}
