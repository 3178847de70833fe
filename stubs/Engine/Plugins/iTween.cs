// Stand-in for the iTween plugin (the calls the scripts make): each tween is an iTween component on its target, run over simulated time; "onupdate" gets the current value, "oncomplete" the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuint }

	enum Kind { Value, Color, Move, Scale }

	Kind kind;
	object from, to;          // float, Color or Vector3
	Vector3 applied;          // Move and Scale: the part of the amount already added
	float duration, elapsed;
	EaseType ease;
	string onupdate, oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args, Plain(args["from"]), Plain(args["to"])); }

	// "r", "g", "b" (and "a") name the colour to reach; the others stay
	public static void ColorTo(GameObject target, Hashtable args)
	{
		Color now = ColorOf(target), end = now;
		if (args.ContainsKey("r")) end.r = Convert.ToSingle(args["r"]);
		if (args.ContainsKey("g")) end.g = Convert.ToSingle(args["g"]);
		if (args.ContainsKey("b")) end.b = Convert.ToSingle(args["b"]);
		if (args.ContainsKey("a")) end.a = Convert.ToSingle(args["a"]);
		Launch(target, Kind.Color, args, now, end);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		ColorTo(target, Hash("a", alpha, "time", time, "easetype", EaseType.linear));
	}

	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, Vector3.zero, args["amount"]); }

	public static void ScaleAdd(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, Vector3.zero, args["amount"]); }

	// moves current towards target by the part speed * deltaTime of the distance
	public static float FloatUpdate(float current, float target, float speed)
	{
		return current + (target - current) * speed * Time.deltaTime;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args, object from, object to)
	{
		string onupdate = args["onupdate"] as string;
		// a new value or colour tween takes over from the one running the same thing
		if (kind == Kind.Value || kind == Kind.Color)
			foreach (iTween old in target.GetComponents<iTween>())
				if (old.kind == kind && old.onupdate == onupdate && old.enabled) {
					old.enabled = false;
					Destroy(old);
				}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.from = from;
		t.to = to;
		t.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutQuint;
		t.onupdate = onupdate;
		t.oncomplete = args["oncomplete"] as string;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
		float e = ease == EaseType.linear ? t : 1 - (float)Math.Pow(1 - t, 5);
		object value = Lerp(from, to, e);
		switch (kind) {
		case Kind.Color:
			Paint(gameObject, (Color)value);
			break;
		case Kind.Move:
			transform.position = transform.position + ((Vector3)value - applied);
			applied = (Vector3)value;
			break;
		case Kind.Scale:
			transform.localScale = transform.localScale + ((Vector3)value - applied);
			applied = (Vector3)value;
			break;
		}
		if (onupdate != null) Engine.SendMessage(gameObject, onupdate, value);
		if (t < 1) return;
		enabled = false;
		if (oncomplete != null) Engine.SendMessage(gameObject, oncomplete);
		Destroy(this);
	}

	static object Plain(object v) { return v is Color || v is Vector3 ? v : (object)Convert.ToSingle(v); }

	static object Lerp(object a, object b, float t)
	{
		if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
		if (a is float) return (float)a + ((float)b - (float)a) * t;
		Color c = (Color)a, d = (Color)b;
		c.r += (d.r - c.r) * t;
		c.g += (d.g - c.g) * t;
		c.b += (d.b - c.b) * t;
		c.a += (d.a - c.a) * t;
		return c;
	}

	// the colour of the object's GUITexture, GUIText or renderer material
	static Color ColorOf(GameObject go)
	{
		GUITexture texture = go.GetComponent<GUITexture>();
		if (texture != null) return texture.color;
		GUIText text = go.GetComponent<GUIText>();
		if (text != null) return text.color;
		Renderer renderer = go.GetComponent<Renderer>();
		return renderer != null ? renderer.material.color : Color.white;
	}

	static void Paint(GameObject go, Color c)
	{
		GUITexture texture = go.GetComponent<GUITexture>();
		if (texture != null) texture.color = c;
		GUIText text = go.GetComponent<GUIText>();
		if (text != null) text.color = c;
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null) renderer.material.color = c;
	}
}
