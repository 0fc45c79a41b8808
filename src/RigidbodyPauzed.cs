/*
 * Freezes a Rigidbody by making it kinematic and later restores its motion, saving velocity,
 * angular velocity and sleep state in between. The extension methods let any Rigidbody be paused,
 * adding this component on first use.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RigidbodyPauzed : MonoBehaviour {
	private bool pauzed;
	private bool kinematic;
	private bool sleeping;
	private Vector3 velocity;
	private Vector3 angularVelocity;

	public void Pauze() {
		// A repeated Pauze is ignored, so it cannot overwrite the saved velocities with the frozen
		// values.
		if (!pauzed) {
			kinematic = rigidbody.isKinematic;

			// A body already kinematic is left untouched and stays kinematic when unpaused.
			if (!kinematic) {
				sleeping = rigidbody.IsSleeping();

				velocity = rigidbody.velocity;
				angularVelocity = rigidbody.angularVelocity;
				rigidbody.Sleep();
				rigidbody.isKinematic = true;
			}

			pauzed = true;
		} // else spam protection
	}

	public void UnPauze() {
		if (pauzed) {
			if (!kinematic) {
				rigidbody.isKinematic = false;
				
				// A body asleep at pause time is not woken, though its saved velocities are still
				// written back.
				if (!sleeping) {
					rigidbody.WakeUp();
				}
				
				rigidbody.velocity = velocity;
				rigidbody.angularVelocity = angularVelocity;
			}

			pauzed = false;
		} // else spam protection
	}
}

public static class RigidbodyPauzeExtension {
	public static void Pauze(this Rigidbody body) {
		var component = body.gameObject.GetComponent<RigidbodyPauzed>();
		if (component == null) {
			component = body.gameObject.AddComponent<RigidbodyPauzed>();
		}

		component.Pauze();
	}

	public static void UnPauze(this Rigidbody body) {
		var component = body.gameObject.GetComponent<RigidbodyPauzed>();
		// Does nothing for a body that was never paused.
		if (component != null) {
			component.UnPauze();
		}
	}
}
