// Stand-in for Unity's player loop: the host-driven frame (Frame.Step/Reset), messages by reflection, coroutines, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Frame
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Component> tickers = new List<Component>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Action> later = new List<Action>();
		internal static int suspend;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		// Runs one frame of dt seconds (scaled by Time.timeScale).
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			var now = later.ToArray();
			later.Clear();
			foreach (var a in now) a();
			foreach (var b in behaviours.ToArray())
				if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Messages.Start(b); }
			foreach (var b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Messages.Call(b, "Update");
			foreach (var i in invokes.ToArray())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.owner) Messages.Invoke(i.owner, i.method, null, false);
			}
			Coroutines.Run(false);
			foreach (var b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Messages.Call(b, "LateUpdate");
			foreach (var c in tickers.ToArray())
				if (!c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.Tick(Time.deltaTime);
			GUI.BeginPass();
			foreach (var b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Messages.Call(b, "OnGUI");
			DestroyDue();
			Coroutines.Run(true);
			DestroyDue();
		}

		static void DestroyDue()
		{
			var due = destroys.Where(d => d.Value <= Time.time).ToList();
			destroys.RemoveAll(due.Contains);
			foreach (var d in due) Kill(d.Key);
		}

		// Destroys every scene object and prefab at once and clears time, pending loads, input and coroutines.
		public static void Reset()
		{
			foreach (var go in objects.Where(g => (object)g.tr.parentT == null).ToArray()) Kill(go);
			Coroutines.all.Clear();
			destroys.Clear();
			invokes.Clear();
			later.Clear();
			Time.Clear();
			Input.Clear();
			GUI.Clear();
			Application.loadedLevelName = "";
			Application.QuitRequested = false;
		}

		// Host helper: marks a GameObject tree as a prefab asset (not in the scene: no messages, not found, kept on loads).
		public static GameObject Prefab(GameObject go)
		{
			var root = go.transform.root.gameObject;
			bool was = root.activeInHierarchy;
			root.prefab = true;
			if (was) root.Propagate(false);
			return go;
		}

		internal static void Later(Action a) { later.Add(a); }

		internal static void Kill(Object o)
		{
			if (!o) return;
			if (o is GameObject) KillGo((GameObject)o);
			else if (o is Transform) Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
			else if (o is Component) KillComp((Component)o, true);
			else o.destroyed = true;
		}
		static void KillGo(GameObject go)
		{
			if (go.destroyed) return;
			foreach (var c in go.comps.ToArray()) c.Sleep(true);
			foreach (var ch in go.tr.children.ToArray()) KillGo(ch.go);
			foreach (var c in go.comps.ToArray()) KillComp(c, false);
			if ((object)go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
			go.tr.parentT = null;
			go.destroyed = true;
			objects.Remove(go);
		}
		static void KillComp(Component c, bool detach)
		{
			if (c.destroyed) return;
			c.Sleep(true);
			if (c.awoken && c is MonoBehaviour) Messages.Call(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour) { behaviours.Remove((MonoBehaviour)c); invokes.RemoveAll(i => i.owner == c); }
			if (c.Ticks) tickers.Remove(c);
			if (detach) c.go.comps.Remove(c);
		}
	}

	internal static class Messages
	{
		static Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo[] Find(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] ms;
			if (cache.TryGetValue(key, out ms)) return ms;
			ms = new MethodInfo[0];
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				ms = t.GetMethods(All).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
				if (ms.Length > 0) break;
			}
			return cache[key] = ms;
		}

		internal static bool Has(Object target, string name) { return Find(target.GetType(), name).Length > 0; }

		// Calls target.name(value) if such a method exists; returns its result.
		internal static object Invoke(Object target, string name, object value, bool hasArg)
		{
			var ms = Find(target.GetType(), name);
			if (ms.Length == 0) return null;
			var m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasArg && value != null ? 1 : 0)) ?? ms[0];
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				args = new[] { value != null && pt.IsInstanceOfType(value) ? value : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Call(Object target, string name) { Invoke(target, name, null, false); }

		internal static void Start(MonoBehaviour b)
		{
			var r = Invoke(b, "Start", null, false) as IEnumerator;
			if (r != null) b.StartCoroutine(r);
		}

		internal static bool Send(GameObject go, string name, object value, bool hasArg)
		{
			bool any = false;
			if (!go.activeInHierarchy) return false;
			foreach (var c in go.comps.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed || !Has(c, name)) continue;
				any = true;
				Invoke(c, name, value, hasArg);
			}
			return any;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is 0 until the queued load runs and 1 after it, with none of the steps in
		/// between that Unity reports.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public int priority { get; set; }
		/// <summary>
		/// allowSceneActivation is only stored, and Application.Load completes the scene either
		/// way, whereas Unity holds the load at 0.9 progress while it is false.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	internal static class Coroutines
	{
		internal static List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			c.stack.Push(routine);
			all.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				while (!c.done)
				{
					var top = c.stack.Peek();
					if (!top.MoveNext())
					{
						c.stack.Pop();
						if (c.stack.Count == 0) c.done = true;
						continue;
					}
					if (c.done) return;
					var y = top.Current;
					if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
					c.wait = y;
					c.frame = Time.frameCount + 1;
					if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				c.done = true;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var y = c.wait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount < c.frame) return false;
			if (y is WaitForSeconds) return Time.time >= c.until;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			if (y is WWW) return ((WWW)y).isDone;
			return true;
		}

		internal static void Run(bool endOfFrame)
		{
			foreach (var c in all.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
			all.RemoveAll(c => c.done);
		}

		internal static void Stop(Func<Coroutine, bool> which)
		{
			foreach (var c in all) if (which(c)) c.done = true;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// realtimeSinceStartup sums the dt the host passes to each Step, not wall-clock time as in
		/// Unity, so it stands still between Steps.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Clear()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
