// Stand-in for Unity's UnityEngine.Transform and RectTransform: hierarchy and 3D math, no rendering.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = new Vector3(1f, 1f, 1f);
		Transform up_;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get { return up_; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while ((object)t.up_ != null) t = t.up_; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// This walks a copy of the child list, so a foreach still visits every child when children
		/// are moved or destroyed inside the loop; Unity's enumerator reads the live list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public void SetAsLastSibling()
		{
			// A root transform is left where it is, while Unity also moves a root object to the
			// end of the scene's root objects.
			if ((object)up_ == null) return;
			Engine.Drop(up_.children, this);
			up_.children.Add(this);
		}

		// parent link alone, no activation change
		internal void Link(Transform p)
		{
			if ((object)up_ != null) Engine.Drop(up_.children, this);
			up_ = p;
			if ((object)p != null) p.children.Add(this);
		}

		// put a RectTransform in this one's place (AddComponent<RectTransform>)
		internal Transform Swap(Transform n)
		{
			n.lp = lp; n.lr = lr; n.ls = ls; n.up_ = up_;
			if ((object)up_ != null) up_.children[up_.children.FindIndex(c => ReferenceEquals(c, this))] = n;
			n.children.AddRange(children);
			foreach (Transform c in children) c.up_ = n;
			children.Clear();
			n.gameObject = gameObject;
			gameObject.comps[gameObject.comps.FindIndex(c => ReferenceEquals(c, this))] = n;
			destroyed = true;
			return n;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (!p) p = null;
			for (Transform t = p; (object)t != null; t = t.up_)
				if (t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
			bool was = gameObject.Live;
			Vector3 wp = position, sc = Lossy();
			Quaternion wr = rotation;
			Link(p);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = (object)p == null ? sc : Div(sc, p.Lossy());
			}
			Engine.Changed(gameObject, was);
		}

		public Transform Find(string name) { return Find(name.Split('/'), 0); }
		public Transform FindChild(string name) { return Find(name); }
		Transform Find(string[] path, int i)
		{
			if (i == path.Length) return this;
			if (path[i] == "") return Find(path, i + 1);
			foreach (Transform c in children)
				if (c.name == path[i])
				{
					Transform r = c.Find(path, i + 1);
					if ((object)r != null) return r;
				}
			return null;
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
		static Quaternion Norm(Quaternion q)
		{
			float m = System.MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m > 0f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : Quaternion.identity;
		}
		internal Vector3 Lossy() { return (object)up_ == null ? ls : Mul(up_.Lossy(), ls); }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Norm(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return (object)up_ == null ? lp : up_.TransformPoint(lp); }
			set { lp = (object)up_ == null ? value : up_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)up_ == null ? lr : up_.rotation * lr; }
			set { lr = Norm((object)up_ == null ? value : Quaternion.Inverse(up_.rotation) * value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { if (value.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(value, Vector3.up); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lr * Mul(ls, p) + lp;
			return (object)up_ == null ? v : up_.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (object)up_ == null ? p : up_.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (v - lp), ls);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo) { Turn(Quaternion.Euler(eulers), relativeTo); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { Turn(Quaternion.AngleAxis(angle, axis), relativeTo); }
		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) lr = Norm(lr * q);
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	// Layout values are kept as they are set; rect is a box of sizeDelta centred on the pivot.
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		/// <summary>
		/// Stored on their own here, so setting them leaves anchoredPosition and sizeDelta
		/// unchanged; in Unity offsetMin and offsetMax are worked out from those values, and
		/// setting one changes the others.
		/// </summary>
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
	}
}
