/*
 * Flashes this object's SpriteRenderer on and off every 0.1 s until the end time set by
 * StartBlinking, then leaves it shown.
 */
using UnityEngine;

public class BlinkingSprite : MonoBehaviour {

    private const float k_blinkingInterval = 0.1f;
    private float m_nextBlinkTime;
    private float m_blinkingEndTime;

    private bool showImage {
        get {
            return GetComponent<SpriteRenderer>().enabled;
        }
        set {
            GetComponent<SpriteRenderer>().enabled = value;
        }
    }

    // Use this for initialization
    void Start() {}

    // Update is called once per frame
    void Update() {
        if (Time.time < m_blinkingEndTime) {
            // Toggles at most once per interval. Before the first blink m_nextBlinkTime is 0, so
            // the first toggle comes on the first frame of a blink.
            if (m_nextBlinkTime < Time.time) {
                ToggleBlinking();
                m_nextBlinkTime = Time.time + k_blinkingInterval;
            }
        } else {
            // Forces the sprite visible every frame after the end time, so an odd number of
            // toggles never leaves it hidden.
            showImage = true;
        }
    }

    private void ToggleBlinking() {
        showImage = !showImage;
    }

    public void StartBlinking(float duration) {
        m_blinkingEndTime = Time.time + duration;
    }
}
