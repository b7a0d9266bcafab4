using UnityEngine;
using UnityEngine.UI;

public class LifeUI : MonoBehaviour {

	private Player m_player;
	private Text m_text;

	// Use this for initialization
	void Start() {
		// Needs an object named "Player" in the scene when this starts.
		m_player = GameObject.Find("Player").GetComponent<Player>();
		m_text = GetComponent<Text>();
	}

	// Update is called once per frame
	void Update() {
		m_text.text = "Life = " + m_player.hp;
	}
}
