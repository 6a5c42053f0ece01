// A plain stand-in for the Unity engine: scenes, frames, time, keys, saved preferences, logging.
using System.Globalization;

namespace UnityEngine {
	public static class Application {
		static Action[] scenes = { };
		static int? next;
		static readonly HashSet<(Collider, Collider)> touching = new();

		public static int loadedLevel { get; private set; }
		public static int levelCount => scenes.Length;
		public static void LoadLevel(int index) => next = index;

		// Host: starts afresh with this scene list and loads scene 0.
		public static void Run(params Action[] list) {
			GameObject.all.ForEach(g => g.kept = false);
			scenes = list;
			next = null;
			Time.time = 0;
			Input.Hold();
			touching.Clear();
			AudioSource.played.Clear();
			Load(0);
		}

		// Host: runs one frame of the given length with these keys held.
		public static void RunFrame(float seconds, params KeyCode[] held) {
			Time.deltaTime = seconds;
			Time.time += seconds;
			Input.Hold(held);
			foreach (var b in Scripts().Where(b => !b.started)) {
				b.started = true;
				b.Send("Start");
			}
			Triggers();
			foreach (var b in Scripts().Where(b => !b.destroyed && b.gameObject.activeInHierarchy)) b.Send("Update");
			if (next is int i) {
				next = null;
				Load(i);
			}
		}

		static List<MonoBehaviour> Scripts() => Object.FindObjectsOfType<MonoBehaviour>().ToList();

		static void Load(int index) {
			foreach (var g in GameObject.all.Where(g => !g.kept && g.transform.parent == null).ToList()) Object.Destroy(g);
			loadedLevel = index;
			scenes[index]();
			foreach (var b in Scripts().Where(b => !b.awoken && !b.destroyed)) {
				b.awoken = true;
				b.Send("Awake");
			}
		}

		// A trigger that starts to overlap another collider tells the scripts of both, once until they part.
		static void Triggers() {
			// Unlike Unity, neither collider needs a Rigidbody for the message, and no
			// OnTriggerStay or OnTriggerExit is ever sent.
			var colliders = Object.FindObjectsOfType<Collider>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!a.Overlaps(b)) touching.Remove((a, b));
					else if (touching.Add((a, b))) {
						foreach (var s in a.gameObject.components.OfType<MonoBehaviour>()) s.Send("OnTriggerEnter", b);
						foreach (var s in b.gameObject.components.OfType<MonoBehaviour>()) s.Send("OnTriggerEnter", a);
					}
				}
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// Holds only the keys the game reads, numbered from zero; Unity's KeyCode has many more keys
	/// with other numeric values.
	/// </summary>
	public enum KeyCode { None, A, D, R, Space, UpArrow, LeftArrow, RightArrow }

	public static class Input {
		static HashSet<KeyCode> held = new(), down = new();
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool anyKeyDown => down.Count > 0;

		internal static void Hold(params KeyCode[] keys) {
			down = keys.Except(held).ToHashSet();
			held = keys.ToHashSet();
		}
	}

	// Kept by key in a plain text file in the working directory.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, float> values = File.Exists(file)
			? File.ReadLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
			: new();

		public static float GetFloat(string key, float defaultValue) => values.GetValueOrDefault(key, defaultValue);

		/// <summary>
		/// Rewrites the whole file on every set, where Unity writes preferences to disk only on
		/// PlayerPrefs.Save or on quitting.
		/// </summary>
		public static void SetFloat(string key, float value) {
			values[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Mathf {
		public static float Round(float f) => MathF.Round(f);
		public static float Max(float a, float b) => MathF.Max(a, b);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
	}
}
