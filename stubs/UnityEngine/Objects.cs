// A plain stand-in for the Unity engine: objects, components and the scripts' messages.
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// Unity's equality: a destroyed object equals null.
		static bool Alive(Object o) => o is not null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Marks the object, its children and all their components destroyed at once, where Unity
		/// delays destruction until after the current Update loop. It also takes only a GameObject.
		/// </summary>
		public static void Destroy(GameObject g) {
			foreach (var c in GameObject.all.Where(c => c.transform.IsIn(g)).ToList()) {
				c.destroyed = true;
				c.components.ForEach(k => k.destroyed = true);
				GameObject.all.Remove(c);
			}
		}

		public static void DontDestroyOnLoad(GameObject g) => g.kept = true;

		public static T[] FindObjectsOfType<T>() =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new();
		internal readonly List<Component> components = new();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			FindObjectsOfType<T>().Where(c => (c as Component).transform.IsIn(this)).ToArray();
		/// <summary>
		/// Any tag works here and an unused one gives null, where Unity throws for a tag not
		/// defined in the Tag Manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		// Messages are private methods found by name, as Unity sends them.
		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
	}

	public class Transform : Component {
		Vector3 local;
		Transform above;
		public Vector3 localEulerAngles;

		public Transform parent {
			get => above;
			set { var p = position; above = value; position = p; }
		}

		public Vector3 position {
			// A child's position is its parent's position plus its local offset. The parent's
			// rotation and scale are ignored, unlike in Unity, and up and right turn only by the
			// object's own angles.
			get => above == null ? local : above.position + local;
			set => local = above == null ? value : value - above.position;
		}

		public Vector3 up => Rotate(Vector3.up);
		public Vector3 right => Rotate(Vector3.right);
		public void Translate(float x, float y, float z) => position += Rotate(new Vector3(x, y, z));

		internal bool IsIn(GameObject g) => this == g.transform || (above != null && above.IsIn(g));

		// Turns a vector by the Euler angles as Unity does: about z, then x, then y.
		Vector3 Rotate(Vector3 v) {
			var r = localEulerAngles * (MathF.PI / 180);
			v = new Vector3(v.x * MathF.Cos(r.z) - v.y * MathF.Sin(r.z), v.x * MathF.Sin(r.z) + v.y * MathF.Cos(r.z), v.z);
			v = new Vector3(v.x, v.y * MathF.Cos(r.x) - v.z * MathF.Sin(r.x), v.y * MathF.Sin(r.x) + v.z * MathF.Cos(r.x));
			return new Vector3(v.x * MathF.Cos(r.y) + v.z * MathF.Sin(r.y), v.y, v.z * MathF.Cos(r.y) - v.x * MathF.Sin(r.y));
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new();
	}

	public class Material {
		readonly Dictionary<string, Vector2> offsets = new(), scales = new();
		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
		public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
		public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
		public Vector2 GetTextureScale(string name) => scales.GetValueOrDefault(name, new Vector2(1, 1));
	}

	public class AudioClip : Object {
		public AudioClip(string name) => this.name = name;
	}

	public class AudioSource : Component {
		// The host's record of the clips started, in order.
		public static readonly List<string> played = new();
		public AudioClip clip;
		public void Play() => played.Add(clip?.name);
	}

	public class Collider : Component {
		public Vector3 size = new(1, 1, 1);
		public bool isTrigger;

		internal bool Overlaps(Collider c) {
			for (int i = 0; i < 3; i++)
				if (MathF.Abs(transform.position[i] - c.transform.position[i]) >= (size[i] + c.size[i]) / 2) return false;
			return true;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
