// Stand-in for Unity's rendering, audio, animation, camera and immediate-mode GUI types: they keep their values,
// nothing is drawn or heard. Camera projects with a plain pinhole model; Animator remembers the state last played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Sprite : Object { }
	public class Mesh : Object { }
	public class AudioClip : Object { }

	// A blank movie: its playing ends at once.
	public class MovieTexture : Texture
	{
		public AudioClip audioClip { get { return null; } }
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
	}

	public class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text ?? ""; }
		public string text { get; }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Renderer owner;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material() { }
		public Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue;
			floats = new Dictionary<string, float>(source.floats);
		}
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	// material/materials hand out this renderer's own copies of shared materials (made on first use), as Unity does.
	// The array is never changed in place, so a copy made by Instantiate may share it.
	public class Renderer : Component
	{
		Material[] mats = new Material[1];
		public bool enabled = true;

		Material Own(int i)
		{
			var m = mats[i];
			if (m != null && ReferenceEquals(m.owner, this)) return m;
			m = m == null ? new Material() : new Material(m) { name = m.name + " (Instance)" };
			m.owner = this;
			var a = (Material[])mats.Clone(); a[i] = m; mats = a;
			return m;
		}

		public Material material
		{
			get { return mats.Length == 0 ? null : Own(0); }
			set { var a = mats.Length == 0 ? new Material[1] : (Material[])mats.Clone(); a[0] = value; mats = a; }
		}

		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public void SetVertexCount(int count) { }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
		public void SetPosition(int index, Vector3 position) { }
	}

	public class ParticleSystem : Component
	{
		// Refers back to its system, so `var em = ps.emission; em.enabled = false;` switches the system's emission.
		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.emit; } set { ps.emit = value; } }
		}

		bool emit = true;
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public bool enableEmission { get { return emit; } set { emit = value; } }
		public void Play() { }
		public void Stop() { }
		public void Pause(bool withChildren = true) { }
		public void Clear() { }
		public void Simulate(float t) { }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { }
		public void Stop() { }
	}

	// Keeps its bool parameters and the state last given to Play; no state machine runs.
	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state;

		public void Play(string stateName) { state = stateName; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetBool(string name, bool value)
		{
			bool v;
			if (bools.TryGetValue(name, out v) && v == value) return;
			bools = new Dictionary<string, bool>(bools) { [name] = value }; // copy on write: a copy made by Instantiate may share it
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
	}

	public class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		public bool interactable = true, blocksRaycasts = true;
	}

	public class CanvasRenderer : Component
	{
		public int materialCount;
		public void SetMaterial(Material material, int index) { }
		public void SetMesh(Mesh mesh) { }
	}

	// main is the first enabled Camera on an active object tagged "MainCamera". Projection: a pinhole at the camera's
	// position looking along its forward axis, vertical fieldOfView, the aspect of Screen; z is the depth in front.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					var c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		float HalfHeight(float depth) { return depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
		static float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = transform.InverseTransformDirection(position - transform.position);
			float h = HalfHeight(l.z);
			return new Vector3(0.5f + 0.5f * l.x / (h * Aspect), 0.5f + 0.5f * l.y / h, l.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var l = new Vector3((2f * position.x / Screen.width - 1f) * h * Aspect, (2f * position.y / Screen.height - 1f) * h, position.z);
			return transform.position + transform.TransformDirection(l);
		}

		// From the near plane (0.3) through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, 0.3f));
			return new Ray(o, (o - transform.position).normalized);
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState { public Color textColor; }

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
