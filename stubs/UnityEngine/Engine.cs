// A stand-in for the Unity engine: the loop, levels, input, screen, GUI and box physics. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: the start registers the levels, loads the first one and runs the steps.
	public static class Engine
	{
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroys = new List<Object>();
		internal static readonly List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Everything goes, kept objects too, and the first level is built.
		public static void Start(string firstLevel)
		{
			objects.Clear();
			destroys.Clear();
			loads.Clear();
			touching.Clear();
			Input.axes.Clear();
			Input.buttons.Clear();
			Build(firstLevel, false);
		}

		static void Build(string name, bool additive)
		{
			if (!additive)
			{
				objects.RemoveAll(o => !Root(o.transform).gameObject.kept);
				Application.loadedLevelName = name;
			}
			Console.WriteLine("level: " + name);
			levels[name]();
		}

		static Transform Root(Transform t) { return t.parent == null ? t : Root(t.parent); }

		static List<MonoBehaviour> Behaviours() { return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList(); }
		internal static IEnumerable<Collider> Colliders() { return objects.SelectMany(o => o.components.OfType<Collider>()); }

		// Methods are found by name, private ones too.
		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m;
			string key = b.GetType().FullName + "." + name;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public static void Step()
		{
			// Objects made or destroyed during the step take effect at its end, so one list serves every phase.
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (string phase in new[] { "FixedUpdate", "Update", "OnGUI" })
				foreach (MonoBehaviour b in live) Call(b, phase);
			foreach (Animation a in objects.SelectMany(o => o.components.OfType<Animation>())) a.Advance();
			Triggers();
			foreach (Object o in destroys.ToList())
			{
				GameObject g = o as GameObject;
				if (g != null)
				{
					g.transform.parent?.children.Remove(g.transform);
					foreach (Transform t in g.transform.Tree()) objects.Remove(t.gameObject);
				}
				else if (o is Component) ((Component)o).gameObject.components.Remove((Component)o);
			}
			destroys.Clear();
			foreach (KeyValuePair<string, bool> load in loads.ToList()) Build(load.Key, load.Value);
			loads.Clear();
		}

		// A trigger that starts or stops overlapping another collider tells the scripts on both objects.
		static void Triggers()
		{
			List<Collider> all = Colliders().ToList();
			touching.RemoveWhere(p => !all.Contains(p.Item1) || !all.Contains(p.Item2));
			// Each box is worked out once a step, not once for every pair it is in.
			Vector3[] min = new Vector3[all.Count], max = new Vector3[all.Count];
			for (int i = 0; i < all.Count; i++) all[i].Bounds(out min[i], out max[i]);
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					bool overlap = true;
					for (int k = 0; k < 3; k++) overlap &= min[i][k] < max[j][k] && min[j][k] < max[i][k];
					if (overlap == touching.Contains(pair)) continue;
					string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
					if (overlap) touching.Add(pair); else touching.Remove(pair);
					foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, message, b);
					foreach (MonoBehaviour s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, message, a);
				}
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		// Loads are carried out at the end of the step.
		public static void LoadLevel(string name) { Engine.loads.Add(new KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { Engine.loads.Add(new KeyValuePair<string, bool>(name, true)); }
	}

	// The start or a test holds the axes and buttons by name.
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
	}

	public static class Screen
	{
		public static bool lockCursor;
		public static int width = 800, height = 600;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	// A box from its object's world position and scale; rotation is not taken into account.
	public class Collider : Component
	{
		public bool isTrigger;
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale, half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			min = transform.position - half;
			max = transform.position + half;
		}
	}

	public static class Physics
	{
		// The nearest solid box within reach on the mask's layers; triggers and a box that holds the start are passed over.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = distance };
			foreach (Collider c in Engine.Colliders())
			{
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				c.Bounds(out min, out max);
				bool holds = true;
				for (int i = 0; i < 3; i++) holds &= min[i] < ray.origin[i] && ray.origin[i] < max[i];
				if (holds) continue;
				float near = 0, far = hitInfo.distance;
				int axis = -1;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-9f)
					{
						if (o < min[i] || o > max[i]) near = far + 1;
						continue;
					}
					float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
					if (Math.Min(t1, t2) >= near) { near = Math.Min(t1, t2); axis = i; }
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (axis < 0 || near > far) continue;
				float[] n = new float[3];
				n[axis] = -Math.Sign(ray.direction[axis]);
				hitInfo = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near, normal = new Vector3(n[0], n[1], n[2]) };
			}
			return hitInfo.collider != null;
		}
	}
}
