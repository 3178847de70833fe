// Stand-in for Unity's GUIStyle, GUIStyleState, GUIContent and TextAnchor: plain data, only the text and images matter to the console.
namespace UnityEngine {
public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

public class GUIStyleState {
	public Color textColor { get; set; }
	public Texture2D background { get; set; }

	internal GUIStyleState Copy() { return new GUIStyleState { textColor = textColor, background = background }; }
}

public class GUIStyle {
	public string name { get; set; } = "";
	/// <summary>
	/// Only private setters exist here for normal, hover, active, border, margin and padding, while
	/// Unity lets callers assign each of them.
	/// </summary>
	public GUIStyleState normal { get; private set; } = new GUIStyleState();
	public GUIStyleState hover { get; private set; } = new GUIStyleState();
	public GUIStyleState active { get; private set; } = new GUIStyleState();
	public RectOffset border { get; private set; } = new RectOffset();
	public RectOffset margin { get; private set; } = new RectOffset();
	public RectOffset padding { get; private set; } = new RectOffset();
	public TextAnchor alignment { get; set; }
	public float fixedWidth { get; set; }
	public int fontSize { get; set; }

	public GUIStyle() {}

	// A deep copy: later edits of either style do not reach the other.
	public GUIStyle(GUIStyle other) {
		name = other.name;
		normal = other.normal.Copy();
		hover = other.hover.Copy();
		active = other.active.Copy();
		border = Copy(other.border);
		margin = Copy(other.margin);
		padding = Copy(other.padding);
		alignment = other.alignment;
		fixedWidth = other.fixedWidth;
		fontSize = other.fontSize;
	}

	static RectOffset Copy(RectOffset o) { return new RectOffset { left = o.left, right = o.right, top = o.top, bottom = o.bottom }; }
}

public class GUIContent {
	public string text { get; set; }
	public Texture image { get; set; }

	public GUIContent(string text, Texture image) {
		this.text = text;
		this.image = image;
	}
}
}
