// The host's part, as the Unity engine would play it: builds the game's scenes in code, feeds the
// keys read from standard input and prints what the screen would show. Art and sounds are named
// placeholders.
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes {
	public static void Main() {
		Application.Run(Menu, Level, Level);
		Show();
		// Each line: a length in seconds, then the keys held for that time (none = no key).
		for (string line; (line = Console.ReadLine()) != null;) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			var keys = words.Skip(1).Where(w => w != "none").Select(Enum.Parse<KeyCode>).ToArray();
			for (int n = (int)MathF.Round(float.Parse(words[0]) * 50); n > 0; n--) Application.RunFrame(0.02f, keys);
			Show();
		}
	}

	static void Show() {
		Console.WriteLine($"t={Time.time:0.00} scene {Application.loadedLevel}");
		foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.text != null)) Console.WriteLine("  " + t.text);
		foreach (var r in Object.FindObjectsOfType<Renderer>().Where(r => r.enabled)) {
			Vector3 p = r.transform.position;
			Vector2 o = r.material.GetTextureOffset("_MainTex");
			Console.WriteLine($"  {r.gameObject.name} ({p.x:0.00}, {p.y:0.00})" + (o == default ? "" : $" texture offset ({o.x:0.00}, {o.y:0.00})"));
		}
		AudioSource.played.ForEach(s => Console.WriteLine("  sound " + s));
		AudioSource.played.Clear();
	}

	// An object at (x, y), shown by a renderer unless told not to, with a box collider when given a
	// size, and on a level half (tag and layer) when given one.
	public static GameObject Make(string name, float x, float y, float w = 0, float h = 0, string half = null, bool trigger = false, bool shown = true) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		if (shown) g.AddComponent<Renderer>();
		if (w > 0) {
			var c = g.AddComponent<Collider>();
			c.size = new Vector3(w, h, 1);
			c.isTrigger = trigger;
		}
		if (half != null) {
			g.tag = half;
			g.layer = LayerMask.NameToLayer(half);
		}
		return g;
	}

	public static AudioSource Sound(GameObject g, string clip) {
		var s = g.AddComponent<AudioSource>();
		s.clip = new AudioClip(clip);
		return s;
	}

	public static void Menu() {
		new GameObject("score").AddComponent<ScoreController>();
		Sound(new GameObject("music"), "music").gameObject.AddComponent<BackgroundMusic>();
		var menu = Make("title", 0, 0).AddComponent<MainMenu>();
		menu.best = new GameObject("best").AddComponent<Text>();
		menu.last = new GameObject("last").AddComponent<Text>();
	}

	public static void Level() {
		var p = Make("player", 0, 1, 1, 1, shown: false);
		p.tag = "Player";
		p.AddComponent<AudioSource>();
		var player = p.AddComponent<Player>();
		player.speed = 5;
		player.jumpsounds = new[] { new AudioClip("jump1"), new AudioClip("jump2"), new AudioClip("jump3") };
		player.deathSound = new AudioClip("death");
		Transform Sprite(string name) {
			var s = Make(name, 0, 1).transform;
			s.parent = p.transform;
			return s;
		}
		player.spriteStandLeft = Sprite("standLeft");
		player.spriteStandRight = Sprite("standRight");
		player.spriteJumpLeft = Sprite("jumpLeft");
		player.spriteJumpRight = Sprite("jumpRight");

		Make("ground", 10, 0, 40, 1, "Level_Left");
		Make("ground", 10, 0, 40, 1, "Level_Right");
		Make("wall", -4, 1, 1, 2, "Level_Left");
		Make("spikes", 4, 0.25f, 1, 0.3f, "Level_Left", true).AddComponent<Death>();
		// An up-facing trampoline throws the player onto a platform above it.
		var t = Make("trampoline", 10, 0.25f, 1, 0.3f, "Level_Right", true);
		t.transform.localEulerAngles = new Vector3(0, 180, 0);
		Sound(t, "boing");
		var tr = t.AddComponent<Trampoline>();
		tr.heightAmount = 10;
		tr.widthAmount = 2;
		Make("platform", 11, 2.5f, 6, 0.2f, "Level_Right");
		Sound(Make("goal", 20, 1, 1, 2, trigger: true), "goal").gameObject.AddComponent<Goal>();

		Make("cloud", -6, 6).AddComponent<Clouds>();
		Make("cloud", 12, 7).AddComponent<Clouds>().right = true;
		Make("snowflakes", 5, -3).AddComponent<Snowflakes>();
		Make("flag", 20, 3).AddComponent<AnimatedTextureExtendedUV>();
		Make("sign", 0, 3).AddComponent<DisplayLater>();
		Make("jumpShow", 2, 3).AddComponent<JumpShow>();
	}
}
