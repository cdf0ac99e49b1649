// Stand-in of the Unity engine's math (UnityEngine) for Kingdom Crossing: plain C#, not Unity.
// Random: seedable and deterministic (System.Random(seed)); the same seed gives the same numbers.
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed;
		static System.Random s_Rng = new System.Random(0);

		// Setting the seed restarts the sequence (EngineHost.Reset sets 0).
		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Rng = new System.Random(value);
			}
		}

		// 0..1, both ends included.
		public static float value { get { return s_Rng.Next(0x1000000) / (float)0xFFFFFF; } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min included, max excluded; min when they are equal; when min > max: (max, min], as in Unity.
		public static int Range(int min, int max)
		{
			if (min < max) return min + (int)(s_Rng.NextInt64((long)max - min));
			if (min > max) return min - (int)(s_Rng.NextInt64((long)min - max));
			return min;
		}

		[System.Obsolete("Use Random.Range instead")]
		public static int RandomRange(int min, int max) { return Range(min, max); }
	}
}
