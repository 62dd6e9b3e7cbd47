// Stand-in for the iTween tweening library (asset store): Hash, ValueTo, MoveTo, MoveBy, ScaleTo, Stop, as src calls them.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each tween is an iTween component on its target, so it runs only while the object is active. It advances in
/// Update by Time.deltaTime and sends its callbacks with SendMessage, never inside the call that starts it.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these curves exist in this stub; the iTween library's EaseType also has others, such as
	/// the quart, quint, back, elastic, spring and punch curves.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInSine, easeOutSine, easeInOutSine, easeInCirc, easeOutCirc, easeOutExpo, easeOutBounce }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Value, MoveTo, MoveBy, Scale }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loopType;
	bool started, stopped, reverse, local;
	float fromF, toF;
	float[] from, to;
	Vector3 moved;
	bool[] axes = new bool[3];

	/// <summary>Keys are case-insensitive, as "onComplete" and "oncomplete" are the same key.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// With an odd argument count this stub drops the last value, while iTween logs an error
		// and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	/// <summary>Drops every tween on the object, with its pending callbacks.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
			return;
		foreach (iTween t in target.GetComponents<iTween>())
			t.Halt();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null || args == null)
			return;
		Hashtable copy = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		// As in iTween, a new MoveTo or ScaleTo replaces a running one of the same kind; an identical one is dropped.
		if (kind != Kind.Value)
			foreach (iTween t in target.GetComponents<iTween>())
			{
				if (t.stopped || t.kind != kind)
					continue;
				if (Same(t.args, copy))
					return;
				t.Halt();
			}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = copy;
		tween.time = copy.Contains("time") ? Number(copy["time"]) : 1f;
		tween.delay = copy.Contains("delay") ? Number(copy["delay"]) : 0f;
		object e = copy["easetype"];
		tween.ease = e is EaseType et ? et : e is string es && Enum.TryParse(es, true, out EaseType ep) ? ep : EaseType.easeOutExpo;
		object l = copy["looptype"];
		tween.loopType = l is LoopType lt ? lt : l is string ls && Enum.TryParse(ls, true, out LoopType lp) ? lp : LoopType.none;
		tween.local = copy.Contains("islocal") && Convert.ToBoolean(copy["islocal"]);
		if (kind == Kind.Value)
		{
			// Here ValueTo reads only float from and to values, and a missing one counts as 0.
			// iTween also tweens vectors, colours and rects, and it logs an error and starts
			// nothing when from, to or onupdate is missing.
			tween.fromF = Number(copy["from"]);
			tween.toF = Number(copy["to"]);
		}
	}

	static bool Same(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
			return false;
		foreach (DictionaryEntry entry in b)
			if (!a.Contains(entry.Key) || !Equals(a[entry.Key], entry.Value))
				return false;
		return true;
	}

	static float Number(object value)
	{
		return value == null ? 0f : Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	void Halt()
	{
		stopped = true;
		Destroy(this);
	}

	/// <summary>Reads the start values when the tween begins, after its delay, as iTween does.</summary>
	void Begin()
	{
		if (kind == Kind.Value)
			return;
		object v = args[kind == Kind.Scale ? "scale" : kind == Kind.MoveTo ? "position" : "amount"];
		if (v is Transform tr)
			v = local ? tr.localPosition : tr.position;
		if (v is Vector2 v2)
			v = new Vector3(v2.x, v2.y, 0f);
		float[] given = new float[3];
		if (v is Vector3 v3)
			given = new[] { v3.x, v3.y, v3.z };
		string[] names = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
		{
			axes[i] = v is Vector3 || args.Contains(names[i]);
			if (!(v is Vector3) && axes[i])
				given[i] = Number(args[names[i]]);
		}
		Vector3 start = kind == Kind.MoveTo ? (local ? transform.localPosition : transform.position) : transform.localScale;
		from = new[] { start.x, start.y, start.z };
		to = kind == Kind.MoveBy ? given : (float[])from.Clone();
		if (kind != Kind.MoveBy)
			for (int i = 0; i < 3; i++)
				if (axes[i])
					to[i] = given[i];
	}

	void Update()
	{
		if (stopped)
			return;
		float dt = Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return;
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			Begin();
		}
		elapsed += dt;
		float p = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(Ease(ease, reverse ? 1f - p : p));
		if (stopped || p < 1f)
			return;
		if (loopType == LoopType.none)
			Halt();
		else
		{
			elapsed = 0f;
			if (loopType == LoopType.pingPong)
				reverse = !reverse;
			else if (kind == Kind.MoveBy)
				moved = Vector3.zero;
		}
		Callback("oncomplete", args["oncompleteparams"]);
	}

	void Apply(float k)
	{
		switch (kind)
		{
		case Kind.Value:
			Callback("onupdate", fromF + (toF - fromF) * k);
			return;
		case Kind.MoveBy:
			Vector3 now = new Vector3(to[0] * k, to[1] * k, to[2] * k);
			transform.Translate(now - moved);
			moved = now;
			break;
		default:
			Vector3 c = kind == Kind.Scale ? transform.localScale : local ? transform.localPosition : transform.position;
			float[] v = { c.x, c.y, c.z };
			for (int i = 0; i < 3; i++)
				if (axes[i])
					v[i] = from[i] + (to[i] - from[i]) * k;
			Vector3 current = new Vector3(v[0], v[1], v[2]);
			if (kind == Kind.Scale)
				transform.localScale = current;
			else if (local)
				transform.localPosition = current;
			else
				transform.position = current;
			break;
		}
		if (args.Contains("onupdate"))
			Callback("onupdate", args["onupdateparams"]);
	}

	void Callback(string key, object arg)
	{
		string name = args[key] as string;
		if (string.IsNullOrEmpty(name))
			return;
		GameObject receiver = args[key + "target"] as GameObject;
		if (receiver == null)
			receiver = gameObject;
		if (arg == null)
			receiver.SendMessage(name, SendMessageOptions.DontRequireReceiver);
		else
			receiver.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Robert Penner's curves, normalised to run from 0 at p = 0 to 1 at p = 1.</summary>
	static float Ease(EaseType type, float p)
	{
		switch (type)
		{
		case EaseType.easeInQuad: return p * p;
		case EaseType.easeOutQuad: return -p * (p - 2f);
		case EaseType.easeInOutQuad: p *= 2f; return p < 1f ? 0.5f * p * p : -0.5f * ((p - 1f) * (p - 3f) - 1f);
		case EaseType.easeInCubic: return p * p * p;
		case EaseType.easeOutCubic: p -= 1f; return p * p * p + 1f;
		case EaseType.easeInOutCubic: p *= 2f; if (p < 1f) return 0.5f * p * p * p; p -= 2f; return 0.5f * (p * p * p + 2f);
		case EaseType.easeInSine: return 1f - Mathf.Cos(p * Mathf.PI / 2f);
		case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI / 2f);
		case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * p) - 1f);
		case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - p * p);
		case EaseType.easeOutCirc: p -= 1f; return Mathf.Sqrt(1f - p * p);
		case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
		case EaseType.easeOutBounce:
			if (p < 1f / 2.75f) return 7.5625f * p * p;
			if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
			if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
			p -= 2.625f / 2.75f; return 7.5625f * p * p + 0.984375f;
		default: return p;
		}
	}
}
