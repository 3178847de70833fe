// Stand-in for the community HSBColor script (hue/saturation/brightness colour, all 0..1), written from its callers.
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(float h, float s, float b, float a) { this.h = h; this.s = s; this.b = b; this.a = a; }

	public Color ToColor()
	{
		float hh = (h - Mathf.Floor(h)) * 6f, c = b * s, x = c * (1f - Mathf.Abs(hh % 2f - 1f)), m = b - c;
		float r, g, bl;
		if (hh < 1f) { r = c; g = x; bl = 0f; }
		else if (hh < 2f) { r = x; g = c; bl = 0f; }
		else if (hh < 3f) { r = 0f; g = c; bl = x; }
		else if (hh < 4f) { r = 0f; g = x; bl = c; }
		else if (hh < 5f) { r = x; g = 0f; bl = c; }
		else { r = c; g = 0f; bl = x; }
		return new Color(r + m, g + m, bl + m, a);
	}
}
