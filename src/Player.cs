/*
 * Moves the player from the input axes and tracks health on a fill bar, with brief invulnerability
 * after a hit. It reports a win or a death to the Game. Damage goes through TakeDamage into the hp
 * setter, which at zero calls Kill and then Game.GameOver. Start must run before any collision,
 * because TakeDamage uses the cached health image and blink component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

	[SerializeField]
	private float m_hp = 3f;

	[SerializeField]
	private float m_invulnerabilityDurationUponTakingDamage = 2f;

	private const float k_maxHp = 5f;
	private Rigidbody2D m_rigidBody;
	private float m_invulnerabilityEndTime;
	private BlinkingSprite m_blinkingSprite;
	private Image healthImage;
	private Animator anim;

	public float speed = 200;

	public float hp {
		get {
			return m_hp;
		}
		private set {
			m_hp = value;

			// Clamps negative hp to 0 and kills at 0. The m_hp > 0 check in TakeDamage keeps a
			// dead player from being killed again.
			if (m_hp <= 0) {
				m_hp = 0;
				Kill();
			}
		}
	}

	private Game game {
		get {
			return GameObject.Find("Game").GetComponent<Game>();
		}
	}

	// Use this for initialization
	void Start() {
		m_rigidBody = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		healthImage = GameObject.Find("Game").transform.FindChild("Canvas").FindChild("Character UI").FindChild("Health").GetComponent<Image>();
		// Fill runs from 0 to 1, so 3 of 5 hp gives 0.6.
		healthImage.fillAmount = m_hp / k_maxHp;
		m_blinkingSprite = gameObject.AddComponent<BlinkingSprite>();
	}

	// Update is called once per frame
	void Update() {
		float y = Input.GetAxis("Vertical");
		float x = Input.GetAxis("Horizontal");

		// animation
		anim.SetFloat("speed", Mathf.Abs(y) + Mathf.Abs(x));

		// rotation
		if (x < 0) {
			transform.eulerAngles = new Vector2(0,180);
		} else {
			transform.eulerAngles = new Vector2(0,0);
		}

		if (m_hp > 0) {
			// Speed is per 1/60 s, as tuned at 60 fps: at any frame rate, full input and speed 200
			// give about 3.3 units/s.
			m_rigidBody.velocity = new Vector2(x * speed, y * speed) * (1 / 60f);
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.tag == "harmful") {
			TakeDamage(1);
			Destroy(collision.gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.gameObject.tag == "Finish") {
			GetComponentInParent<Game>().Winning();
		}
	}

	private void TakeDamage(int damage) {
		if (m_hp > 0 && m_invulnerabilityEndTime < Time.time) {
			// A lethal hit grants no invulnerability. At hp 1, one damage drops hp to 0 and Kill
			// runs instead of the blinking.
			if (m_hp > 1) {
				SetInvulnerability(m_invulnerabilityDurationUponTakingDamage);
			}
			hp -= damage;
			healthImage.fillAmount = m_hp / k_maxHp;
		}
	}

	private void Kill() {
		anim.Play("CharacterDie");
		Destroy(gameObject, 1.5f);
		game.GameOver();
		m_rigidBody.velocity = new Vector2(0,0);
	}

	public void SetInvulnerability(float duration) {
		m_invulnerabilityEndTime = Time.time + duration;
		m_blinkingSprite.StartBlinking(duration);
	}
}
