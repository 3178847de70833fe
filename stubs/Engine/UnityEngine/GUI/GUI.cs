// Stand-in for Unity's GUI and GUIUtility (immediate-mode controls at fixed rects): each control is recorded by GUIRecorder, buttons answer the console's clicks.
namespace UnityEngine {
public static class GUI {
	public delegate void WindowFunction(int id);

	static GUISkin current, defaultSkin;
	public static GUISkin skin {
		get { return current ?? (defaultSkin ??= new GUISkin()); }
		set { current = value; }	// null goes back to the default skin
	}
	public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;	// kept up to date, but nothing is painted

	// Window contents are drawn right away, inside the window's record.
	public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
		GUIRecorder.Add("window", GUIRecorder.Text(text, null), false);
		func(id);
		return clientRect;
	}
	public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text); }
	public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }

	public static bool Button(Rect position, string text) { return Button(position, text, null); }
	public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(text, null, style); }

	public static void Box(Rect position, string text) {
		string t = GUIRecorder.Text(text, null);
		if (t.Length > 0) GUIRecorder.Add("box", t, false);	// an empty box is only a backdrop
	}

	public static void Label(Rect position, string text) { DoLabel(text, null); }
	public static void Label(Rect position, string text, GUIStyle style) { DoLabel(text, null); }

	public static void DrawTexture(Rect position, Texture image) {}

	// No scrolling happens here: the whole content is recorded and the position is handed back.
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
	public static void EndScrollView() {}

	// A button with neither text nor image is named after its style's background (e.g. the arrow buttons).
	internal static bool DoButton(string text, Texture image, GUIStyle style) {
		return GUIRecorder.Add("button", GUIRecorder.Text(text, image ?? style?.normal.background), true);
	}

	internal static void DoLabel(string text, Texture image) {
		string t = GUIRecorder.Text(text, image);
		if (t.Length > 0) GUIRecorder.Add("label", t, false);
	}

	internal static bool DoToggle(bool value, string text) {
		string t = GUIRecorder.Text(text, null);
		return GUIRecorder.Add("toggle", t, true, (value ? "[x] " : "[ ] ") + t) ? !value : value;
	}
}

public static class GUIUtility {
	// Rotates the following GUI drawing by angle degrees around a point given in GUI coordinates.
	public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
		GUI.matrix = GUI.matrix * Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one);
	}
}
}
