// Stand-in for UnityEngine.Random (Unity engine): Unity's ranges on one System.Random, seeded by InitState.
namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0..1, both ends included, as Unity's.
		public static float value { get { return rng.Next(16777217) / 16777216F; } }

		// Unity: the maximum is included for floats.
		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
		// Unity: the maximum is excluded for ints; Range(a, a) is a; with min > max it gives (max, min].
		public static int Range(int minInclusive, int maxExclusive) {
			if (minInclusive < maxExclusive) return (int)(minInclusive + rng.NextInt64((long)maxExclusive - minInclusive));
			if (minInclusive > maxExclusive) return (int)(minInclusive - rng.NextInt64((long)minInclusive - maxExclusive));
			return minInclusive;
		}
	}
}
