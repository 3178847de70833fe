// Stand-in for Unity's Random (global pseudo-random source over System.Random; seedable).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int seedValue;

		public static int seed { get => seedValue; set { seedValue = value; rng = new System.Random(value); } }

		// 0..1, both ends included
		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
	}
}
