using UnityEngine;

public class Lifetime : MonoBehaviour {

	[SerializeField]
	private float m_lifeTime = 10f;

	// Use this for initialization
	void Start() {
		// The object is removed m_lifeTime seconds after it starts, 10 by default.
		Destroy(gameObject, m_lifeTime);
	}

	// Update is called once per frame
	void Update() {}
}
