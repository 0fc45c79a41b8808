/*
 * Keeps the scene's active release profile reachable through a static Instance.
 */
using UnityEngine;

public class ReleaseManager : MonoBehaviour
{
	public ReleaseProfile currentProfile;

	private static ReleaseManager instance;
	public static ReleaseManager Instance { get { return instance; } }

	void Awake()
	{
		// The last ReleaseManager to wake becomes the instance, after an error is logged.
		if (instance != null)
		{
			Debug.LogError("Multiple ReleaseManagers present in the scene!", this);
		}
		instance = this;
	}
}
