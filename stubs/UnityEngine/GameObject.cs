// Stand-in for Unity's UnityEngine.GameObject (components, activation, tags, Find, messages) and SendMessageOptions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool active = true, prefab, ddol;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Engine.objects.Add(this);
			if (withTransform) Attach(tr = new Transform());
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws for a tag not defined
		/// in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as the layer, whereas Unity rejects a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer { get; set; }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && ((object)tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		// a prefab asset, or a child of one: not in the scene
		internal bool IsAsset { get { return tr.root.gameObject.prefab; } }
		internal bool Live { get { return activeInHierarchy && !IsAsset; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = Live;
			active = value;
			Engine.Changed(this, was);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			comps.Add(c);
			if (Engine.building != null && c is MonoBehaviour mb) Engine.building.Add(mb);
		}

		static readonly Dictionary<Type, Type[]> required = new Dictionary<Type, Type[]>();
		static Type[] Required(Type t)
		{
			Type[] r;
			if (required.TryGetValue(t, out r)) return r;
			var l = new List<Type>();
			for (Type x = t; x != null; x = x.BaseType)
				foreach (CustomAttributeData a in x.GetCustomAttributesData())
					if (a.AttributeType.Name == "RequireComponent")
						foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
							if (arg.Value is Type rt && !rt.IsAbstract) l.Add(rt);
			return required[t] = l.ToArray();
		}

		public Component AddComponent(Type t)
		{
			if (typeof(Transform).IsAssignableFrom(t))
			{
				if (t == typeof(RectTransform) && !(tr is RectTransform)) tr = tr.Swap(new RectTransform());
				return tr;
			}
			foreach (Type r in Required(t)) if ((object)GetComponent(r) == null) AddComponent(r);
			var c = (Component)Make(t);
			Attach(c);
			if (Live) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			Collect(this, r, includeInactive);
			return r.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> r, bool includeInactive)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			r.AddRange(g.comps.OfType<T>());
			foreach (Transform c in g.tr.children) Collect(c.gameObject, r, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			if (!activeInHierarchy) return default(T);
			for (Transform t = tr; (object)t != null; t = t.parent)
				foreach (Component c in t.gameObject.comps) if (c is T x) return x;
			return default(T);
		}

		public void SendMessage(string methodName) { Message(methodName, null, false, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { Message(methodName, value, true, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Message(methodName, value, true, options, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Message(methodName, null, false, options, false); }
		public void BroadcastMessage(string methodName) { Message(methodName, null, false, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value) { Message(methodName, value, true, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Message(methodName, value, true, options, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Message(methodName, null, false, options, true); }

		void Message(string name, object value, bool hasArg, SendMessageOptions options, bool down)
		{
			bool got = false;
			var targets = down ? GetComponentsInChildren<MonoBehaviour>() : activeInHierarchy ? GetComponents<MonoBehaviour>() : new MonoBehaviour[0];
			foreach (MonoBehaviour mb in targets) if (mb) got |= Engine.Send(mb, name, value, hasArg);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Find by name, or by path "a/b" ("/a/b" from a root); active objects only.
		public static GameObject Find(string name)
		{
			int i = name.IndexOf('/');
			if (i < 0) return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			bool rooted = i == 0;
			string p = name.TrimStart('/');
			i = p.IndexOf('/');
			string first = i < 0 ? p : p.Substring(0, i);
			foreach (GameObject g in Engine.SceneObjects().ToList())
			{
				if (g.name != first || (rooted && (object)g.tr.parent != null)) continue;
				Transform t = i < 0 ? g.tr : g.tr.Find(p.Substring(i + 1));
				if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, whereas Unity throws for
		/// it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}
}
