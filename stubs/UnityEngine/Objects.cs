// A stand-in for the Unity engine: objects, components and the transform hierarchy, as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// The engine carries out destroys at the end of the step.
		public static void Destroy(Object obj) { Engine.destroys.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored: adding a component here adds no required one, as Unity does.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class GameObject : Object
	{
		/// <summary>
		/// Any string may be set here; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// No Awake runs here, unlike Unity, which calls it as the component is added; the
			// engine calls a script's Start at the next step.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		// A name matches the component's class or one of its base classes.
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// Matches the plain name over every object, children included; Unity also reads a
		/// slash-separated path and skips inactive objects.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// The object itself comes first, then its children depth first.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal IEnumerable<Transform> Tree() { return new[] { this }.Concat(children.SelectMany(c => c.Tree())); }

		public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 p = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				localScale = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
			}
		}

		/// <summary>
		/// Internal here; Unity's lossyScale is public.
		/// </summary>
		internal Vector3 lossyScale
		{
			get
			{
				Vector3 p = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				N.Matrix4x4 m = N.Matrix4x4.CreateScale(localScale.nv) * N.Matrix4x4.CreateFromQuaternion(localRotation.q) * N.Matrix4x4.CreateTranslation(localPosition.nv);
				return new Matrix4x4(parent == null ? m : m * parent.localToWorldMatrix.m);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint(localPosition); }
			set
			{
				N.Matrix4x4 inverse = N.Matrix4x4.Identity;
				if (parent != null) N.Matrix4x4.Invert(parent.localToWorldMatrix.m, out inverse);
				localPosition = new Vector3(N.Vector3.Transform(value.nv, inverse));
			}
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : new Quaternion(N.Quaternion.Inverse(parent.rotation.q) * value.q); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		// Rotates in local space.
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
	}
}
