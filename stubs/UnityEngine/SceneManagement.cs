// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene): scenes are builders that player/ registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly List<string> order = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Scene active = new Scene { name = "", buildIndex = -1 };
		static string pending;
		static readonly List<AsyncOperation> waiting = new List<AsyncOperation>();

		// A scene's build index is its place in the order of registration.
		public static void RegisterScene(string name, Action build)
		{
			if (!builders.ContainsKey(name)) order.Add(name);
			builders[name] = build;
		}

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

		// The load happens at the start of the next Engine.Frame(); the operation is done from then on.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			pending = sceneName;
			var op = new AsyncOperation();
			waiting.Add(op);
			return op;
		}

		internal static void Reset()
		{
			active = new Scene { name = "", buildIndex = -1 };
			pending = null;
			waiting.Clear();
		}

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			foreach (GameObject g in Engine.Roots)
				if (!g.ddol) Engine.DestroyNow(g);
			active = new Scene { name = name, buildIndex = order.IndexOf(name) };
			Engine.Build(builders[name]);
			foreach (AsyncOperation op in waiting) { op.isDone = true; op.progress = 1f; }
			waiting.Clear();
		}
	}
}
