// Stand-in for Unity's UnityEngine.Object: null rules for destroyed objects, Destroy, DontDestroyOnLoad,
// Instantiate (deep copy of a GameObject hierarchy with references into it re-pointed), FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0f)
		{
			if ((object)obj != null) Engine.doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)g == null) return;
			if ((object)g.transform.parent != null)
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else g.ddol = true;
		}

		public static Object Instantiate(Object original) { return Spawn(original, null, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Transform parent) { return Spawn(original, parent, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Spawn(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Spawn(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// Instantiate: copy the hierarchy, then every component's fields with references into it re-pointed.
		static Object Spawn(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)src == null)
			{
				var o = (Object)Make(original.GetType());
				map[original] = o;
				CopyFields(original, o, map);
				o.name = original.name + "(Clone)";
				return o;
			}
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject g = CloneTree(src, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			g.name = src.name + "(Clone)";
			Transform t = g.transform;
			if (parent) t.Link(parent);
			if (place) { t.position = pos; t.rotation = rot; }
			else if (!parent) { t.lp = src.transform.position; t.lr = src.transform.rotation; }
			Engine.Activate(g);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(s.name, false) { tag = s.tag, layer = s.layer };
			g.active = s.activeSelf;
			map[s] = g;
			foreach (Component c in s.comps)
			{
				var n = (Component)Make(c.GetType());
				if (n is Transform nt)
				{
					var ot = (Transform)c;
					nt.lp = ot.lp; nt.lr = ot.lr; nt.ls = ot.ls;
					g.tr = nt;
				}
				if (n is Behaviour nb) nb.enabledSelf = ((Behaviour)c).enabledSelf;
				g.Attach(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform ct in s.transform.children) CloneTree(ct.gameObject, map, pairs).transform.Link(g.transform);
			return g;
		}

		internal static object Make(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static bool Stop(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); !Stop(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v;
					// Every instance field not marked NonSerialized is copied, private ones
					// included. Unity's Instantiate copies only the fields it serializes, so a
					// private field without SerializeField carries its value into the clone here
					// but keeps the clone's own initial value in Unity.
					if (!f.IsNotSerialized && Copy(f.GetValue(from), map, out v)) f.SetValue(to, v);
				}
		}

		static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();
		// a struct holding no references is copied as it is
		static bool Plain(Type t)
		{
			bool p;
			if (plain.TryGetValue(t, out p)) return p;
			plain[t] = true;
			p = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && Plain(f.FieldType)));
			return plain[t] = p;
		}

		// The copy of one field value; false keeps the new object's own value (types Unity does not serialize).
		static bool Copy(object v, Dictionary<object, object> map, out object n)
		{
			n = v;
			if (v == null || v is string) return true;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return true;
			object done;
			if (v is Object)
			{
				if (map.TryGetValue(v, out done)) n = done;
				return true;
			}
			if (t.IsValueType)
			{
				if (!Plain(t))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						object x;
						if (Copy(f.GetValue(v), map, out x)) f.SetValue(v, x);
					}
				return true;
			}
			// An object reached a second time maps to the same copy, so two fields sharing one
			// instance still share one copy. Unity's serialization copies a plain serializable
			// class separately at each field that refers to it.
			if (map.TryGetValue(v, out done)) { n = done; return true; }
			if (v is Delegate d)
			{
				Delegate r = null;
				foreach (Delegate x in d.GetInvocationList())
				{
					object nt;
					r = Delegate.Combine(r, x.Target is Object && map.TryGetValue(x.Target, out nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x);
				}
				n = r;
				return true;
			}
			if (v is Array a)
			{
				// An array of more than one dimension gets a shallow Clone here. Unity does not
				// serialize such arrays, so its clone keeps the field's own value.
				if (a.Rank != 1) { n = a.Clone(); return true; }
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n = na;
				for (int i = 0; i < a.Length; i++)
				{
					object x;
					Copy(a.GetValue(i), map, out x);
					na.SetValue(x, i);
				}
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = n = nl;
				foreach (object e in (IList)v)
				{
					object x;
					Copy(e, map, out x);
					nl.Add(x);
				}
				return true;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System"))
			{
				object c = Make(t);
				map[v] = n = c;
				CopyFields(v, c, map);
				return true;
			}
			return false;
		}
	}
}
