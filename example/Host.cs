// The start: the host's part of the Unity engine and no more. It builds the menu and level scenes as
// the engine's scene files would, turns typed commands into input axes, frames, contacts and button
// clicks, and prints what the screen would show.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host {

	private const float k_frameTime = 1 / 60f;

	public Host() {
		Engine.Reset();
		SceneManager.sceneLoaded = scene => {
			if (scene.name == "Menu") {
				BuildMenu();
			} else {
				BuildLevel();
			}
		};
		SceneManager.LoadScene("Menu");
		Engine.Frame(k_frameTime);
	}

	static void Main() {
		Host host = new Host();
		System.Console.WriteLine(host.Screen());
		string line;
		while (!Application.quitRequested && (line = System.Console.ReadLine()) != null) {
			System.Console.WriteLine(host.Run(line));
		}
	}

	/// <summary>Carries out one typed command and returns what the screen shows after it.</summary>
	public string Run(string line) {
		// rest holds everything after the command word, so a button name may contain spaces, as in
		// click Main Menu.
		line = line.Trim();
		string[] words = line.Split(' ');
		string rest = line.Substring(words[0].Length).Trim();
		switch (words[0]) {
			case "axes":
				// The values stay in Engine.axes until the next axes command, so every later frame
				// keeps reading them.
				Engine.axes["Horizontal"] = float.Parse(words[1]);
				Engine.axes["Vertical"] = float.Parse(words[2]);
				break;
			case "wait":
				// For wait 5.1 this plays Round(5.1 × 60) = 306 frames; a time under half a frame
				// plays none.
				for (int i = (int)System.Math.Round(float.Parse(words[1]) / k_frameTime); i > 0; i--) {
					Engine.Frame(k_frameTime);
				}
				break;
			case "touch":
				// Find sees only active objects in play, so an object that was removed, is hidden
				// or never joined play, like the wave prefab, gives the error reply.
				GameObject a = GameObject.Find(words[1]), b = GameObject.Find(words[2]);
				if (a == null || b == null) {
					return "no such pair in play";
				}
				Engine.Frame(k_frameTime, () => Touch(a, b));
				break;
			case "click":
				Button button = GameObject.Find(rest)?.GetComponent<Button>();
				if (button == null) {
					return "no button " + rest + " shown";
				}
				if (button.interactable) {
					button.onClick();
					Engine.Frame(k_frameTime);
				}
				break;
			default:
				return "commands: axes H V | wait SECONDS | touch A B | click BUTTON";
		}
		return Screen();
	}

	/// <summary>A trigger on either side gives OnTriggerEnter2D, else both get OnCollisionEnter2D.</summary>
	static void Touch(GameObject a, GameObject b) {
		// For touch Player Door the door is a trigger, so each side gets OnTriggerEnter2D with the
		// other's collider, or null where it has none.
		Collider2D colliderA = a.GetComponent<Collider2D>(), colliderB = b.GetComponent<Collider2D>();
		if (colliderA?.isTrigger == true || colliderB?.isTrigger == true) {
			a.SendMessage("OnTriggerEnter2D", colliderB);
			b.SendMessage("OnTriggerEnter2D", colliderA);
		} else {
			a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b });
			b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a });
		}
	}

	/// <summary>
	/// Lists active objects in the order they entered play, then a level's UI, door and player
	/// states, then body and camera positions on a second line.
	/// </summary>
	public string Screen() {
		string line = SceneManager.GetActiveScene().name + ":";
		foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy)) {
			Text text = go.GetComponent<Text>();
			if (text != null) {
				// A text with a TitleAnimation beside it also shows its alpha to two places, and
				// one whose color is exactly Color.grey is marked grey.
				line += " \"" + text.text + "\"" + (go.GetComponent<TitleAnimation>() != null ? $" alpha {text.color.a:0.00}" : "")
					+ (text.color.Equals(Color.grey) ? " (grey)" : "");
			}
			Button button = go.GetComponent<Button>();
			if (button != null) {
				line += " [" + go.name + (button.interactable ? "]" : " disabled]");
			}
			Image image = go.GetComponent<Image>();
			if (image != null) {
				line += $" health {image.fillAmount:0.00}";
			}
		}
		if (GameObject.Find("Game") != null) {
			line += " | UI shown: " + string.Join(", ", new[] { "Character UI", "GameOver UI", "Winning UI" }.Where(n => GameObject.Find(n) != null));
			line += " | door " + (GameObject.Find("Door") != null ? "shown" : "hidden");
			GameObject player = GameObject.Find("Player");
			line += " | player " + (player == null ? "gone" : player.GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden");
		}
		// The cast to Vector2 drops z, so the camera shows only its x and y.
		string positions = string.Join("  ", Engine.objects.Where(o => o.activeInHierarchy
			&& (o.GetComponent<Rigidbody2D>() != null || o.GetComponent<Camera>() != null)).Select(o => o.name + " " + (Vector2)o.transform.position));
		return positions == "" ? line : line + "\n" + positions;
	}

	void BuildMenu() {
		// The private fields are set by reflection, as a scene file would set them: the menu
		// scene's name and the level scene names in order.
		Add<SceneChanger>(new GameObject("SceneChanger"), ("m_menuScene", "Menu"), ("m_levelScene", new[] { "Level 1", "Level 2" }));
		GameObject canvas = new GameObject("Canvas");
		GameObject title = Child("Title", canvas);
		title.AddComponent<Text>().text = "Dodge the Waves";
		title.AddComponent<TitleAnimation>();
		// The buttons call the SceneChanger that the scripts find by name.
		SceneChanger sceneChanger() => GameObject.Find("SceneChanger").GetComponent<SceneChanger>();
		AddButton(Child("Start", canvas), () => sceneChanger().LoadGame());
		AddButton(Child("Exit", canvas), () => sceneChanger().ExitGame());
	}

	void BuildLevel() {
		// Most level objects hang under Game, so the next load removes them all with that root;
		// Camera is a root of its own.
		GameObject gameObject = new GameObject("Game");
		Game game = gameObject.AddComponent<Game>();
		GameObject canvas = Child("Canvas", gameObject);
		GameObject characterUI = Child("Character UI", canvas);
		Child("Health", characterUI).AddComponent<Image>();
		GameObject life = Child("Life", characterUI);
		life.AddComponent<Text>();
		life.AddComponent<LifeUI>();
		GameObject doorTimer = Child("Door Timer", characterUI);
		doorTimer.AddComponent<Text>();
		doorTimer.AddComponent<DoorTimer>();
		GameObject gameOverUI = Child("GameOver UI", canvas);
		AddButton(Child("Restart", gameOverUI), game.Restart);
		AddButton(Child("Main Menu", gameOverUI), game.GoToMainMenu);
		// One Main Menu sits under GameOver UI and another under this panel; click uses whichever
		// one Find meets first among the active ones.
		GameObject panel = Child("Panel", Child("Winning UI", canvas));
		GameObject nextLevel = Child("Next Level", panel);
		AddButton(nextLevel, game.LoadNextLevel);
		Child("Text", nextLevel).AddComponent<Text>().text = "Next Level";
		AddButton(Child("Main Menu", panel), game.GoToMainMenu);

		GameObject ground = Child("Ground", gameObject, "Ground");
		// The tests expect Ground to edge these bounds, from (-10, -5) to (10, 5), with four
		// EdgeCollider2D segments.
		ground.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds { min = new Vector3(-10, -5), max = new Vector3(10, 5) } };
		ground.AddComponent<Ground>();
		Child("Door", ground, "Finish").AddComponent<Collider2D>().isTrigger = true;

		GameObject player = Child("Player", gameObject);
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<Collider2D>();
		player.AddComponent<Animator>();
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<Player>();
		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		Add<FollowingCamera>(camera, ("m_target", player));

		// The wave prefab is an asset, kept out of play.
		GameObject wave = new GameObject("Wave") { tag = "harmful" };
		// Out of Engine.objects it is invisible to Find, Frame and Screen, while Instantiate can
		// still copy its components.
		Engine.objects.Remove(wave);
		wave.AddComponent<Rigidbody2D>();
		wave.AddComponent<Collider2D>();
		wave.AddComponent<Wave>();
		GameObject launcher = Child("Wave Launcher", gameObject);
		launcher.transform.position = new Vector3(6, 3);
		Add<WaveLauncher>(launcher, ("m_wave", wave));

		GameObject box = Child("Box", gameObject);
		box.transform.position = new Vector3(-4, 2);
		box.AddComponent<Rigidbody2D>();
		box.AddComponent<Collider2D>();
		box.AddComponent<MoveBox>();
		box.AddComponent<Lifetime>();
	}

	static GameObject Child(string name, GameObject parent, string tag = "Untagged") {
		GameObject child = new GameObject(name) { tag = tag };
		child.transform.SetParent(parent.transform);
		return child;
	}

	static void AddButton(GameObject go, System.Action onClick) {
		go.AddComponent<Button>().onClick = onClick;
	}

	/// <summary>Adds a script and sets its serialized fields, as a scene file does.</summary>
	static T Add<T>(GameObject go, params (string name, object value)[] fields) where T : Component, new() {
		// Awake runs inside AddComponent, before these fields are set, so only Start sees them;
		// only non-public instance fields are found, and any other name throws.
		T component = go.AddComponent<T>();
		foreach (var field in fields) {
			typeof(T).GetField(field.name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, field.value);
		}
		return component;
	}
}
