// Stand-in for Unity's Mathf (float math helpers).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;
		public const float Epsilon = float.Epsilon;

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int v) => Math.Abs(v);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Acos(float f) => MathF.Acos(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Pow(float f, float p) => MathF.Pow(f, p);
		public static float Exp(float p) => MathF.Exp(p);
		public static float Floor(float f) => MathF.Floor(f);
		public static float Round(float f) => MathF.Round(f);      // to even, like Unity
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.1e-44f);

		// 2D gradient noise, roughly in 0..1, smooth, equal to 0.5 at integer lattice points.
		public static float PerlinNoise(float x, float y)
		{
			int xi = (int)MathF.Floor(x), yi = (int)MathF.Floor(y);
			float xf = x - xi, yf = y - yi, u = Fade(xf), v = Fade(yf);
			float n00 = Grad(Hash(xi, yi), xf, yf), n10 = Grad(Hash(xi + 1, yi), xf - 1f, yf);
			float n01 = Grad(Hash(xi, yi + 1), xf, yf - 1f), n11 = Grad(Hash(xi + 1, yi + 1), xf - 1f, yf - 1f);
			float n = LerpU(LerpU(n00, n10, u), LerpU(n01, n11, u), v);
			// The result is clamped to 0..1 here, while Unity's noise can land slightly outside
			// that range; values also differ from Unity's for the same coordinates.
			return Clamp01(0.5f + n * 0.7071f);
		}

		static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);
		static float LerpU(float a, float b, float t) => a + (b - a) * t;
		static int Hash(int x, int y) { uint h = (uint)x * 374761393u + (uint)y * 668265263u; h = (h ^ (h >> 13)) * 1274126177u; return (int)((h ^ (h >> 16)) & 7); }
		static float Grad(int h, float x, float y) => h switch
		{
			0 => x + y, 1 => x - y, 2 => -x + y, 3 => -x - y,
			4 => x * 1.4142f, 5 => -x * 1.4142f, 6 => y * 1.4142f, _ => -y * 1.4142f,
		};
	}
}
