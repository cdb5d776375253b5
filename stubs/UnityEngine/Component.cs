// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: the object's parts, enabled state,
// coroutines and Invoke timers (run by Engine).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken, started, running; // Awake done, Start done, OnEnable called and no OnDisable since
		MethodInfo[] messages;
		internal MethodInfo[] Messages { get { return messages ?? (messages = Engine.Messages(GetType())); } }

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		/// <summary>
		/// The comparison is plain string equality, so a tag that is not defined gives false in
		/// this stub; Unity reports an undefined tag as an error instead.
		/// </summary>
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true;

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				if (this is MonoBehaviour mb && awoken && gameObject.Live)
				{
					if (value) Engine.Enable(mb);
					else Engine.Disable(mb);
				}
			}
		}
		public bool isActiveAndEnabled { get { return enabledSelf && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			foreach (MethodInfo m in Engine.Named(GetType(), methodName))
			{
				int n = m.GetParameters().Length;
				if (n > 1 || (n == 1) != (value != null) || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
				return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, n == 1 ? new[] { value } : null), methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopRoutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Engine.StopRoutines(this, c => true); }

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, due = Time.now + time });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(t => ReferenceEquals(t.owner, this)); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method == methodName); }
		public bool IsInvoking() { return Engine.invokes.Exists(t => ReferenceEquals(t.owner, this)); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(t => ReferenceEquals(t.owner, this) && t.method == methodName); }
	}
}
