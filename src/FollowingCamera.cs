/*
 * Keeps the camera centred on the target by copying the target's x and y each frame while keeping
 * the camera's own z.
 */
using UnityEngine;

public class FollowingCamera : MonoBehaviour {

	[SerializeField]
	private GameObject m_target;

	[SerializeField]
	private GameObject m_boundingObject;

	private Camera m_camera;

	private Vector3 targetPosition {
		get {
			return m_target.transform.position;
		}
	}

	private Vector3 cameraPosition {
		get {
			return transform.position;
		}
	}

	// Use this for initialization
	void Start() {
		m_camera = GetComponent<Camera>();
	}

	// Update is called once per frame
	void Update() {

		// Target object should exist
		if (m_target) {

			transform.position = new Vector3(targetPosition.x, targetPosition.y, cameraPosition.z);

		}
	}

	/// <summary>
	/// Casts a ray through a viewport point, 0 to 1 per axis, and returns true if it hits any 3D
	/// collider. Needs m_camera, which Start caches.
	/// </summary>
	private bool ObjectExistAtViewportPoint(float x, float y) {
		Ray ray = m_camera.ViewportPointToRay(new Vector3(x, y));
		return Physics.Raycast(ray);
	}

}
