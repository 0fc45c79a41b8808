// Stand-in for the Unity engine's scripting API: rigid bodies, colliders, collisions and a plain physics step.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>Radians per second about its own axis.</summary>
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		// Fixed for every body: nothing in the game changes them.
		const float AngularDrag = 0.05f, MaxAngularVelocity = 7;
		bool sleeping;
		bool hasMoveTarget;
		Vector3 moveTarget;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		// Every body has a mass of 1 and turns as readily, so a force or torque, applied over one fixed
		// step, adds force * step to the velocity or the angular velocity.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity = velocity + force * Time.fixedDeltaTime;
			sleeping = false;
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			angularVelocity = angularVelocity + torque * Time.fixedDeltaTime;
			sleeping = false;
		}

		/// <summary>Applied at the next physics step.</summary>
		public void MovePosition(Vector3 target)
		{
			moveTarget = target;
			hasMoveTarget = true;
		}

		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp() { sleeping = false; }

		public bool IsSleeping() { return sleeping; }

		internal void Step(float dt)
		{
			if (hasMoveTarget)
			{
				hasMoveTarget = false;
				position = moveTarget;
			}
			if (isKinematic || sleeping)
				return;
			if (useGravity)
				velocity = velocity + Physics.gravity * dt;
			angularVelocity = angularVelocity * Mathf.Clamp01(1 - AngularDrag * dt);
			if (angularVelocity.magnitude > MaxAngularVelocity)
				angularVelocity = angularVelocity.normalized * MaxAngularVelocity;
			position = position + velocity * dt;
			float angle = angularVelocity.magnitude * dt;
			if (angle > 0)
				transform.rotation = Quaternion.AngleAxis(angle * 57.29578f, angularVelocity.normalized) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class SphereCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	/// <summary>What a receiver of OnCollisionEnter learns about the other object.</summary>
	public class Collision
	{
		public Collision(Collider other) { collider = other; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}

	public static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly List<Collider[]> ignored = new List<Collider[]>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			ignored.RemoveAll(p => Same(p, a, b));
			if (ignore)
				ignored.Add(new Collider[] { a, b });
		}

		static bool Same(Collider[] p, Collider a, Collider b)
		{
			return (ReferenceEquals(p[0], a) && ReferenceEquals(p[1], b)) || (ReferenceEquals(p[0], b) && ReferenceEquals(p[1], a));
		}

		/// <summary>True when a pair of colliders of the two objects was ignored, in either order.</summary>
		internal static bool Ignored(GameObject a, GameObject b)
		{
			foreach (Collider[] p in ignored)
			{
				if (p[0] is null || p[1] is null)
					continue;
				GameObject g0 = p[0].gameObject, g1 = p[1].gameObject;
				if ((ReferenceEquals(g0, a) && ReferenceEquals(g1, b)) || (ReferenceEquals(g0, b) && ReferenceEquals(g1, a)))
					return true;
			}
			return false;
		}

		/// <summary>One fixed step: pending MovePosition targets, then every awake, non-kinematic body moves and turns.</summary>
		internal static void Simulate(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
				((Rigidbody)o).Step(dt);
		}

		internal static void Reset()
		{
			ignored.Clear();
		}
	}
}
