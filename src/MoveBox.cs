using UnityEngine;

public class MoveBox : MonoBehaviour {

    private Rigidbody2D m_rigidBody;
    private float h_range = 1f;
    private float v_range = 4f;
    private float direction = 1f;

    // Use this for initialization
    void Start() {
        m_rigidBody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update() {
        // A box that has nearly stopped (speed under about 0.32) reverses, as it does on hitting
        // Ground.
        if (m_rigidBody.velocity.sqrMagnitude < 0.1f) {
            direction *= -1;
        }

        // Per second, as tuned at 60 fps and at any frame rate: (1, 4) * 10 / 60 ≈ (0.17, 0.67).
        m_rigidBody.velocity= new Vector2(h_range,v_range) * direction * (10f / 60f);
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "Ground") {
            direction *= -1;
        }
    }
}
