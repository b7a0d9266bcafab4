/*
 * Fades a Text's alpha from 0 to 1 over m_fadeInAndOutDuration, holds it opaque for m_duration,
 * then fades it back to 0. Update moves between phases by the time elapsed since the current phase
 * began.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleAnimation : MonoBehaviour {

	private enum TitlePhase {
		FADE_IN,
		SHOW,
		FADE_OUT
	}

	private Text m_text;
	private TitlePhase m_phase;
	private float m_startPhaseTime;
	private float textTransparency {
		get {
			return m_text.color.a;
		}
		set {
			Color color = m_text.color;
			// Clamping keeps alpha within 0 to 1, so the getter reaching exactly 1 ends the
			// fade-in.
			float transparency = Mathf.Clamp(value, 0, 1);
			color.a = transparency;
			m_text.color = color;
		}
	}

	[SerializeField]
	private float m_fadeInAndOutDuration = 1f;

	[SerializeField]
	private float m_duration = 5f;

	private void Awake() {
		m_text = GetComponent<Text>();
	}


	// Use this for initialization
	void Start() {
		m_phase = TitlePhase.FADE_IN;
		m_startPhaseTime = Time.time;
	}

	// Update is called once per frame
	void Update() {
		switch (m_phase) {
			case TitlePhase.FADE_IN:
				// fade in
				textTransparency = (Time.time - m_startPhaseTime) / m_fadeInAndOutDuration;
				if (textTransparency >= 1) {
					m_phase = TitlePhase.SHOW;
					m_startPhaseTime = Time.time;
				}
				break;
			case TitlePhase.SHOW:
				// show
				textTransparency = 1;
				if (Time.time - m_startPhaseTime >= m_duration) {
					m_phase = TitlePhase.FADE_OUT;
					m_startPhaseTime = Time.time;
				}
				break;
			case TitlePhase.FADE_OUT:
				// fade out
				textTransparency = 1 - (Time.time - m_startPhaseTime) / m_fadeInAndOutDuration;
				break;
		}
	}
}
