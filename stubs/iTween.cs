// Stand-in for iTween as the project patched it (iTween.PARAM_LIST keys, iTweenPath.GetPath(name, offset)).
// A small working replacement: each call adds an iTween component to its target that the frame loop drives
// with Time.deltaTime: delay, time, the ease and loop types the game names, local or world values, paths,
// and the onstart/onupdate/oncomplete messages. ColorTo tints the 2D Toolkit sprites and text meshes of the
// target and its children.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutCubic, easeInQuart, easeOutQuart, easeOutQuint, easeInExpo, easeOutExpo, easeOutSine, easeInOutSine, easeOutBounce, easeInBack, easeOutBack }

	public enum LoopType { none, loop, pingPong }

	// The project's Hash keys: X stands for "x", EASE_TYPE for "easetype", IS_LOCAL for "islocal" and so on.
	public enum PARAM_LIST { X, Y, Z, TIME, DELAY, EASE_TYPE, LOOP_TYPE, IS_LOCAL, COLOR, PATH }

	enum Kind { Move, Scale, Rotate, Color, Value, PunchRotation, ShakePosition, ShakeRotation }
	enum Mode { To, From, Add }

	Kind kind;
	Mode mode;
	Hashtable args;
	float time, delay, waited, elapsed;
	bool isLocal, running, begun, reverse, stopped;
	EaseType ease;
	LoopType loop;
	Vector3 start, end, fromEnd;
	Vector3[] path;
	float valueFrom, valueTo;
	Component[] tinted;
	Color[] tintStart;
	Color tintEnd;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			object key = args[i] is PARAM_LIST ? args[i].ToString().Replace("_", "").ToLowerInvariant() : args[i];
			table[key] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.To); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.From); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.Add); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.To); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.From); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.To); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.From); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.Add); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, Mode.To); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, Mode.To); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchRotation, Mode.Add); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition, Mode.Add); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation, Mode.Add); }

	// Stops and removes the target's tweens.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = true;
		}
	}

	static void Launch(GameObject target, Hashtable source, Kind kind, Mode mode)
	{
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry entry in source)
		{
			args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.mode = mode;
		tween.args = args;
		// Only "time" sets the duration here. Real iTween also accepts "speed" in place of time
		// for moves, scales and rotations, and "ignoretimescale" to run on real time. This stub
		// ignores both and always advances by Time.deltaTime.
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		// The cast needs an EaseType value. Real iTween also accepts the ease as a string and
		// parses it by name, but a string throws InvalidCastException here. The "looptype" cast on
		// the next line behaves the same way.
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		if (mode == Mode.From)
		{
			// The target jumps to the given values now and tweens back to where it was.
			Vector3 current = tween.Read();
			tween.fromEnd = current;
			tween.Write(tween.Given(current));
		}
	}

	float Float(string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	// The values a To/From call names: x, y, z, or a whole "position" for a move.
	Vector3 Given(Vector3 v)
	{
		if (kind == Kind.Move && args["position"] is Vector3)
		{
			v = (Vector3)args["position"];
		}
		return new Vector3(Float("x", v.x), Float("y", v.y), Float("z", v.z));
	}

	Vector3 Amount()
	{
		return args["amount"] is Vector3 ? (Vector3)args["amount"] : new Vector3(Float("x", 0f), Float("y", 0f), Float("z", 0f));
	}

	Vector3 Read()
	{
		switch (kind)
		{
			case Kind.Move:
			case Kind.ShakePosition:
				return isLocal ? transform.localPosition : transform.position;
			case Kind.Scale:
				return transform.localScale;
			default:
				return isLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	void Write(Vector3 v)
	{
		switch (kind)
		{
			case Kind.Move:
			case Kind.ShakePosition:
				if (isLocal) transform.localPosition = v; else transform.position = v;
				break;
			case Kind.Scale:
				transform.localScale = v;
				break;
			default:
				if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
				break;
		}
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (!running)
		{
			waited += dt;
			if (waited < delay)
			{
				return;
			}
			Begin();
			if (stopped)
			{
				return;
			}
		}
		elapsed += dt;
		float t = time <= 0f ? 1f : MathF.Min(elapsed / time, 1f);
		float p = reverse ? 1f - t : t;
		Apply(p);
		Callback("onupdate", kind == Kind.Value ? (object)(valueFrom + (valueTo - valueFrom) * Ease(p)) : args["onupdateparams"]);
		if (t >= 1f && !stopped)
		{
			Callback("oncomplete", args["oncompleteparams"]);
			if (loop == LoopType.none)
			{
				Dispose();
				return;
			}
			// Each new round waits the delay again; ping-pong runs back the other way.
			running = false;
			waited = elapsed = 0f;
			if (loop == LoopType.pingPong)
			{
				reverse = !reverse;
			}
		}
	}

	// Takes the start values once (after the first delay) and ends older tweens of the same kind on
	// this object, unless one of them already runs with the same arguments, which then carries on alone.
	void Begin()
	{
		running = true;
		if (!begun)
		{
			begun = true;
			foreach (iTween other in GetComponents<iTween>())
			{
				if (other == this || other.stopped || !other.begun || other.kind != kind || kind == Kind.Value)
				{
					continue;
				}
				if (SameArgs(other.args))
				{
					Dispose();
					return;
				}
				other.Dispose();
			}
			Capture();
		}
		Callback("onstart", args["onstartparams"]);
	}

	bool SameArgs(Hashtable other)
	{
		if (other.Count != args.Count)
		{
			return false;
		}
		foreach (DictionaryEntry entry in args)
		{
			if (!other.Contains(entry.Key) || !Equals(other[entry.Key], entry.Value))
			{
				return false;
			}
		}
		return true;
	}

	void Capture()
	{
		if (kind == Kind.Value)
		{
			valueFrom = Float("from", 0f);
			valueTo = Float("to", 0f);
			return;
		}
		if (kind == Kind.Color)
		{
			// Children are always tinted here. Real iTween's ColorTo includes children by default
			// but leaves them out when "includechildren" is false, an argument this stub ignores.
			List<Component> found = new List<Component>(GetComponentsInChildren<tk2dBaseSprite>());
			found.AddRange(GetComponentsInChildren<TextMesh>());
			tinted = found.ToArray();
			tintStart = new Color[tinted.Length];
			for (int i = 0; i < tinted.Length; i++)
			{
				tintStart[i] = tinted[i] is TextMesh ? ((TextMesh)tinted[i]).color : ((tk2dBaseSprite)tinted[i]).color;
			}
			Color c = args["color"] is Color ? (Color)args["color"] : (tintStart.Length > 0 ? tintStart[0] : Color.white);
			tintEnd = new Color(Float("r", c.r), Float("g", c.g), Float("b", c.b), Float("a", c.a));
			return;
		}
		start = Read();
		if (kind == Kind.Move && args.Contains("path"))
		{
			List<Vector3> points = new List<Vector3> { start };
			if (args["path"] is Transform[])
			{
				foreach (Transform t in (Transform[])args["path"])
				{
					points.Add(isLocal ? t.localPosition : t.position);
				}
			}
			else
			{
				points.AddRange((Vector3[])args["path"]);
			}
			// Catmull-Rom control points: the path with a mirrored point at each end.
			path = new Vector3[points.Count + 2];
			points.CopyTo(path, 1);
			path[0] = points[0] + (points[0] - points[1]);
			path[path.Length - 1] = points[points.Count - 1] + (points[points.Count - 1] - points[points.Count - 2]);
			end = points[points.Count - 1];
			return;
		}
		if (mode == Mode.Add)
		{
			end = kind == Kind.PunchRotation || kind == Kind.ShakePosition || kind == Kind.ShakeRotation ? Amount() : start + Amount();
			return;
		}
		end = mode == Mode.From ? fromEnd : Given(start);
		if (kind == Kind.Rotate)
		{
			// Rotations turn the short way round.
			end = new Vector3(start.x + Turn(start.x, end.x), start.y + Turn(start.y, end.y), start.z + Turn(start.z, end.z));
		}
	}

	void Apply(float p)
	{
		switch (kind)
		{
			case Kind.Value:
				break;
			case Kind.Color:
				for (int i = 0; i < tinted.Length; i++)
				{
					if (tinted[i] == null) continue;
					Color a = tintStart[i], b = tintEnd;
					float f = Ease(p);
					Color c = new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
					if (tinted[i] is TextMesh) ((TextMesh)tinted[i]).color = c; else ((tk2dBaseSprite)tinted[i]).color = c;
				}
				break;
			case Kind.PunchRotation:
				// A spring that dies away and comes back to rest where it began.
				float punch = p <= 0f || p >= 1f ? 0f : MathF.Pow(2f, -10f * p) * MathF.Sin(p * 2f * MathF.PI / 0.3f);
				Write(start + end * punch);
				break;
			case Kind.ShakePosition:
			case Kind.ShakeRotation:
				float left = 1f - p;
				Write(p >= 1f ? start : start + new Vector3(UnityEngine.Random.Range(-end.x, end.x) * left, UnityEngine.Random.Range(-end.y, end.y) * left, UnityEngine.Random.Range(-end.z, end.z) * left));
				break;
			default:
				Write(path != null ? PathPoint(Ease(p)) : start + (end - start) * Ease(p));
				break;
		}
	}

	Vector3 PathPoint(float t)
	{
		int sections = path.Length - 3;
		int i = Math.Clamp((int)MathF.Floor(t * sections), 0, sections - 1);
		float u = t * sections - i, u2 = u * u, u3 = u2 * u;
		return path[i] * (0.5f * (-u3 + 2f * u2 - u)) + path[i + 1] * (0.5f * (3f * u3 - 5f * u2 + 2f))
			+ path[i + 2] * (0.5f * (-3f * u3 + 4f * u2 + u)) + path[i + 3] * (0.5f * (u3 - u2));
	}

	// The signed shortest turn from one angle to another, in degrees.
	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	float Ease(float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
			case EaseType.easeOutCubic: return 1f + MathF.Pow(t - 1f, 3f);
			case EaseType.easeInQuart: return MathF.Pow(t, 4f);
			case EaseType.easeOutQuart: return 1f - MathF.Pow(t - 1f, 4f);
			case EaseType.easeOutQuint: return 1f + MathF.Pow(t - 1f, 5f);
			case EaseType.easeInExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case EaseType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
			case EaseType.easeInOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: return (t - 1f) * (t - 1f) * ((s + 1f) * (t - 1f) + s) + 1f;
			default:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
		}
	}

	// Sends a message named by args[key] to args[key + "target"] (default: this object).
	void Callback(string key, object param)
	{
		string method = args[key] as string;
		if (method == null)
		{
			return;
		}
		GameObject target = args[key + "target"] as GameObject;
		if (target == null)
		{
			target = gameObject;
		}
		target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}
}

// The project's iTweenPath: a named list of nodes, read back shifted by an offset.
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3> { Vector3.zero, Vector3.zero };

	public static Vector3[] GetPath(string requestedName, Vector3 offset)
	{
		foreach (iTweenPath p in FindObjectsOfType<iTweenPath>())
		{
			if (string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
			{
				Vector3[] points = p.nodes.ToArray();
				for (int i = 0; i < points.Length; i++)
				{
					points[i] += offset;
				}
				return points;
			}
		}
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
