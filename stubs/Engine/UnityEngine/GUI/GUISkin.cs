// Stand-in for Unity's GUISkin: a set of named styles, built in code by the player instead of loaded as an asset.
using System;

namespace UnityEngine {
public class GUISkin {
	public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
	public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
	public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
	public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
	public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
	public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

	// The style itself (not a copy), found by name ignoring case; an unknown name gives a blank style.
	public GUIStyle GetStyle(string styleName) {
		foreach (GUIStyle s in new[] { box, button, label, window, textField })
			if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
		foreach (GUIStyle s in customStyles)
			if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
		return new GUIStyle { name = styleName };
	}
}
}
