/*
 * Runs a level's flow. On start it hides all three panels under the Canvas, shows the character UI
 * and hides the door. Winning and GameOver each clear the panels and show their own one. The
 * button handlers ask the SceneChanger that survives scene loads to open the menu, reload this
 * level or load the next. Every UI or scene-changer access looks objects up by name, so that named
 * hierarchy must exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {

	// Use this for initialization
	void Start() {
		// Stops objects on layer 8 from colliding with each other.
		Physics2D.IgnoreLayerCollision(8, 8);
		ClearUI();
		showCharacterUI = true;
		showDoor = false;
	}

	// Update is called once per frame
	void Update() {

	}

	private bool showCharacterUI {
		set {
			GameObject.Find("Canvas").transform.FindChild("Character UI").gameObject.SetActive(value);
		}
	}

	private bool showGameOverUI {
		set {
			GameObject.Find("Canvas").transform.FindChild("GameOver UI").gameObject.SetActive(value);
		}
	}

	private GameObject winningUI {
		get {
			return GameObject.Find("Canvas").transform.FindChild("Winning UI").gameObject;
		}
	}

	private bool showWinningUI {
		set {
			winningUI.SetActive(value);
		}
	}

	public void GoToMainMenu() {
		sceneChanger.LoadMenu();
	}

	public void Restart() {
		sceneChanger.LoadLevel(sceneChanger.currentLevel);
	}

	public void LoadNextLevel() {
		// Past the last level, SceneChanger.LoadLevel returns to the menu instead.
		sceneChanger.LoadLevel(sceneChanger.currentLevel + 1);
	}

	private SceneChanger sceneChanger {
		get {
			return GameObject.Find("SceneChanger").GetComponent<SceneChanger>();
		}
	}

	public bool showDoor {
		set {
			transform.FindChild("Ground").FindChild("Door").gameObject.SetActive(value);
		}
	}

	public void Winning() {
		ClearUI();
		showWinningUI = true;
		if (sceneChanger.currentLevel == sceneChanger.maxLevel) {
			Debug.Log("Current level = " + sceneChanger.currentLevel);
			Debug.Log("Max level = " + sceneChanger.maxLevel);
			// On the final level the Next Level button is disabled and its label greyed.
			winningUI.transform.FindChild("Panel").FindChild("Next Level").GetComponent<Button>().interactable = false;
			winningUI.transform.FindChild("Panel").FindChild("Next Level").FindChild("Text").GetComponent<Text>().color = Color.grey;
		}
		Destroy(GetComponentInChildren<Player>().gameObject);
	}

	public void GameOver() {
		ClearUI();
		showGameOverUI = true;
	}

	public void ClearUI() {
		showCharacterUI = false;
		showGameOverUI = false;
		showWinningUI = false;
	}
}
