// Stand-in for Unity's UnityEngine.Resources: assets player/ registers by path, text files under
// Engine.ResourcesFolder as TextAssets, else a blank placeholder of the asked type named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> blanks = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };

		public static void Register(string path, Object asset) { registered[path] = asset; }

		internal static void Reset()
		{
			registered.Clear();
			blanks.Clear();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			Object a;
			if (registered.TryGetValue(path, out a) && a)
			{
				if (type.IsInstanceOfType(a)) return a;
				if (a is GameObject g && typeof(Component).IsAssignableFrom(type) && g.GetComponent(type)) return g.GetComponent(type);
			}
			if (type.IsAssignableFrom(typeof(TextAsset)) && !string.IsNullOrEmpty(Engine.ResourcesFolder))
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(Engine.ResourcesFolder, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			// For a path that holds nothing, Unity gives null for every type. This stub makes a
			// blank for concrete types other than Object and TextAsset, and gives back the same
			// one for that type and path.
			if (type == typeof(Object) || type == typeof(TextAsset) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			string key = type.FullName + ":" + path;
			if (blanks.TryGetValue(key, out a) && a) return a;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject)) a = Engine.NewPrefab(name);
			else if (typeof(Component).IsAssignableFrom(type)) a = Engine.NewPrefab(name).AddComponent(type);
			else
			{
				try { a = (Object)Activator.CreateInstance(type, true); }
				catch (MissingMethodException) { return null; }
				a.name = name;
			}
			return blanks[key] = a;
		}

		/// <summary>
		/// This operation is finished at once, while in Unity the unload runs over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}
}
