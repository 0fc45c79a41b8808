using UnityEngine;

/// <summary>
/// Shakes this camera for a short while by offsetting its position within a radius.
/// </summary>
public class CameraShaker : MonoBehaviour
{
	private const float duration = 0.5f;

	private float radius;
	private float timeLeft;
	private Vector3 offset;
	private System.Random random = new System.Random();

	public void Shake(float radius)
	{
		this.radius = radius;
		timeLeft = duration;
	}

	/// <summary>
	/// The previous offset is taken off first, so whatever moved the camera this frame is kept.
	/// </summary>
	void LateUpdate()
	{
		transform.position -= offset;
		offset = Vector3.zero;

		if (timeLeft > 0f)
		{
			timeLeft -= Time.deltaTime;

			float angle = (float)(random.NextDouble() * 2.0 * System.Math.PI);
			float distance = (float)random.NextDouble() * radius;
			offset = new Vector3((float)System.Math.Cos(angle) * distance, (float)System.Math.Sin(angle) * distance, 0f);

			transform.position += offset;
		}
	}
}
