// Stand-in for Unity's legacy Animation (clips of a length, states, queues, animation events) and the Animator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed class AnimationEvent
	{
		public string functionName = "";
		public float time;
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> evts = new List<AnimationEvent>();
		/// <summary>
		/// Unlike Unity, where a clip's length is read-only and comes from its curves, this stub
		/// lets the host set it, and that value alone decides when a state ends.
		/// </summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events { get { return evts.ToArray(); } set { evts = value.ToList(); } }
		public void AddEvent(AnimationEvent evt) { evts.Add(evt); }
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		internal bool fresh;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		List<KeyValuePair<AnimationState, QueueMode>> queue = new List<KeyValuePair<AnimationState, QueueMode>>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		internal override bool Ticks { get { return true; } }
		internal override void OnEnabled() { if (playAutomatically && clip != null && !isPlaying) Play(); }
		internal override void CloneFrom(Component src)
		{
			var a = (Animation)src;
			clip = a.clip; playAutomatically = a.playAutomatically; wrapMode = a.wrapMode;
			foreach (var s in a.states)
			{
				var n = AddState(s.clip, s.name);
				n.speed = s.speed; n.layer = s.layer; n.wrapMode = s.wrapMode;
			}
		}

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public AnimationClip GetClip(string name) { var s = this[name]; return s == null ? null : s.clip; }
		public void AddClip(AnimationClip clip, string newName) { AddState(clip, newName); }
		AnimationState AddState(AnimationClip c, string n)
		{
			var old = this[n];
			if (old != null) states.Remove(old);
			var s = new AnimationState { owner = this, clip = c, name = n, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
			states.Add(s);
			return s;
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return clip != null && Play(this[clip.name] != null ? clip.name : AddState(clip, clip.name).name, mode); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
			queue.RemoveAll(q => mode == PlayMode.StopAll || q.Key.layer == s.layer);
			// A playing state is not rewound; a stopped one starts from its (rewound or set) time.
			if (!s.enabled) s.fresh = true;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		/// <summary>
		/// fadeLength is ignored: the state switches at once with full weight, where Unity blends
		/// the weights over fadeLength seconds; CrossFadeQueued does the same.
		/// </summary>
		public bool CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { return Play(animation, mode); }
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = this[animation];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !states.Any(o => o.enabled && o.layer == s.layer)) Play(animation, mode);
			else this.queue.Add(new KeyValuePair<AnimationState, QueueMode>(s, queue));
			return s;
		}
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			return PlayQueued(animation, queue, mode);
		}
		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } queue.Clear(); }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (var s in states) s.time = 0f; }
		public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0f; }

		internal override void Tick(float dt)
		{
			foreach (var s in states.ToArray())
			{
				if (!s.enabled) continue;
				float prev = s.time, len = s.length;
				s.time += dt * s.speed;
				foreach (var e in s.clip.evts.ToArray())
					if ((s.fresh ? e.time >= prev : e.time > prev) && e.time <= s.time && s.enabled && !destroyed) Fire(e);
				s.fresh = false;
				if (s.time < len || !s.enabled) continue;
				// PingPong wraps back to the start like Loop instead of playing backwards as in
				// Unity.
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
				{
					s.time = len > 0 ? s.time % len : 0f;
					foreach (var e in s.clip.evts.ToArray()) if (e.time <= s.time && s.enabled && !destroyed) Fire(e);
				}
				else if (s.wrapMode != WrapMode.ClampForever) { s.enabled = false; s.time = 0f; }
			}
			foreach (var layer in queue.Select(q => q.Key.layer).Distinct().ToArray())
			{
				if (states.Any(o => o.enabled && o.layer == layer)) continue;
				var next = queue.First(q => q.Key.layer == layer);
				queue.Remove(next);
				Play(next.Key.name);
			}
		}

		void Fire(AnimationEvent e)
		{
			foreach (var c in go.comps.ToArray())
			{
				// A function that no MonoBehaviour has is skipped silently, where Unity logs an
				// error that the event has no receiver.
				if (!(c is MonoBehaviour) || c.destroyed || !Messages.Has(c, e.functionName)) continue;
				object arg = e;
				var p = c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
					.Where(m => m.Name == e.functionName).Select(m => m.GetParameters()).FirstOrDefault(ps => ps.Length == 1);
				if (p != null)
				{
					var t = p[0].ParameterType;
					arg = t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter : t == typeof(int) ? e.intParameter : t == typeof(AnimationEvent) ? (object)e : e.objectReferenceParameter;
				}
				Messages.Invoke(c, e.functionName, arg, p != null);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float len, t;
		public bool IsName(string name) { return name == state || name == "Base Layer." + state; }
		public float normalizedTime { get { return len > 0 ? t / len : 0f; } }
		public float length { get { return len; } }
	}

	public class Animator : Behaviour
	{
		class State { public string name; public float length; }
		class Transition { public string from, to, trigger; public float duration; }
		List<State> states = new List<State>();
		List<Transition> transitions = new List<Transition>();
		HashSet<string> triggers = new HashSet<string>();
		State current;
		float time, blend;
		public float speed = 1f;

		// Host: a state of the given length; the first one added is the entry state.
		public void AddState(string name, float length)
		{
			states.Add(new State { name = name, length = length });
			if (current == null) current = states[0];
		}
		// Host: from -> to when trigger is set (any state when from is null), or at the end of from when trigger is null.
		public void AddTransition(string from, string to, string trigger = null, float duration = 0f)
		{
			transitions.Add(new Transition { from = from, to = to, trigger = trigger, duration = duration });
		}

		internal override bool Ticks { get { return true; } }
		internal override void OnEnabled() { current = states.FirstOrDefault(); time = 0f; blend = 0f; triggers.Clear(); }
		internal override void CloneFrom(Component src)
		{
			var a = (Animator)src;
			states = a.states.ToList(); transitions = a.transitions.ToList(); speed = a.speed; current = states.FirstOrDefault();
		}

		/// <summary>
		/// layerIndex is ignored: this stub keeps a single state machine, while Unity reads the
		/// given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return current == null ? new AnimatorStateInfo() : new AnimatorStateInfo { state = current.name, len = current.length, t = time };
		}
		public bool IsInTransition(int layerIndex) { return blend > 0f; }
		public void SetTrigger(string name) { triggers.Add(name); }

		internal override void Tick(float dt)
		{
			if (current == null) return;
			time += dt * speed;
			blend = Math.Max(0f, blend - dt * speed);
			if (blend > 0f) return;
			var tr = transitions.FirstOrDefault(x => (x.from == null || x.from == current.name) &&
				(x.trigger != null ? triggers.Contains(x.trigger) : time >= current.length));
			if (tr == null) return;
			if (tr.trigger != null) triggers.Remove(tr.trigger);
			current = states.First(s => s.name == tr.to);
			time = 0f;
			blend = tr.duration;
		}
	}
}
