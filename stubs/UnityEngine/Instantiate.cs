// Stand-in for Unity's Instantiate: deep copy of a GameObject tree, serialized fields copied, in-tree references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		class RefEq : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(new RefEq());
			var go = original is Component ? ((Component)original).go : original as GameObject;
			if ((object)go == null)
			{
				var type = original.GetType();
				var copy = original is Material ? new Material((Material)original) : type.Namespace == "UnityEngine" ? original.Copy() : (Object)Activator.CreateInstance(type, true);
				copy.objName = original.objName + "(Clone)";
				CopyFields(original, copy, map);
				return copy;
			}
			Frame.suspend++;
			GameObject root;
			try
			{
				root = CopyTree(go, null, map);
				foreach (var kv in map.ToArray())
					if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			}
			finally { Frame.suspend--; }
			root.objName = go.objName + "(Clone)";
			root.tr.localPosition = position ?? go.tr.position;
			root.tr.localRotation = rotation ?? go.tr.rotation;
			if (root.activeInHierarchy) root.Propagate(true);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.objName) { tag = src.tag, layer = src.layer, self = src.self };
			map[src] = dst;
			map[src.tr] = dst.tr;
			dst.tr.parentT = parent;
			if ((object)parent != null) parent.children.Add(dst.tr);
			dst.tr.localPosition = src.tr.localPosition;
			dst.tr.localRot = src.tr.localRot;
			dst.tr.localScale = src.tr.localScale;
			foreach (var c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = n;
				if (c is Behaviour) ((Behaviour)n).on = ((Behaviour)c).on;
				dst.Attach(n);
			}
			foreach (var ch in src.tr.children) CopyTree(ch.go, dst.tr, map);
			return dst;
		}

		// Copies what Unity serializes: public or [SerializeField] fields of serializable types, in the game's own types;
		// engine components copy their own state.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Component) ((Component)dst).CloneFrom((Component)src);
			for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) continue;
				foreach (var f in t.GetFields(Fields))
					if (Serialized(f)) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
			return Element(t);
		}

		static bool Element(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Namespace == "UnityEngine" && (t.IsValueType || t == typeof(AnimationCurve))) return true;
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Copy(object v, Type type, Dictionary<object, object> map, int depth)
		{
			if (v is Object)
			{
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			// A null field of a serializable class type stays null in the clone, whereas Unity's
			// serializer gives such a field a new instance.
			if (v == null || v is string || type.IsValueType && !type.IsGenericType && (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine")) return v;
			// A value nested more than seven levels below a field is dropped to null, while
			// Unity's serializer goes down to a depth of ten.
			if (depth > 7) return null;
			if (v is Array)
			{
				var a = (Array)v;
				var r = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), type.GetElementType(), map, depth + 1), i);
				return r;
			}
			if (v is IList)
			{
				var l = (IList)Activator.CreateInstance(type);
				var et = type.GetGenericArguments()[0];
				foreach (var e in (IList)v) l.Add(Copy(e, et, map, depth + 1));
				return l;
			}
			var vt = v.GetType();
			var copy = vt.IsValueType || vt.GetConstructor(Fields, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
			for (var t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if (t.Namespace == "UnityEngine" && !f.IsStatic || Serialized(f)) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
			return copy;
		}
	}
}
