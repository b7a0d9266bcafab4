using UnityEngine;

public class Wave : MonoBehaviour {

    private Rigidbody2D m_rigidBody;

	// Use this for initialization
	void Start () {
        m_rigidBody = GetComponent<Rigidbody2D>();
        // A wave is removed after 5 s regardless of collisions.
        Destroy(gameObject, 5f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D collision) {
        if (m_rigidBody.velocity == Vector2.zero) {
            Destroy(gameObject);
        } else {
            // After each bounce the wave turns to face its new travel direction.
            transform.right = m_rigidBody.velocity;
        }
    }
}
