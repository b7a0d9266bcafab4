/*
 * Checks the rules under the jobs: invulnerability after a hit, restart and the last level, the
 * timer's rounding, the blink rhythm, the title alpha's range, which contacts turn the box or a
 * wave, and the camera without a target. Each test starts at the menu through Play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Play {

	[Fact]
	public void InvulnerabilityBlocksDamageNotRemovalAndTheKillingHitGivesNone() {
		m_host.Run("click Start");
		// The hit at 3.5 s starts invulnerability, so the touch 1.6 s later removes its wave but
		// leaves Life = 2.
		m_host.Run("wait 3.5");
		m_host.Run("touch Player Wave");
		m_host.Run("wait 1.6");
		string screen = m_host.Run("touch Player Wave");
		Assert.Contains("\"Life = 2\"", screen);
		Assert.DoesNotContain("Wave", screen);
		m_host.Run("wait 5");
		m_host.Run("touch Player Wave");
		m_host.Run("wait 5");
		// The third counted hit brings hp to 0 with the player still shown, as a killing hit
		// starts no blinking.
		Assert.Contains("GameOver UI | door hidden | player shown", m_host.Run("touch Player Wave"));
		Assert.Equal(0, Find<Player>("Player").hp);
	}

	[Fact]
	public void RestartKeepsTheLevelAndOnlyTheLastLevelDisablesNextLevel() {
		m_host.Run("click Start");
		m_host.Run("wait 120.1");
		Assert.Contains("[Next Level] \"Next Level\" [Main Menu]", m_host.Run("touch Player Door"));
		m_host.Run("click Next Level");
		Die();
		Assert.StartsWith("Level 2:", m_host.Run("click Restart"));
		SceneChanger sceneChanger = Find<SceneChanger>("SceneChanger");
		Assert.Equal(2, sceneChanger.currentLevel);
		m_host.Run("wait 120.1");
		Assert.Contains("[Next Level disabled] \"Next Level\" (grey)", m_host.Run("touch Player Door"));
		// Past the last level: the button is disabled, so the script is called itself.
		Find<Game>("Game").LoadNextLevel();
		m_host.Run("wait 0.02");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		// Past the last level the count goes back to 0, and the SceneChanger is destroyed on the
		// way to the menu.
		Assert.Equal(0, sceneChanger.currentLevel);
		Assert.False(sceneChanger);
	}

	[Fact]
	public void TheDoorTimerCutsToWholeSecondsAndStaysOpen() {
		m_host.Run("click Start");
		// About 119.6 s remain here, yet it reads 119, so the count is cut down, not rounded.
		Assert.Contains("\"Door appears in 119\"", m_host.Run("wait 0.4"));
		m_host.Run("wait 120");
		Assert.Contains("\"Door's open!\" | UI shown: Character UI | door shown", m_host.Run("wait 1"));
	}

	[Fact]
	public void TheSpriteTogglesEveryTenthOfASecondAndEndsShown() {
		m_host.Run("click Start");
		Find<BlinkingSprite>("Player").StartBlinking(0.3f);
		// A wait of 0.117 is seven frames, so the checks fall at about 0.05, 0.17, 0.28 and 0.33
		// s, between toggles at each tenth.
		Assert.Contains("player hidden", m_host.Run("wait 0.05"));
		Assert.Contains("player shown", m_host.Run("wait 0.117"));
		Assert.Contains("player hidden", m_host.Run("wait 0.117"));
		// Toggled three times, it is shown once the blinking ends.
		Assert.Contains("player shown", m_host.Run("wait 0.05"));
	}

	[Fact]
	public void TheTitleAlphaStaysWithinZeroAndOne() {
		Text title = Find<Text>("Title");
		// Ninety steps of 0.1 s cover nine seconds, past the fade's end at 7.5 s.
		for (int i = 0; i < 90; i++) {
			m_host.Run("wait 0.1");
			Assert.InRange(title.color.a, 0, 1);
		}
		Assert.Equal(0, title.color.a);
	}

	[Fact]
	public void TheBoxTurnsBackOnGroundOnly() {
		m_host.Run("click Start");
		Rigidbody2D box = Find<Rigidbody2D>("Box");
		Vector2 velocity = box.velocity;
		m_host.Run("touch Box Player");
		Assert.Equal(velocity, box.velocity);
		m_host.Run("touch Box Ground");
		Assert.Equal(velocity * -1, box.velocity);
	}

	[Fact]
	public void AWaveFacesItsVelocityAfterAContactAndIsRemovedWhenStopped() {
		m_host.Run("click Start");
		GameObject wave = GameObject.Find("Wave");
		wave.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -2);
		m_host.Run("touch Wave Ground");
		// A wave moving at (0, -2) is turned by the contact so that its right vector points
		// straight down.
		Assert.Equal(0, wave.transform.right.x, 5);
		Assert.Equal(-1, wave.transform.right.y, 5);
		wave.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		m_host.Run("touch Wave Ground");
		Assert.False(wave);
	}

	[Fact]
	public void TheCameraStaysWhereItIsOnceThePlayerIsGone() {
		m_host.Run("click Start");
		m_host.Run("axes 1 0");
		Object.Destroy(GameObject.Find("Player"));
		m_host.Run("wait 0.02");
		Vector3 position = GameObject.Find("Camera").transform.position;
		m_host.Run("wait 1");
		Assert.Equal(position, GameObject.Find("Camera").transform.position);
	}
}
