using UnityEngine;

public static class Util
{
	/// <summary>
	/// Eases from one position to another; t is clamped to 0..1, so values past 1 stay at the
	/// destination.
	/// </summary>
	public static Vector3 SmoothStep(Vector3 from, Vector3 to, float t)
	{
		t = Mathf.Clamp(t, 0f, 1f);
		return Vector3.Lerp(from, to, t * t * (3f - 2f * t));
	}

	/// <summary>
	/// Point on the cubic Bezier curve from p0 to p1 with handles h0 and h1.
	/// </summary>
	public static Vector2 Bezier3(Vector2 p0, Vector2 h0, Vector2 h1, Vector2 p1, float t)
	{
		float u = 1f - t;
		return p0 * (u * u * u) + h0 * (3f * u * u * t) + h1 * (3f * u * t * t) + p1 * (t * t * t);
	}

	/// <summary>
	/// Modulo that is never negative: Mod(-1, 4) is 3.
	/// </summary>
	public static int Mod(int a, int n)
	{
		int r = a % n;
		return r < 0 ? r + n : r;
	}
}
