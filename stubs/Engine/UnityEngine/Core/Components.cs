// Stand-in for Unity's rendering, audio and GUI-element components and assets (Renderer, Material, Camera, AudioSource, GUITexture, ...): they keep state, draw and play nothing.
using System.Collections.Generic;

namespace UnityEngine;

public class Texture : Object {
	public int width { get; set; }
	public int height { get; set; }
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class Shader : Object {
	static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
	Shader() {}
	/// <summary>
	/// Any name gives a shader here, one cached per name, while Unity returns null for a shader it
	/// cannot find.
	/// </summary>
	public static Shader Find(string name) {
		if (!known.TryGetValue(name, out var s)) known[name] = s = new Shader { name = name };
		return s;
	}
}

public class Material : Object {
	public Material(Shader shader) { this.shader = shader; }
	public Color color { get; set; } = Color.white;
	public Shader shader { get; set; }
	public Texture mainTexture { get; set; }
	public Vector2 mainTextureScale { get; set; } = Vector2.one;
	internal Material Copy() => (Material)Instantiate(this);
}

public class Renderer : Component {
	Material mat;
	public bool enabled { get; set; } = true;
	public Material material => mat ??= new Material(Shader.Find("Diffuse")) { name = name };	// each renderer has its own
	internal override void AfterClone(Component source) => mat = mat?.Copy();
}

public class LineRenderer : Renderer {
	internal Vector3[] positions = new Vector3[0];
	public bool useWorldSpace { get; set; } = true;
	public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
	public void SetPosition(int index, Vector3 position) => positions[index] = position;
}

public class TextMesh : Component {
	public string text { get; set; } = "";
}

public class ParticleEmitter : Component {
	public bool enabled { get; set; } = true;
	public bool emit { get; set; } = true;
	public void Emit() {}
}

public class Light : Behaviour {
	public Color color { get; set; } = Color.white;
	public float intensity { get; set; } = 1f;
}

public enum CameraClearFlags { Depth = 3 }

public class Camera : Behaviour {
	public CameraClearFlags clearFlags { get; set; }
	public float fieldOfView { get; set; } = 60f;
	public float orthographicSize { get; set; } = 5f;
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public AudioClip clip { get; set; }
	public float volume { get; set; } = 1f;
	internal bool isPlaying;
	/// <summary>
	/// isPlaying stays true until Stop, because nothing plays, while in Unity it turns false when
	/// the clip ends.
	/// </summary>
	public void Play() => isPlaying = clip != null;
	public void PlayOneShot(AudioClip clip) {}
	public void Stop() => isPlaying = false;
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {}
}

public enum TextAlignment { Left = 0, Center = 1 }

public class GUIElement : Behaviour {
	public virtual bool HitTest(Vector3 screenPosition) => false;
}

public class GUIText : GUIElement {
	Material mat;
	public string text { get; set; } = "";
	public Color color { get; set; } = Color.white;
	public int fontSize { get; set; }
	public Vector2 pixelOffset { get; set; }
	public TextAlignment alignment { get; set; }
	public Material material => mat ??= new Material(Shader.Find("GUI/Text Shader"));
	internal override void AfterClone(Component source) => mat = mat?.Copy();
}

public class GUITexture : GUIElement {
	public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	public Rect pixelInset { get; set; }
	public Texture texture { get; set; }
	/// <summary>
	/// Tests pixelInset alone as the screen rectangle, without the transform's position and scale
	/// that Unity adds to it.
	/// </summary>
	public override bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
}
