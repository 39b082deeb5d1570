// A stand-in for the Unity engine: meshes, renderers, materials, sound and animation. Nothing is drawn or heard;
// the values set are kept, and each sound played is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		/// <summary>
		/// Width and height are ignored; Unity makes a texture of that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class AudioClip : Object { }

	// The getters hand out copies, as the engine's do.
	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		int[] triangleArray = new int[0];
		Vector2[] uvArray = new Vector2[0], uv2Array = new Vector2[0];
		public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])triangleArray.Clone(); } set { triangleArray = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])value.Clone(); } }
		public Vector2[] uv2 { get { return (Vector2[])uv2Array.Clone(); } set { uv2Array = (Vector2[])value.Clone(); } }

		// Vertices go through each instance's matrix; triangles are shifted to the merged vertices.
		public void CombineMeshes(CombineInstance[] combine)
		{
			// New parts are appended to what the mesh already holds, whereas Unity's CombineMeshes
			// replaces the mesh's contents.
			foreach (CombineInstance c in combine.Where(c => c.mesh != null))
			{
				int offset = vertexArray.Length;
				vertexArray = vertexArray.Concat(c.mesh.vertexArray.Select(c.transform.MultiplyPoint)).ToArray();
				triangleArray = triangleArray.Concat(c.mesh.triangleArray.Select(t => t + offset)).ToArray();
				uvArray = uvArray.Concat(c.mesh.uvArray).ToArray();
				uv2Array = uv2Array.Concat(c.mesh.uv2Array).ToArray();
			}
		}

		public void Optimize() { }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Gives the shared mesh itself; Unity's mesh getter hands out a copy owned by this filter.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Material
	{
		public Color color = Color.white;
		readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture2D GetTexture(string propertyName) { Texture2D t; textures.TryGetValue(propertyName, out t); return t; }
		public void SetTexture(string propertyName, Texture2D texture) { textures[propertyName] = texture; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class TrailRenderer : Renderer { public float time; }
	public class LineRenderer : Renderer { public bool useWorldSpace; }
	public class TextMesh : Component { public string text; }
	public class ParticleEmitter : Component { public bool emit = true; }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + (clip == null ? "none" : clip.name) + " on " + gameObject.name); }
	}

	public class AnimationState
	{
		public float normalizedTime, speed = 1;
	}

	// Each clip lasts one second; the playing one advances each step.
	public class Animation : Component
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// An unknown name makes a new state here; Unity returns null.
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		// A clip that is already playing goes on; another starts from its beginning.
		public bool Play(string animation)
		{
			if (playing != animation) this[animation].normalizedTime = 0;
			playing = animation;
			return true;
		}

		/// <summary>
		/// Switches at once, ignoring fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public bool IsPlaying(string name) { return playing == name; }
		internal void Advance() { if (playing != null) this[playing].normalizedTime += Time.deltaTime * this[playing].speed; }
	}
}
