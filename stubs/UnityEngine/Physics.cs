// A plain stand-in for the Unity engine: vectors, rays against box colliders, layers.
namespace UnityEngine {
	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 right => new(1, 0, 0);
		public static Vector3 left => new(-1, 0, 0);

		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public override string ToString() => $"({x}, {y}, {z})";
		public Vector3 normalized => this == zero ? zero : this * (1 / MathF.Sqrt(x * x + y * y + z * z));

		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
	}

	public record struct Ray(Vector3 origin, Vector3 direction);

	public struct RaycastHit { }

	public static class Physics {
		// True when the ray meets a box collider on a layer of the mask within the distance; a ray
		// that starts inside a box does not meet it.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = default;
			var d = ray.direction.normalized;
			return Object.FindObjectsOfType<Collider>().Any(c => (layerMask & 1 << c.gameObject.layer) != 0 && Meets(c, ray.origin, d, maxDistance));
		}

		static bool Meets(Collider c, Vector3 o, Vector3 d, float maxDistance) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float min = c.transform.position[i] - c.size[i] / 2, max = min + c.size[i];
				if (d[i] == 0) {
					if (o[i] < min || o[i] > max) return false;
					continue;
				}
				float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
				near = MathF.Max(near, MathF.Min(t1, t2));
				far = MathF.Min(far, MathF.Max(t1, t2));
			}
			return near >= 0 && near <= far && near <= maxDistance;
		}
	}

	public static class LayerMask {
		// Unity's built-in layers, then each other name as a user layer from 8 in the order first named.
		static readonly List<string> names = new() { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

		public static int NameToLayer(string name) {
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
	}
}
