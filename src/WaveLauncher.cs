/*
 * Spawns the wave prefab at this position at regular intervals and sends it along the launcher's
 * facing. Before each shot it can turn the launcher to a random whole-degree angle.
 */
using UnityEngine;

public class WaveLauncher : MonoBehaviour {

    [SerializeField]
    private GameObject m_wave;

    [SerializeField]
    private float m_shootInterval = 5f;

    [SerializeField]
    private float m_waveVelocity = 1f; 

    [SerializeField]
    private bool m_enableRandomRotation = true;

    private float m_lastShot;

    // Use this for initialization
    void Start () {
        // Starting one interval in the past makes the first shot fire as soon as Time.time exceeds
        // 0, instead of after a full interval.
        m_lastShot = -m_shootInterval;
    }
	
	// Update is called once per frame
	void Update () {
        if (Time.time > m_lastShot + m_shootInterval) {
            // random rotation
            if (m_enableRandomRotation) {
                int angle = Random.Range(0, 360);
                transform.eulerAngles = new Vector3(0, 0, angle);
            }

            m_lastShot = Time.time;
            GameObject wave = Instantiate(m_wave, transform.position, transform.rotation);
            Rigidbody2D rig = wave.GetComponent<Rigidbody2D>();
            rig.velocity = transform.right * m_waveVelocity;
        }
    }
}
