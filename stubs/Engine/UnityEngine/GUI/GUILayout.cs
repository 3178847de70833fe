// Stand-in for Unity's GUILayout and GUILayoutOption (automatic layout): no layout is computed, controls are recorded in call order.
namespace UnityEngine {
public sealed class GUILayoutOption {}

public static class GUILayout {
	/// <summary>
	/// Every option method returns this one shared instance and ignores its argument, so widths,
	/// heights and expansion have no effect. In Unity, each call builds an option that sizes the
	/// control.
	/// </summary>
	static readonly GUILayoutOption option = new GUILayoutOption();
	public static GUILayoutOption Width(float width) { return option; }
	public static GUILayoutOption Height(float height) { return option; }
	public static GUILayoutOption ExpandWidth(bool expand) { return option; }
	public static GUILayoutOption ExpandHeight(bool expand) { return option; }

	public static void BeginArea(Rect screenRect) {}
	public static void EndArea() {}
	public static void BeginHorizontal(params GUILayoutOption[] options) {}
	public static void EndHorizontal() {}
	public static void Space(float pixels) {}
	public static void FlexibleSpace() {}

	public static void Label(string text, params GUILayoutOption[] options) { GUI.DoLabel(text, null); }
	public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel(text, null); }
	public static void Label(Texture image, params GUILayoutOption[] options) { GUI.DoLabel(null, image); }
	public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel(null, image); }

	public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DoButton(text, null, null); }
	public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(text, null, style); }
	public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(null, image, style); }
	public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.DoButton(content.text, content.image, null); }
	public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(content.text, content.image, style); }

	public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.DoToggle(value, text); }
}
}
