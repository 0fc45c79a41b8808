// Stand-in for the Unity engine's scripting API: Object (names, destroy, find, and Instantiate's deep clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;        // gone: compares equal to null
		internal bool markedForDestroy; // Destroy called, takes effect at the end of the frame

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj) || obj.markedForDestroy) return;
			if (t <= 0) { obj.markedForDestroy = true; Host.pendingDestroy.Add(obj); }
			else Host.delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			// A non-root object, or a component on one, marks its whole hierarchy from the root as
			// kept across loads, whereas Unity applies DontDestroyOnLoad only to root objects and
			// logs a warning for any other.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Components on active scene objects, in hierarchy order. What Destroy was called on is still found
		// until the destroy pass (the frame's end, or the next frame's start for a host call), but after what
		// stays: a level put in place of one destroyed in the same frame finds its own objects first.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(), going = new List<Object>();
			foreach (GameObject root in Host.SceneRoots())
				foreach (GameObject go in root.Hierarchy(false))
				{
					if (!go.activeInHierarchy) continue;
					bool marked = go.IsMarked();
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) (marked || c.markedForDestroy ? going : found).Add(c);
				}
			found.AddRange(going);
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("Instantiate was given no object to copy");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				// An Object that is neither a GameObject nor a Component gets a shallow
				// field-by-field copy here, so its arrays, lists and other reference fields stay
				// shared with the original, whereas Unity gives the copy its own data.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				copy.destroyed = copy.markedForDestroy = false;
				return copy;
			}
			if (comp != null) go = comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Cloner.CloneHierarchy(go, map);
			clone.name = go.name + "(Clone)";
			Transform src = go.transform;
			clone.transform.SetLocal(src.position, src.rotation, src.localScale);
			Host.AddRoot(clone);
			Host.Activate(clone.Hierarchy(true));
			return comp != null ? (Object)map[comp] : clone;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
	}

	// Instantiate's copy: new objects and components, serialized fields copied, references inside remapped.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static GameObject CloneHierarchy(GameObject root, Dictionary<Object, Object> map)
		{
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneObject(root, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				if (p.Value is Behaviour) ((Behaviour)p.Value).enabledField = ((Behaviour)p.Key).enabledField;
				foreach (FieldInfo f in CopiedFields(p.Key.GetType()))
					f.SetValue(p.Value, Copy(f.GetValue(p.Key), f.FieldType, map, 0));
			}
			return clone;
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.activeSelfField = src.activeSelfField;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetLocal(src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Create(c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
				go.Attach(n, false);
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneObject(child.gameObject, map, pairs);
				cc.transform.parentField = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		internal static object Create(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
		}

		// Stand-in types (this assembly and the library stand-ins) copy every field of a copyable type;
		// game types copy what the engine serializes: public or [SerializeField], not [NonSerialized].
		static List<FieldInfo> CopiedFields(Type type)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool standIn = IsStandIn(t.Assembly);
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !Copyable(f.FieldType)) continue;
					if (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		static bool IsStandIn(Assembly a)
		{
			string n = a.GetName().Name;
			return n == "UnityEngine" || n == "Plugins";
		}

		static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t == typeof(object)) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly) return true;
			if (t.Assembly == typeof(object).Assembly || t.IsInterface || t.IsAbstract) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		// Values are copied; Objects inside the clone are remapped, others stay; null containers become empty.
		static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return v;
			if (depth > 7) return type.IsValueType ? v : null;
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				Array src = v as Array;
				Array arr = Array.CreateInstance(et, src == null ? 0 : src.Length);
				for (int i = 0; i < arr.Length; i++) arr.SetValue(Copy(src.GetValue(i), et, map, depth + 1), i);
				return arr;
			}
			if (type.IsGenericType)
			{
				Type et = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				if (v != null) foreach (object o in (IList)v) list.Add(Copy(o, et, map, depth + 1));
				return list;
			}
			if (v == null && type.Assembly == typeof(Object).Assembly) return null;
			object n = v == null ? Create(type) : type.IsValueType ? v : Create(v.GetType());
			if (v == null) return n;
			for (Type t = v.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !Copyable(f.FieldType)) continue;
					if (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						f.SetValue(n, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
				}
			return n;
		}
	}
}
