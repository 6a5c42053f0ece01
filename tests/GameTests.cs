using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One class, so the tests run one at a time: the engine stand-in's state is static.
public class GameTests {
	/// <summary>
	/// The frame count is seconds times 50, rounded: 0.46 s gives 23 frames and 0.02 s gives one. A
	/// key held across two calls counts as pressed only in the first frame.
	/// </summary>
	static void Frames(float seconds, params KeyCode[] keys) {
		for (int n = (int)MathF.Round(seconds * 50); n > 0; n--) Application.RunFrame(0.02f, keys);
	}

	/// <summary>
	/// The condition is checked before each frame, so no frame runs if it already holds; more than
	/// 1000 frames (20 s) fails the test.
	/// </summary>
	static void Until(Func<bool> done, params KeyCode[] keys) {
		for (int n = 0; !done(); n++) {
			Assert.True(n < 1000, "timed out");
			Application.RunFrame(0.02f, keys);
		}
	}

	/// <summary>
	/// Gives the first active instance in the order the objects were made, and throws if there is
	/// none.
	/// </summary>
	static T One<T>() => Object.FindObjectsOfType<T>()[0];
	static Player Player => One<Player>();
	static Text[] Texts => Object.FindObjectsOfType<Text>();

	/// <summary>
	/// Saving the best writes the preferences file at once; the single frame sends Start and then
	/// Update to the new scripts.
	/// </summary>
	static void StartMenu(float best) {
		PlayerPrefs.SetFloat("best_time", best);
		Application.Run(Scenes.Menu, Scenes.Level, Scenes.Level);
		Frames(0.02f);
	}

	/// <summary>
	/// The clip name is also the object's name. Unlike the scene's trampoline, its angles stay at
	/// zero and its amounts are left unset.
	/// </summary>
	static void AddTrampoline(string clip, float x, string half) =>
		Scenes.Sound(Scenes.Make(clip, x, 0.25f, 1, 0.3f, half, true), clip).gameObject.AddComponent<Trampoline>();

	[Fact]
	public void MenuShowsBestAndLastRunRounded() {
		StartMenu(12.3456f);
		// Menu makes the best text before the last one, so it comes first here: 12.3456 shows as
		// 12.35.
		Assert.Equal("Best run: 12.35 seconds", Texts[0].text);
		Assert.Equal("Last run: 0 seconds", Texts[1].text);
	}

	[Fact]
	public void MenuRResetsTheBestAndAnyOtherKeyStartsLevelOne() {
		StartMenu(5);
		// Set off 1 so that the check at the end shows the start of a run resetting it.
		Goal.level = 3;
		Frames(0.02f, KeyCode.R);
		Assert.Equal("Best run: 2000 seconds", Texts[0].text);
		Assert.Equal(2000, PlayerPrefs.GetFloat("best_time", 0));
		Assert.Equal(0, Application.loadedLevel);
		// A frame with no key releases R, so the Space that follows is a fresh press.
		Frames(0.02f);
		Frames(0.02f, KeyCode.Space);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Goal.level);
	}

	[Fact]
	public void MenuBlinksEveryHalfSecondAndRestartsTheRunTimer() {
		StartMenu(2000);
		var title = One<MainMenu>().renderer;
		// 23 frames (0.46 s) leave the title shown; five more (0.56 s) hide it, and another 0.5 s
		// shows it again.
		Frames(0.46f);
		Assert.True(title.enabled);
		Frames(0.1f);
		Assert.False(title.enabled);
		ScoreController.Stop();
		// With 0.56 s gone, a last time of 0.05 to 0.09 s means the timer was restarted near the
		// half-second blink.
		Assert.InRange(ScoreController.GetLastTime(), 0.05f, 0.09f);
		Frames(0.5f);
		Assert.True(title.enabled);
	}

	[Fact]
	public void WalkingSwitchesHalvesAndWallsOfTheActiveHalfBlock() {
		Application.Run(() => {
			Scenes.Level();
			Scenes.Make("wall", 2, 1, 1, 2, "Level_Left");
			Scenes.Make("wall", 5, 1, 1, 2, "Level_Always");
		});
		// This finds the first Level_Left object Level makes, which is the ground at x 10.
		var leftGround = GameObject.FindGameObjectWithTag("Level_Left").GetComponent<Renderer>();
		Frames(0.5f, KeyCode.A);
		Assert.Equal(0, Player.transform.position.x);
		Frames(3.5f, KeyCode.A);
		Assert.True(leftGround.enabled);
		Assert.Equal(Player.spriteStandLeft, Player.activeSprite);
		Assert.Equal(-2.5f, Player.transform.position.x, 0.15f);
		Frames(0.02f, KeyCode.D);
		Assert.False(leftGround.enabled);
		Frames(2, KeyCode.RightArrow);
		// Only the Level_Always wall at x 5 blocks now and the Level_Left one at x 2 is passed.
		// The stop is a unit short of its face at 4.5, as at the left wall (face at -3.5, stop at
		// -2.5).
		Assert.Equal(3.5f, Player.transform.position.x, 0.15f);
	}

	[Fact]
	public void JumpingOnlyFromTheGroundWithTheJumpSoundsInTurn() {
		Application.Run(Scenes.Level);
		Frames(2);
		float ground = Player.transform.position.y;
		// The clips are expected in turn, starting from the second.
		foreach (var clip in new[] { "jump2", "jump3", "jump1" }) {
			Frames(0.02f, KeyCode.Space);
			Frames(0.1f);
			// Up pressed in mid-air must not jump again: only one sound may be heard.
			Frames(0.02f, KeyCode.UpArrow);
			Assert.True(Player.transform.position.y > ground);
			Assert.Equal(Player.spriteJumpRight, Player.activeSprite);
			Assert.Equal(clip, Assert.Single(AudioSource.played));
			AudioSource.played.Clear();
			Frames(1);
			Assert.Equal(ground, Player.transform.position.y, 0.3f);
			Assert.Equal(Player.spriteStandRight, Player.activeSprite);
		}

		// A long fall speeds up to 10 units a second and no more, and allows no jump.
		Application.Run(() => {
			Scenes.Level();
			GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 40, 0);
		});
		Frames(2);
		float y = Player.transform.position.y;
		Frames(1, KeyCode.Space);
		Assert.Equal(y - 10, Player.transform.position.y, 0.01f);
		Assert.Empty(AudioSource.played);
	}

	[Fact]
	public void TrampolinePushesOnlyOnItsOwnHalf() {
		Application.Run(Scenes.Level);
		// Holding D makes the right half active, and walking reaches the up-facing trampoline at x
		// 10.
		Until(() => AudioSource.played.Count > 0, KeyCode.D);
		Assert.Equal("boing", Assert.Single(AudioSource.played));
		var start = Player.transform.position;
		Frames(0.2f, KeyCode.D);
		// While it pushes, the player does not move sideways even with D held.
		Assert.Equal(start.x, Player.transform.position.x);
		Assert.True(Player.transform.position.y > start.y + 1);
		Assert.Equal(new Vector2(0.8f, 0), One<Trampoline>().renderer.material.GetTextureOffset("_MainTex"));

		// The left-half trampoline at x 2 is passed, since D has made the right half active. The
		// unturned one at x 6 throws the player left against D.
		Application.Run(() => {
			Scenes.Level();
			AddTrampoline("left", 2, "Level_Left");
			AddTrampoline("side", 6, "Level_Right");
		});
		Until(() => AudioSource.played.Count > 0, KeyCode.D);
		Assert.Equal("side", Assert.Single(AudioSource.played));
		start = Player.transform.position;
		Frames(0.2f, KeyCode.D);
		Assert.True(Player.transform.position.x < start.x - 1);
	}

	[Fact]
	public void HazardsKillOnTheirHalfAndTheLevelReloadsAfterTwoSeconds() {
		Application.Run(Scenes.Level);
		var player = Player;
		// The spikes at x 4 are passed harmlessly, since they lie on the inactive left half.
		Until(() => player.transform.position.x > 6, KeyCode.D);
		Assert.Empty(AudioSource.played);
		// Pressing A makes the left half active again, and walking back onto the spikes kills the
		// player.
		Until(() => AudioSource.played.Count > 0, KeyCode.A);
		Assert.Equal("death", Assert.Single(AudioSource.played));
		var dead = player.transform.position;
		Frames(1.9f, KeyCode.A);
		Assert.Equal(dead, Player.transform.position);
		// At 2.1 s the level has reloaded: the old player is destroyed and so equals null, and a
		// new one stands at x 0.
		Frames(0.2f);
		Assert.True(player == null);
		Assert.Equal(0, Player.transform.position.x);

		Application.Run(() => {
			Scenes.Level();
			// A Level_Always hazard kills whichever half is active.
			Scenes.Make("lava", 2, 0.25f, 1, 0.3f, "Level_Always", true).AddComponent<Death>();
		});
		Until(() => AudioSource.played.Count > 0, KeyCode.D);
		Assert.Equal("death", Assert.Single(AudioSource.played));
	}

	[Fact]
	public void GoalsLeadThroughTheLevelsBackToTheMenuWithTheRunTime() {
		// The first best is beaten by the run and must be replaced; the second is not beaten and
		// must be kept.
		foreach (float best in new[] { 2000f, 1f }) {
			StartMenu(best);
			Frames(0.02f, KeyCode.Space);
			for (int level = 1; level <= 2; level++) {
				Until(() => AudioSource.played.Contains("goal"), KeyCode.D);
				AudioSource.played.Clear();
				float touched = Time.time;
				Until(() => Application.loadedLevel != level);
				// The next scene loads 3 s after the goal sound, to within a few frames.
				Assert.InRange(Time.time - touched, 3, 3.05f);
			}
			Assert.Equal(0, Application.loadedLevel);
			float last = ScoreController.GetLastTime();
			Assert.Equal(Time.time, last);
			Frames(0.02f);
			// The shown time is rounded to two decimals, e.g. 3.456 becomes 3.46.
			Assert.Equal("Last run: " + MathF.Round(last * 100) / 100 + " seconds", Texts[1].text);
			Assert.Equal(MathF.Min(best, last), PlayerPrefs.GetFloat("best_time", 0));
		}
	}

	[Fact]
	public void ScoreAndMusicOutliveSceneLoadsAsSingleInstances() {
		PlayerPrefs.SetFloat("best_time", 7);
		// Scene 1 is the menu again, so loading it makes a second score and music object. The
		// checks below require the first ones to survive as the only ones.
		Application.Run(Scenes.Menu, Scenes.Menu);
		Frames(0.02f);
		var score = One<ScoreController>();
		var music = One<BackgroundMusic>();
		PlayerPrefs.SetFloat("best_time", 9);
		Frames(0.02f, KeyCode.Space);
		Frames(0.02f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Same(score, Assert.Single(Object.FindObjectsOfType<ScoreController>()));
		Assert.Same(music, Assert.Single(Object.FindObjectsOfType<BackgroundMusic>()));
		Assert.Equal("Best run: 7 seconds", Texts[0].text);
	}

	[Fact]
	public void AnimatedTextureStepsTheSpriteSheetByTime() {
		Application.Run(Scenes.Level);
		var material = One<AnimatedTextureExtendedUV>().renderer.material;
		// After 18 frames the sheet is cut into quarters (scale 0.25). Five frames later the
		// offset's x has wrapped back to 0.
		Frames(0.36f);
		Assert.Equal(new Vector2(0.75f, 0.75f), material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.25f), material.GetTextureScale("_MainTex"));
		Frames(0.1f);
		Assert.Equal(new Vector2(0, 0.75f), material.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void CloudsDriftAndSnowflakesRiseAStepAFrame() {
		Application.Run(Scenes.Level);
		var clouds = Object.FindObjectsOfType<Clouds>();
		Frames(0.2f, KeyCode.LeftArrow);
		// Ten frames move the clouds 0.001 a frame in opposite directions and lift the snowflakes
		// 0.05 a frame.
		Assert.Equal(-6 + 0.01f, clouds[0].transform.position.x, 0.0001f);
		Assert.Equal(12 - 0.01f, clouds[1].transform.position.x, 0.0001f);
		Assert.Equal(-3 + 0.5f, One<Snowflakes>().transform.position.y, 0.0001f);
		Assert.True(One<DisplayLater>().gameObject.activeInHierarchy);
	}
}
