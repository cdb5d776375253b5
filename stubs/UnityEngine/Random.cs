// Stand-in for Unity's UnityEngine.Random: one seeded System.Random, so a run with the same seed repeats.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed) { rng = new System.Random(seed); }
		// 0..1, both ends included.
		public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
		// Float range: max included.
		public static float Range(float min, float max) => min + (max - min) * value;
		// Int range: max excluded (min when they are equal; between them from the top when max < min).
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : max < min ? min - rng.Next(0, min - max) : min;
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 v;
				do v = new Vector2(value * 2f - 1f, value * 2f - 1f); while (v.x * v.x + v.y * v.y > 1f);
				return v;
			}
		}
	}
}
