// Stand-in for the Unity engine's scripting API: GameObject (activity, components, messages, find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;     // made a prefab by the host: outside the scene
		internal bool keepOnLoad;  // DontDestroyOnLoad
		readonly Transform transformField;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transformField = new Transform();
			Attach(transformField, false);
			if (inScene) Host.AddRoot(this);
		}

		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformField; t != null; t = t.parentField)
					if (!t.gameObject.activeSelfField) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			activeSelfField = true;
			List<GameObject> affected = Hierarchy(true);
			activeSelfField = value;
			if (value) Host.Activate(affected);
			else Host.Deactivate(affected);
		}

		internal bool IsMarked()
		{
			for (Transform t = transformField; t != null; t = t.parentField)
				if (t.gameObject.markedForDestroy) return true;
			return false;
		}

		// This object and its descendants, depth first; onlyActive stops at inactive objects.
		internal List<GameObject> Hierarchy(bool onlyActive)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(this, onlyActive, list);
			return list;
		}
		static void Collect(GameObject go, bool onlyActive, List<GameObject> list)
		{
			if (onlyActive && !go.activeSelfField) return;
			list.Add(go);
			foreach (Transform c in go.transformField.children) Collect(c.gameObject, onlyActive, list);
		}

		internal void Attach(Component c, bool wake)
		{
			c.gameObjectField = this;
			components.Add(c);
			if (c is Behaviour) Host.behaviours.Add((Behaviour)c);
			if (wake && c is Behaviour) Host.Activate(new List<GameObject> { this }, (Behaviour)c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.needed) == null) AddComponent(rc.needed);
			Component c = (Component)Cloner.Create(type);
			Attach(c, true);
			return c;
		}
		public Component AddComponent(string className)
		{
			Type type = Host.FindType(className);
			if (type == null) { Debug.LogError("AddComponent: no script named " + className); return null; }
			return AddComponent(type);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in Hierarchy(true))
			{
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Hierarchy(!includeInactive)) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Deliver(new List<GameObject> { this }, methodName, value, options);
		}
		public void BroadcastMessage(string methodName)
		{
			Deliver(Hierarchy(true), methodName, null, SendMessageOptions.RequireReceiver);
		}

		void Deliver(List<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed && Host.Call(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError(name + ": no script here has a method " + methodName + " to take the message");
		}

		// One that stays if there is one, else one Destroy was called on this frame (see FindObjectsOfType).
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject going = null;
			foreach (GameObject root in Host.SceneRoots())
				foreach (GameObject go in root.Hierarchy(true))
					if (go.tag == tag)
					{
						if (!go.IsMarked()) return go;
						if (going == null) going = go;
					}
			return going;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
