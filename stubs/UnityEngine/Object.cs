// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal string objName = "";
		internal bool destroyed;

		public string name
		{
			get { var c = this as Component; return c != null && (object)c.go != null ? c.go.objName : objName; }
			set { var c = this as Component; if (c != null && (object)c.go != null) c.go.objName = value; else objName = value; }
		}
		public int GetInstanceID() { return id; }
		internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object || o == null ? this == (Object)o : false; }
		public override int GetHashCode() { return id; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a != null && (object)b != null) return ReferenceEquals(a, b);
			return Dead(a) && Dead(b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Dead(obj)) Frame.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target is Component ? ((Component)target).go : target as GameObject;
			if ((object)go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Frame.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.comps) if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool self = true, prefab, keep;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			objName = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Frame.objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is taken as a tag here, whereas Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get { return self; } }
		internal bool Chain { get { return self && ((object)tr.parentT == null || tr.parentT.go.Chain); } }
		public bool activeInHierarchy { get { return Chain && !tr.root.go.prefab && !destroyed; } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (activeInHierarchy != was) Propagate(!was);
		}
		internal void Propagate(bool on)
		{
			foreach (var c in comps.ToArray())
			{
				if (on != activeInHierarchy) return;
				if (on) c.Wake(); else c.Sleep(true);
			}
			foreach (var ch in tr.children.ToArray()) if (ch.go.self) ch.go.Propagate(on);
		}

		public Component AddComponent(Type t)
		{
			// Only m_Type0 and m_Type1 of each RequireComponent attribute are read here, while
			// Unity also adds a third type given to the attribute's three-argument constructor.
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { r.m_Type0, r.m_Type1 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour) Frame.behaviours.Add((MonoBehaviour)c);
			if (c.Ticks) Frame.tickers.Add(c);
			if (Frame.suspend == 0 && activeInHierarchy) c.Wake();
		}

		public Component GetComponent(Type type) { return comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return comps.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public Component[] GetComponents(Type type) { return comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		internal void Walk(List<Component> list, Type type, bool inactive)
		{
			if (!inactive && !Chain) return;
			list.AddRange(GetComponents(type));
			foreach (var ch in tr.children) ch.go.Walk(list, type, inactive);
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Walk(list, type, includeInactive);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Messages.Send(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			var list = new List<Component>();
			Walk(list, typeof(Transform), false);
			foreach (var t in list) any |= Messages.Send(t.go, methodName, parameter, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var t = tr; (object)t != null; t = t.parentT) any |= Messages.Send(t.go, methodName, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.Trim('/').Split('/');
				foreach (var go in Frame.objects.ToArray())
				{
					if (go.activeInHierarchy && go.objName == parts[0] && ((object)go.tr.parentT == null || !name.StartsWith("/")))
					{
						var t = go.tr.Find(string.Join("/", parts.Skip(1)));
						if (parts.Length == 1) return go;
						if ((object)t != null && t.go.activeInHierarchy) return t.go;
					}
				}
				return null;
			}
			return Frame.objects.FirstOrDefault(go => go.objName == name && go.activeInHierarchy);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return (object)go == null ? null : go.tr; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		internal virtual bool Ticks { get { return false; } }
		internal virtual void Tick(float dt) { }
		internal virtual void CloneFrom(Component src) { }
		internal virtual void Wake() { awoken = true; }
		internal virtual void Sleep(bool deactivate) { }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return go.GetComponentInChildren(type, includeInactive); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }

		public Animation animation { get { return go.animation; } }
		public Renderer renderer { get { return go.renderer; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		internal Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation { get { return localRot; } set { localRot = Fix(value); } }
		static Quaternion Fix(Quaternion q) { return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q; }
		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public Transform root { get { var t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == parentT) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			if ((object)parentT != null) parentT.children.Remove(this);
			parentT = p;
			if ((object)p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = (object)p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
			if (go.activeInHierarchy != was) go.Propagate(!was);
		}
		static float Divide(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 lossyScale { get { return (object)parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Quaternion rotation
		{
			get { return (object)parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = (object)parentT == null ? Fix(value) : Quaternion.Inverse(parentT.rotation) * Fix(value); }
		}
		public Vector3 position
		{
			get { return (object)parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Vector3 TransformPoint(Vector3 p) { return rotation * Vector3.Scale(lossyScale, p) + position; }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale;
			var v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
		}

		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.go.objName == part);
				if ((object)t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}

	public class Behaviour : Component
	{
		internal bool on = true, enabledCalled;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if ((object)go != null && go.activeInHierarchy) { if (value) Wake(); else Sleep(false); }
			}
		}
		public bool isActiveAndEnabled { get { return on && (object)go != null && go.activeInHierarchy; } }
		internal override void Wake()
		{
			if (!awoken) { awoken = true; OnAwake(); }
			if (on && !enabledCalled && go.activeInHierarchy && !destroyed) { enabledCalled = true; OnEnabled(); }
		}
		internal override void Sleep(bool deactivate)
		{
			if (enabledCalled) { enabledCalled = false; OnDisabled(); }
		}
		internal virtual void OnAwake() { }
		internal virtual void OnEnabled() { }
		internal virtual void OnDisabled() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void OnAwake() { Messages.Call(this, "Awake"); }
		internal override void OnEnabled() { Messages.Call(this, "OnEnable"); }
		internal override void OnDisabled() { Messages.Call(this, "OnDisable"); }
		internal override void Sleep(bool deactivate)
		{
			base.Sleep(deactivate);
			if (deactivate) StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var r = Messages.Invoke(this, methodName, value, true) as IEnumerator;
			return r == null ? null : Coroutines.Start(this, r, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(c => c.owner == this && c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(c => c == routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(c => c.owner == this && c.method == methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(c => c.owner == this); }

		public void Invoke(string methodName, float time) { Frame.invokes.Add(new Frame.Invocation { owner = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke() { Frame.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Frame.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
			return so;
		}
	}
}
