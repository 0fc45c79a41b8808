// Stand-in for the Unity engine's runtime host: scenes, the frame loop, object lifecycle messages, prefabs, find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>
		/// Every frame counts as a fixed 1/60 s of game time (scaled by Time.timeScale), whatever
		/// the wall clock does; in Unity deltaTime follows the real length of each frame.
		/// </summary>
		internal const float FrameTime = 1f / 60;

		internal class PendingInvoke { public MonoBehaviour target; public string method; public float due; }

		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		static readonly List<Behaviour> pendingWake = new List<Behaviour>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static readonly Dictionary<Type, Dictionary<string, List<KeyValuePair<MethodInfo, Type>>>> methodCache = new Dictionary<Type, Dictionary<string, List<KeyValuePair<MethodInfo, Type>>>>();
		static bool building, inFrame;
		static int pendingLoad = -1, sendDepth;
		static double fixedTime;

		public static void RegisterScene(int index, string name, Action build)
		{
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		public static void Reset()
		{
			foreach (GameObject go in roots) MarkGone(go.Hierarchy(false));
			roots.Clear(); behaviours.Clear(); pendingDestroy.Clear(); delayedDestroy.Clear(); invokes.Clear();
			coroutines.Clear(); asyncOps.Clear(); pendingWake.Clear(); scenes.Clear();
			building = inFrame = false; pendingLoad = -1; sendDepth = 0; fixedTime = 0;
			Time.Reset();
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			ResetA2();
		}

		public static GameObject MakePrefab(GameObject root)
		{
			if (root.transform.parent != null) root.transform.parent = null;
			roots.Remove(root);
			root.isAsset = true;
			foreach (GameObject go in root.Hierarchy(false))
				foreach (Component c in go.components)
					if (c is Behaviour) { ((Behaviour)c).live = false; StopCoroutines(c as MonoBehaviour); }
			return root;
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject root in SceneRoots())
				if (root.name == parts[0])
				{
					if (parts.Length == 1) return root;
					Transform t = root.transform.Find(parts[1]);
					if (t != null) return t.gameObject;
				}
			return null;
		}

		public static List<GameObject> SceneRoots() { return roots.Where(g => !g.destroyed).ToList(); }

		public static void ApplicationPause(bool paused)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (IsLive(b)) Send(b, "OnApplicationPause", paused, out _);
		}

		// ---- frames ----

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				inFrame = true;
				try { Frame(); }
				finally { inFrame = false; }
			}
		}

		static void Frame()
		{
			// In the engine every script runs inside a frame: what a host call destroyed between frames
			// is gone before this frame starts anything.
			DestroyPending();
			foreach (AsyncOperation op in asyncOps.ToArray())
			{
				// Loading progress climbs a fixed 0.3 per frame until it is capped at 0.9 (0 to
				// 0.3, 0.6, then 0.9 on the third frame), and the scene is built on a later frame
				// once activation is allowed; in Unity progress follows the real loading work.
				if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
				else if (op.allowSceneActivation)
				{
					asyncOps.Remove(op);
					Build(op.scene);
					op.progress = 1;
					op.done = true;
				}
			}

			float dt = FrameTime * Time.timeScale;
			fixedTime += dt;
			while (fixedTime >= Time.fixedDeltaTime - 1e-7)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;

			foreach (Behaviour b in behaviours.ToArray())
				if (IsLive(b) && !b.started)
				{
					b.started = true;
					object r = Send(b, "Start", null, out _);
					if (r is IEnumerator && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine((IEnumerator)r);
				}
			Broadcast("Update");

			List<PendingInvoke> due = invokes.Where(v => v.due <= Time.time).OrderBy(v => v.due).ToList();
			foreach (PendingInvoke v in due)
			{
				invokes.Remove(v);
				if (Object.IsNull(v.target)) continue;
				Send(v.target, v.method, null, out bool found);
				if (!found) Debug.LogError("Invoke: " + v.target.GetType().Name + " has no method " + v.method + " to call");
			}
			invokes.RemoveAll(v => Object.IsNull(v.target));

			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.lastFrame != Time.frameCount && !co.Waiting) co.Advance();
			Broadcast("LateUpdate");

			GUI.BeginFrame();
			foreach (Event e in Event.FramePasses())
			{
				Event.current = e;
				GUI.BeginPass(e);
				Broadcast("OnGUI");
			}

			ProcessDestroys(Time.time + dt);
			if (pendingLoad >= 0) { int s = pendingLoad; pendingLoad = -1; Load(s); }

			Input.EndFrame();
			Time.frameCount++;
			// realtimeSinceStartup moves by exactly FrameTime each step and ignores timeScale,
			// where Unity reads the real clock.
			Time.realtimeSinceStartup += FrameTime;
			Time.time += dt;
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (IsLive(b) && b.started) Send(b, message, null, out _);
		}

		static bool IsLive(Behaviour b) { return b.live && !b.destroyed; }

		// ---- scenes ----

		internal static int SceneIndex(int index)
		{
			if (!scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not registered");
			return index;
		}
		internal static int SceneIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
				if (s.Value.Key == name) return s.Key;
			throw new ArgumentException("Scene '" + name + "' is not registered");
		}

		// Unity switches scenes once the current frame is done; a host call outside a frame and outside
		// any script (the start) loads at once, a script run by a host call loads at the next frame's end.
		internal static void RequestLoad(int index)
		{
			if (inFrame || sendDepth > 0) pendingLoad = index;
			else Load(index);
		}

		static void Load(int index)
		{
			ProcessDestroys(Time.time);
			foreach (GameObject root in SceneRoots())
				if (!root.keepOnLoad) DestroyNow(root);
			Build(index);
		}

		static void Build(int index)
		{
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			bool outer = building;
			building = true;
			try { scenes[index].Value(); }
			finally { building = outer; }
			if (outer) return;
			Behaviour[] wake = pendingWake.ToArray();
			pendingWake.Clear();
			foreach (Behaviour b in wake) Wake(b);
		}

		// ---- lifecycle ----

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

		static bool InScene(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.isAsset; }

		// Awake (once) and OnEnable for behaviours of the given objects that are now active (or just `only`).
		internal static void Activate(List<GameObject> objects, Behaviour only = null)
		{
			foreach (GameObject go in objects)
			{
				if (!InScene(go) || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || (only != null && b != only)) continue;
					if (building) pendingWake.Add(b);
					else Wake(b);
				}
			}
		}

		static void Wake(Behaviour b)
		{
			GameObject go = b.gameObject;
			if (b.destroyed || !InScene(go) || !go.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake", null, out _);
			}
			if (b.enabledField && !b.live && !b.destroyed && go.activeInHierarchy)
			{
				b.live = true;
				Send(b, "OnEnable", null, out _);
			}
		}

		internal static void Deactivate(List<GameObject> objects)
		{
			foreach (GameObject go in objects)
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour) Disable((Behaviour)c, true);
		}

		internal static void Disable(Behaviour b, bool objectGoesInactive)
		{
			if (objectGoesInactive) StopCoroutines(b as MonoBehaviour);
			if (!b.live) return;
			b.live = false;
			Send(b, "OnDisable", null, out _);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if (ReferenceEquals(owner, null)) return;
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner) { co.done = true; coroutines.Remove(co); }
		}

		static void ProcessDestroys(float now)
		{
			foreach (KeyValuePair<float, Object> d in delayedDestroy.ToArray())
				if (d.Key <= now + 1e-5f)
				{
					delayedDestroy.Remove(d);
					if (!Object.IsNull(d.Value) && !d.Value.markedForDestroy) pendingDestroy.Add(d.Value);
				}
			DestroyPending();
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform) { Debug.LogError(comp.name + ": a Transform goes only with its object, so it was not destroyed"); comp.markedForDestroy = false; return; }
			if (go == null && comp == null) { obj.destroyed = true; return; }
			List<GameObject> objects = go != null ? go.Hierarchy(false) : new List<GameObject>();
			List<Component> comps = go != null ? objects.SelectMany(g => g.components).ToList() : new List<Component> { comp };
			foreach (Component c in comps)
				if (c is Behaviour) Disable((Behaviour)c, true);
			foreach (Component c in comps)
				if (c is Behaviour && ((Behaviour)c).awoken) Send(c, "OnDestroy", null, out _);
			if (go != null)
			{
				Transform p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform);
				roots.Remove(go);
				MarkGone(objects);
			}
			else
			{
				comp.gameObject.components.Remove(comp);
				comp.destroyed = true;
				if (comp is Behaviour) behaviours.Remove((Behaviour)comp);
			}
		}

		static void MarkGone(List<GameObject> objects)
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
				{
					c.destroyed = true;
					if (c is Behaviour) behaviours.Remove((Behaviour)c);
				}
			}
		}

		// ---- messages by name ----

		// Calls the named method (any access, most derived declaration first, overrides honoured). With an
		// argument a one-parameter method that accepts it is preferred, else a parameterless one runs.
		// Exceptions are logged. Returns the method's result; found tells whether one was called.
		internal static object Send(Component target, string method, object arg, out bool found)
		{
			found = false;
			MethodInfo pick = null;
			bool withArg = false;
			foreach (KeyValuePair<MethodInfo, Type> m in Methods(target.GetType(), method))
			{
				if (m.Value == null) { if (pick == null) pick = m.Key; }
				else if (arg != null && m.Value.IsInstanceOfType(arg)) { pick = m.Key; withArg = true; break; }
			}
			if (pick == null) return null;
			found = true;
			sendDepth++;
			try { return pick.Invoke(target, withArg ? new[] { arg } : null); }
			catch (Exception e) { Debug.LogException(e); return null; }
			finally { sendDepth--; }
		}

		internal static bool Call(Component target, string method, object arg)
		{
			Send(target, method, arg, out bool found);
			return found;
		}

		// Methods of that name with at most one parameter (and its type), most derived first, overrides once.
		static List<KeyValuePair<MethodInfo, Type>> Methods(Type type, string name)
		{
			Dictionary<string, List<KeyValuePair<MethodInfo, Type>>> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, List<KeyValuePair<MethodInfo, Type>>>();
			List<KeyValuePair<MethodInfo, Type>> list;
			if (byName.TryGetValue(name, out list)) return list;
			list = new List<KeyValuePair<MethodInfo, Type>>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && !m.IsGenericMethodDefinition && ps.Length <= 1
						&& !list.Any(f => f.Key.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(new KeyValuePair<MethodInfo, Type>(m, ps.Length == 0 ? null : ps[0].ParameterType));
				}
			return byName[name] = list;
		}

		internal static Type FindType(string className)
		{
			Type type;
			if (typeCache.TryGetValue(className, out type)) return type;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				type = types.FirstOrDefault(t => (t.Name == className || t.FullName == className) && typeof(Component).IsAssignableFrom(t));
				if (type != null) break;
			}
			return typeCache[className] = type;
		}
	}
}
