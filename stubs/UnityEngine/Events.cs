// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent listener lists (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Runtime listeners are not serialized in Unity, so a copy made by Instantiate starts without them.
		[NonSerialized] List<Delegate> calls;

		private protected void Add(Delegate d) { if (d != null) (calls ?? (calls = new List<Delegate>())).Add(d); }
		private protected void Remove(Delegate d) { if (calls != null) calls.RemoveAll(c => c.Equals(d)); }
		public void RemoveAllListeners() { calls = null; }

		// Calls a snapshot of the listeners; a listener whose target Object was destroyed is skipped.
		private protected void Run(Action<Delegate> call)
		{
			if (calls == null) return;
			foreach (var d in calls.ToArray())
				if (!(d.Target is Object o) || o != null) call(d);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { Run(d => ((UnityAction)d)()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { Run(d => ((UnityAction<T0>)d)(arg0)); }
	}
}
