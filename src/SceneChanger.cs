using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour {

	[SerializeField]
	private string m_menuScene;

	[SerializeField]
	private string[] m_levelScene;
	private int m_level;

	private string currentScene {
		get {
			return SceneManager.GetActiveScene().name;
		}
		set {
			// Setting this loads the scene; reading it gives the active scene's name.
			SceneManager.LoadScene(value);
		}
	}

	public int currentLevel {
		get {
			return m_level;
		}
	}

	public int maxLevel {
		get {
			return m_levelScene.Length;
		}
	}

	void Awake() {
		// Kept across scene loads so the current level survives; LoadMenu destroys it.
		DontDestroyOnLoad(gameObject);
	}

	public void LoadMenu() {
		currentScene = m_menuScene;
		Destroy(gameObject);
	}

	public void LoadGame() {
		Debug.Log("Being called");
		LoadLevel(1);
	}

	public void LoadLevel(int level) {
		// Levels are 1-based: level n loads m_levelScene[n - 1]. Any level past the last returns
		// to the menu with level 0, and like LoadMenu destroys this changer.
		if (level <= m_levelScene.Length) {
			m_level = level;
			currentScene = m_levelScene[level - 1];
		} else {
			m_level = 0;
			LoadMenu();
		}
	}

	public void ExitGame() {
		Application.Quit();
	}
}
