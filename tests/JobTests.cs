/*
 * Plays a fresh game through the host's typed commands and checks each job end to end, from the
 * title fade and menu buttons through movement, waves, the box, damage, death, the door timer and
 * winning. Each test reads the screen text that Run returns, or components found by name. A few
 * tests step Engine.Frame directly with a 1/144 s frame to show a per-frame value that does not
 * depend on the frame's length.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as in Unity: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new game from the start (example/), played by its typed commands.</summary>
public abstract class Play {

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own Host and a reset engine.
	/// </summary>
	protected readonly Host m_host = new Host();

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	/// <summary>In a level, three waves five seconds apart take the player's 3 hp.</summary>
	protected string Die() {
		// Each touch needs a wave in play to find, and each 5.1 s wait lets the launcher fire the
		// next; the last touch returns the screen after the third hit.
		m_host.Run("touch Player Wave");
		m_host.Run("wait 5.1");
		m_host.Run("touch Player Wave");
		m_host.Run("wait 5.1");
		return m_host.Run("touch Player Wave");
	}
}

/// <summary>One test a job of the jobs list.</summary>
public class JobTests : Play {

	[Fact]
	public void TitleFadesInStaysAndFadesOut() {
		Text title = Find<Text>("Title");
		// Counting from the menu's first frame, the title is half faded in at 0.5 s, full at 3.5
		// s, fading out at 6.5 s and gone at 7.5 s.
		m_host.Run("wait 0.5");
		Assert.InRange(title.color.a, 0.4f, 0.6f);
		m_host.Run("wait 3");
		Assert.Equal(1, title.color.a);
		m_host.Run("wait 3");
		Assert.InRange(title.color.a, 0.3f, 0.7f);
		m_host.Run("wait 1");
		Assert.Equal(0, title.color.a);
	}

	[Fact]
	public void StartLoadsLevelOneAndTheSceneChangerSurvives() {
		SceneChanger sceneChanger = Find<SceneChanger>("SceneChanger");
		Assert.StartsWith("Level 1:", m_host.Run("click Start"));
		Assert.True(sceneChanger);
		Assert.Equal(1, sceneChanger.currentLevel);
	}

	[Fact]
	public void ExitQuits() {
		m_host.Run("click Exit");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ALevelOpensWithCharacterUIAloneAndAnEdgedGround() {
		Assert.Contains("UI shown: Character UI | door hidden", m_host.Run("click Start"));
		Assert.True(Physics2D.GetIgnoreLayerCollision(8, 8));
		Assert.Equal(new[] {
			new[] { new Vector2(-10, -5), new Vector2(10, -5) }, new[] { new Vector2(10, -5), new Vector2(10, 5) },
			new[] { new Vector2(10, 5), new Vector2(-10, 5) }, new[] { new Vector2(-10, 5), new Vector2(-10, -5) } },
			GameObject.Find("Ground").GetComponents<EdgeCollider2D>().Select(edge => edge.points));
	}

	[Fact]
	public void TheAxesMoveThePlayerAndTheCameraFollows() {
		m_host.Run("click Start");
		m_host.Run("axes -1 0.5");
		m_host.Run("wait 1");
		GameObject player = GameObject.Find("Player");
		// A 1/144 s frame still gives axes × 200 × 1/60, so the velocity does not scale with
		// Time.deltaTime; speed is |-1| + |0.5| = 1.5, and the player faces left at 180.
		Engine.Frame(1 / 144f);
		Assert.Equal(new Vector2(-200, 100) * (1 / 60f), player.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(1.5f, player.GetComponent<Animator>().GetFloat("speed"));
		Assert.Equal(180, player.transform.eulerAngles.y);
		m_host.Run("axes 0 0");
		// Sixty frames at -200/60 plus one 1/144 s frame move x by -3.33 - 0.02 = -3.36 and y by
		// half that; with the axes at zero both stay put, and the camera sits on the player.
		Assert.Contains("Player (-3.36, 1.68)  Camera (-3.36, 1.68)", m_host.Run("wait 0.1"));
		Assert.Equal(-10, GameObject.Find("Camera").transform.position.z);
		Assert.Equal(0, player.transform.eulerAngles.y);
	}

	[Fact]
	public void TheLauncherFiresAtOnceAndEveryIntervalAlongItsAim() {
		m_host.Run("click Start");
		Transform launcher = GameObject.Find("Wave Launcher").transform;
		GameObject first = GameObject.Find("Wave");
		Assert.Equal(launcher.eulerAngles, first.transform.eulerAngles);
		Assert.Equal((Vector2)launcher.right, first.GetComponent<Rigidbody2D>().velocity);
		// The first wave is still the only one at 4.9 s; by 5.1 s it is gone and a second has
		// replaced it.
		m_host.Run("wait 4.9");
		Assert.Single(Engine.objects, o => o.name == "Wave");
		m_host.Run("wait 0.2");
		Assert.False(first);
		Assert.Single(Engine.objects, o => o.name == "Wave");
	}

	[Fact]
	public void TheBoxMovesAlongOneFourAndTurnsBackWhenNearlyStopped() {
		m_host.Run("click Start");
		Rigidbody2D box = Find<Rigidbody2D>("Box");
		Vector2 velocity = box.velocity;
		Assert.Equal(4 * velocity.x, velocity.y);
		Engine.Frame(1 / 144f);
		Engine.Frame(1 / 144f);
		Assert.Equal(velocity, box.velocity);
		// Zero velocity stands for a nearly stopped box; one frame later (wait 0.02 rounds to one)
		// the starting velocity is reversed.
		box.velocity = Vector2.zero;
		m_host.Run("wait 0.02");
		Assert.Equal(velocity * -1, box.velocity);
	}

	[Fact]
	public void TheBoxIsRemovedTenSecondsAfterItStarts() {
		m_host.Run("click Start");
		Assert.Contains("Box", m_host.Run("wait 9.9"));
		Assert.DoesNotContain("Box", m_host.Run("wait 0.2"));
	}

	[Fact]
	public void AHarmfulContactCostsOneHpAndThePlayerBlinks() {
		m_host.Run("click Start");
		string screen = m_host.Run("touch Player Wave");
		Assert.Contains("health 0.40 \"Life = 2\"", screen);
		Assert.Contains("player hidden", screen);
		Assert.DoesNotContain("Wave", screen);
		// The hit wave is removed at once, and the blinking player is shown again by 2.1 s.
		Assert.Contains("player shown", m_host.Run("wait 2.1"));
	}

	[Fact]
	public void AtZeroHpTheGameIsOverAndMainMenuRemovesTheSceneChanger() {
		SceneChanger sceneChanger = Find<SceneChanger>("SceneChanger");
		m_host.Run("click Start");
		Assert.Contains("UI shown: GameOver UI |", Die());
		GameObject player = GameObject.Find("Player");
		Assert.Equal("CharacterDie", player.GetComponent<Animator>().state);
		m_host.Run("axes 1 0");
		Vector3 position = player.transform.position;
		// Once dead, the player ignores the axes, and it is removed between 1 and 1.6 s after the
		// last hit.
		m_host.Run("wait 1");
		Assert.Equal(position, player.transform.position);
		Assert.Contains("player gone", m_host.Run("wait 0.6"));
		Assert.StartsWith("Menu:", m_host.Run("click Main Menu"));
		Assert.False(sceneChanger);
	}

	[Fact]
	public void TheDoorAppearsWhenTheTimerRunsOut() {
		// The countdown shows whole seconds, so it reads 119 just after the level starts and 0
		// until the door opens past 120 s.
		Assert.Contains("\"Door appears in 119\" | UI shown: Character UI | door hidden", m_host.Run("click Start"));
		Assert.Contains("\"Door appears in 0\" | UI shown: Character UI | door hidden", m_host.Run("wait 119.9"));
		Assert.Contains("\"Door's open!\" | UI shown: Character UI | door shown", m_host.Run("wait 0.2"));
	}

	[Fact]
	public void TouchingTheDoorWinsAndNextLevelLoadsTheNext() {
		m_host.Run("click Start");
		m_host.Run("wait 120.1");
		Assert.Contains("UI shown: Winning UI | door shown | player gone", m_host.Run("touch Player Door"));
		Assert.StartsWith("Level 2:", m_host.Run("click Next Level"));
		Assert.Equal(2, Find<SceneChanger>("SceneChanger").currentLevel);
	}
}
