// Stand-in for Unity's display settings: Screen (a fixed list of resolutions), Resolution, QualitySettings
// (six fixed levels), AnisotropicFiltering and Cursor. They keep the values set; nothing is shown. As Unity's player does,
// the screen size and the quality level are also kept in PlayerPrefs, so the next run starts with them.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
		internal Resolution(int w, int h, int hz) { width = w; height = h; refreshRate = hz; }
	}

	public static class Screen
	{
		static readonly Resolution[] modes =
		{
			new Resolution(1280, 720, 60), new Resolution(1366, 768, 60), new Resolution(1600, 900, 60),
			new Resolution(1920, 1080, 60), new Resolution(1920, 1080, 144)
		};
		static Resolution current = modes[3];
		static bool fullScreen = true;

		public static int width => current.width;
		public static int height => current.height;
		public static Resolution currentResolution => current;
		public static Resolution[] resolutions => (Resolution[])modes.Clone();
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			current = new Resolution(width, height, preferredRefreshRate > 0 ? preferredRefreshRate : 60);
			fullScreen = fullscreen;
			PlayerPrefs.SetInt("Screenmanager Resolution Width", width);
			PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
		}
		internal static void Reset()
		{
			current = new Resolution(PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920), PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080), 60);
			fullScreen = true;
		}
	}

	public enum AnisotropicFiltering { Disable = 0, ForceEnable = 2 }

	public static class QualitySettings
	{
		const int Levels = 6; // Fastest, Fast, Simple, Good, Beautiful, Fantastic
		static int level = Levels - 1;

		public static AnisotropicFiltering anisotropicFiltering { get; set; }
		public static int antiAliasing { get; set; }
		public static int maxQueuedFrames { get; set; } = 2;
		public static int vSyncCount { get; set; } = 1;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp(index, 0, Levels - 1);
			PlayerPrefs.SetInt("UnityGraphicsQuality", level);
		}
		public static void IncreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(level + 1, applyExpensiveChanges); }
		public static void DecreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(level - 1, applyExpensiveChanges); }
		internal static void Reset()
		{
			level = PlayerPrefs.GetInt("UnityGraphicsQuality", Levels - 1); anisotropicFiltering = AnisotropicFiltering.Disable; antiAliasing = 0; maxQueuedFrames = 2; vSyncCount = 1;
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	// Engine.Init: the display, input and physics state back to a fresh start.
	internal static class Systems
	{
		internal static void Reset() { Screen.Reset(); QualitySettings.Reset(); Cursor.visible = true; Input.Reset(); Physics.Reset(); }
	}
}
