// Stand-in for the Unity engine's scripting API: Component, the base of everything attached to a GameObject.

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField == null ? null : gameObjectField.transform; } }
		/// <summary>
		/// Read-only in this stub, whereas Unity's Component.name can also be set and then renames
		/// the GameObject.
		/// </summary>
		public override string name { get { return gameObjectField.name; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		internal bool awoken, live, started; // Awake ran; OnEnable delivered (no OnDisable since); Start ran

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (value == enabledField) return;
				enabledField = value;
				if (value) Host.Activate(new System.Collections.Generic.List<GameObject> { gameObject }, this);
				else Host.Disable(this, false);
			}
		}
	}
}
