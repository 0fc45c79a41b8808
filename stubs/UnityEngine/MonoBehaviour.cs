// Stand-in for the Unity engine's scripting API: MonoBehaviour (invokes, coroutines), yield instructions, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Calls the named method (any access) after delay seconds of scaled time, even while inactive.
		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.PendingInvoke { target = this, method = methodName, due = Time.time + time });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError(name + " is inactive, so StartCoroutine runs nothing");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			Host.coroutines.Add(co);
			co.Advance();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			object r = Host.Send(this, methodName, null, out _);
			return r is IEnumerator ? StartCoroutine((IEnumerator)r) : null;
		}

		public void StopAllCoroutines() { Host.StopCoroutines(this); }
	}

	internal interface IYieldWait { bool KeepWaiting { get; } }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: a stack of enumerators (nested ones on top) and what the top one waits for.
	public sealed class Coroutine : YieldInstruction, IYieldWait
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		float waitUntil;
		internal bool done;
		internal int lastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
		bool IYieldWait.KeepWaiting { get { return !done; } }

		internal bool Waiting
		{
			get
			{
				if (waitFor is WaitForSeconds) return Time.time < waitUntil;
				if (waitFor is IYieldWait) return ((IYieldWait)waitFor).KeepWaiting;
				return false;
			}
		}

		// Runs the routine up to its next yield.
		internal void Advance()
		{
			lastFrame = Time.frameCount;
			while (!done)
			{
				if (stack.Count == 0 || Object.IsNull(owner)) { done = true; break; }
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; break; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				waitFor = y;
				if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				break;
			}
			if (done) Host.coroutines.Remove(this);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { }
	}

	// AddComponent adds the needed component first when the object has none.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type needed;
		public RequireComponent(Type needed) { this.needed = needed; }
	}
}
