// Stand-in for the Unity engine's player loop: the frame driver EngineLoop (the stand-in's own API, not a Unity
// name) that the start and the tests call, the script lifecycle (Awake/OnEnable/Start/Update/LateUpdate/OnDisable/
// OnDestroy found by reflection like Unity's messages), Invoke, coroutines, SendMessage and Instantiate's copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<string> log = new List<string>();
		const double Eps = 1e-6;

		/// <summary>Every Debug.Log/LogError line ("Error: ..."), engine message and caught exception ("Exception: ..."), in order.</summary>
		public static IReadOnlyList<string> Log { get { return log; } }
		/// <summary>Also write log lines to the console.</summary>
		public static bool EchoLog;

		/// <summary>One frame: pending Starts, FixedUpdate, Update, due Invokes, coroutines, LateUpdate,
		/// end-of-frame coroutines, then due destroys.</summary>
		public static void Step()
		{
			Time.Advance();
			while (pendingStarts.Count > 0)
			{
				var list = pendingStarts.ToArray();
				pendingStarts.Clear();
				foreach (var mb in list)
				{
					if (mb.lcStarted || mb.destroyed || !mb.lcOn) continue;
					mb.lcStarted = true;
					if (Call(mb, "Start") is IEnumerator e) Coroutines.Start(mb, e);
				}
			}
			// FixedUpdate runs exactly once per Step, whatever the frame's length. Unity instead
			// runs it zero or more times per frame to keep pace with its fixed timestep.
			RunAll("FixedUpdate");
			RunAll("Update");
			RunInvokes();
			Coroutines.Run(false);
			RunAll("LateUpdate");
			Coroutines.Run(true);
			foreach (var d in pendingDestroys.ToArray())
				if (d.due <= Time.timeD + Eps) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(o => o.destroyed);
			EngineInput.EndFrame();
		}
		public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }
		/// <summary>Frames until Time.time has advanced by s (while the time scale is 0, s seconds of frames).</summary>
		public static void RunSeconds(float s)
		{
			double target = Time.timeD + s, realEnd = Time.unscaledD + s;
			while (Time.timeD + Eps < target && !(Time.timeScale <= 0f && Time.unscaledD + Eps >= realEnd)) Step();
		}

		/// <summary>Forgets every object (no callbacks), time, invokes, coroutines, input, resources and the log; Random starts from seed 0.</summary>
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); pendingStarts.Clear(); pendingDestroys.Clear(); invokes.Clear();
			resources.Clear(); log.Clear();
			Coroutines.Clear();
			Time.ResetClock();
			EngineInput.Clear();
			Resources.ClearCache();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			Random.seed = 0;
		}

		/// <summary>The asset that Resources.Load(path) returns; a GameObject put here becomes a prefab (out of the scene).</summary>
		public static void PutResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go) MakeAsset(go);
		}
		internal static Object GetResource(string path) { return resources.TryGetValue(path, out var o) ? o : null; }
		internal static void MakeAsset(GameObject go)
		{
			bool was = go.Live;
			go.asset = true;
			if (was) Deactivate(go.transform);
		}

		internal static void LogLine(string line)
		{
			log.Add(line);
			if (EchoLog) Console.WriteLine(line);
		}
		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			LogLine("Exception: " + e);
		}

		// ---- objects and lifecycle ----
		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void AddBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }
		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				var go = objects[i];
				if (!go.destroyed && go.Live) yield return go;
			}
		}

		internal static object Call(MonoBehaviour mb, string method)
		{
			var m = Messages.Find(mb.GetType(), method, 0, true);
			if (m == null) return null;
			try { return m.Invoke(mb, null); }
			catch (Exception e) { LogException(e); return null; }
		}
		static void RunAll(string method)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.lcStarted && mb.lcOn && !mb.destroyed) Call(mb, method);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.lcAwoken)
			{
				mb.lcAwoken = true;
				Call(mb, "Awake");
				if (mb.destroyed || !mb.go.Live) return;
			}
			if (mb.enabled && !mb.lcOn)
			{
				mb.lcOn = true;
				Call(mb, "OnEnable");
				if (!mb.lcStarted) pendingStarts.Add(mb);
			}
		}
		static void Sleep(MonoBehaviour mb)
		{
			if (mb.lcOn) { mb.lcOn = false; Call(mb, "OnDisable"); }
			Coroutines.Stop(mb, c => true);
		}
		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.lcAwoken || mb.destroyed || !mb.go.Live) return;
			if (mb.enabled && !mb.lcOn) { mb.lcOn = true; Call(mb, "OnEnable"); if (!mb.lcStarted) pendingStarts.Add(mb); }
			else if (!mb.enabled && mb.lcOn) { mb.lcOn = false; Call(mb, "OnDisable"); }
		}
		/// <summary>After a SetActive or a new parent: wake or put to sleep what changed state.</summary>
		internal static void ActivityChanged(GameObject go, bool wasLive)
		{
			bool now = go.Live;
			if (now == wasLive) return;
			if (now) Activate(go.transform); else Deactivate(go.transform);
		}
		static void Activate(Transform t)
		{
			if (!t.gameObject.Live) return;
			foreach (var c in t.gameObject.comps.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
			foreach (var ch in t.children.ToArray()) Activate(ch);
		}
		static void Deactivate(Transform t)
		{
			foreach (var c in t.gameObject.comps.ToArray()) if (c is MonoBehaviour mb) Sleep(mb);
			foreach (var ch in t.children.ToArray()) if (ch.gameObject.activeFlag) Deactivate(ch);
		}

		internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroys.Add((obj, Time.timeD + delay)); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				DestroyTree(go);
				go.transform.DetachForDestroy();
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				DestroyComponent(c);
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (var c in go.comps.ToArray()) DestroyComponent(c);
			foreach (var ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
			go.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.lcOn) { mb.lcOn = false; Call(mb, "OnDisable"); }
				if (mb.lcAwoken) Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- Invoke ----
		sealed class Invocation { public MonoBehaviour mb; public string name; public double due; public bool gone; }
		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			invokes.Add(new Invocation { mb = mb, name = name, due = Time.timeD + time });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (var i in invokes) if (i.mb == (object)mb && (name == null || i.name == name)) i.gone = true;
			invokes.RemoveAll(i => i.gone);
		}
		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.gone) continue;
				if (i.mb.destroyed) { i.gone = true; continue; }
				if (Time.timeD + Eps < i.due) continue;
				i.gone = true;
				if (Messages.Find(i.mb.GetType(), i.name, 0, true) == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
				else Call(i.mb, i.name);
			}
			invokes.RemoveAll(i => i.gone);
		}
	}

	/// <summary>Unity's messages: named methods of any visibility found by reflection.</summary>
	static class Messages
	{
		internal static readonly object NoArg = new object();
		static readonly Dictionary<(Type, string, int, bool), MethodInfo> cache = new Dictionary<(Type, string, int, bool), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argc, bool exact)
		{
			var key = (type, name, argc, exact);
			if (cache.TryGetValue(key, out var found)) return found;
			MethodInfo best = null;
			for (var t = type; t != null && best == null; t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argc) { best = m; break; }
					if (!exact && n <= 1 && best == null) best = m;
				}
			}
			cache[key] = best;
			return best;
		}
		internal static object Invoke(object target, MethodInfo m, object value)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value == NoArg ? null : value };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool found = false;
			if (go.activeInHierarchy)
				foreach (var c in go.comps.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					var m = Find(mb.GetType(), name, value == NoArg ? 0 : 1, false);
					if (m == null) continue;
					found = true;
					// A coroutine method receiving a message is started as a coroutine, as Unity does.
					try { if (Invoke(mb, m, value) is IEnumerator co) Coroutines.Start(mb, co); } catch (Exception e) { EngineLoop.LogException(e); }
				}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal int waitFrame;
		internal double waitUntil;
		internal Coroutine waitOn;
	}

	static class Coroutines
	{
		static readonly List<Coroutine> all = new List<Coroutine>();
		static bool inEndOfFrame;

		internal static void Clear() { all.Clear(); }
		internal static Coroutine Start(MonoBehaviour mb, IEnumerator e)
		{
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, root = e };
			c.stack.Push(e);
			all.Add(c);
			Advance(c);
			return c;
		}
		internal static void Stop(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (var c in all) if (c.owner == (object)mb && which(c)) c.done = true;
		}
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { EngineLoop.LogException(e); c.done = true; return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) c.waitUntil = Time.timeD + w.seconds;
				else if (y is WaitForEndOfFrame) { c.endOfFrame = true; if (!inEndOfFrame) c.waitFrame = Time.frameCount; }
				else if (y is Coroutine other) c.waitOn = other;
				return;
			}
		}
		internal static void Run(bool endOfFramePhase)
		{
			inEndOfFrame = endOfFramePhase;
			foreach (var c in all.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				if (c.endOfFrame != endOfFramePhase || Time.frameCount < c.waitFrame) continue;
				if (Time.timeD + 1e-6 < c.waitUntil || (c.waitOn != null && !c.waitOn.done)) continue;
				c.endOfFrame = false; c.waitUntil = 0; c.waitOn = null;
				Advance(c);
			}
			inEndOfFrame = false;
			all.RemoveAll(c => c.done);
		}
	}

	/// <summary>Instantiate: copies a GameObject tree with its components' serialized fields, as Unity does.</summary>
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) { var c = original.CloneObject(); c.name = original.name + "(Clone)"; return c; }

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyTree(srcGo, map);
			foreach (var pair in map)
				if (pair.Key is Component from) CopyFields(from, pair.Value, from.GetType(), map, 0);
			copy.name = srcGo.name + "(Clone)";
			var t = copy.transform;
			var st = srcGo.transform;
			if (st.parent != null) { t.position = st.position; t.rotation = st.rotation; }
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			if (copy.Live) EngineLoop.ActivityChanged(copy, false);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeFlag = src.activeFlag;
			if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				if (n is MonoBehaviour mb) EngineLoop.AddBehaviour(mb);
				map[c] = n;
			}
			foreach (var ch in src.transform.children)
			{
				var cc = CopyTree(ch.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		static readonly Assembly engine = typeof(Object).Assembly;
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && f.DeclaringType.Assembly != engine) return false;
			if (f.DeclaringType.Assembly == engine) return true;   // the stand-ins' own state (positions, texts, colours...)
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f)) continue;
					if (TryCopy(f.GetValue(from), f.DeclaringType.Assembly == engine, map, depth, out var v)) f.SetValue(to, v);
				}
		}
		/// <summary>A serialized value for the copy: objects inside the copied tree are remapped, serializable
		/// classes and collections copied, values kept; false where Unity would not serialize the field.</summary>
		static bool TryCopy(object v, bool shallowOthers, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			if (depth > 7) return false;
			var type = v.GetType();
			if (v is Events.UnityEventBase) { result = Activator.CreateInstance(type, true); return true; }   // listeners added at run time stay behind
			if (v is Array a && a.Rank == 1)
			{
				var na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), shallowOthers, map, depth + 1, out var e)) na.SetValue(e, i);
				result = na; return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var src = (IList)v;
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var x in src) nl.Add(TryCopy(x, shallowOthers, map, depth + 1, out var e) ? e : null);
				result = nl; return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !(v is IDictionary) && !(v is ICollection))
			{
				var n = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, n, type, map, depth + 1);
				result = n; return true;
			}
			return shallowOthers;
		}
	}
}
