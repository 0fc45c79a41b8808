/*
 * Initializes iO.Social, polls each frame until the local player is authenticated, then once
 * submits a test achievement and a leaderboard score after a two-second wait.
 */
using UnityEngine;
using System.Collections;

public class iO_SocialTest : MonoBehaviour
{
	private bool doneOnce = false;

	// Use this for initialization
	void Start()
	{
		Debug.Log("Start >> Social Init + Auth");

		iO.Social.Initialize();
		iO.Social.AuthenticateLocalPlayer();

		Debug.Log("Done >> Social Init + Auth");
	}

	// Update is called once per frame
	void Update()
	{
		// doneOnce stops the coroutine from starting again on later frames.
		if (!doneOnce && iO.Social.IsLocalPlayerAuthenticated())
		{
			StartCoroutine(SubmitAchievementRoutine());
			doneOnce = true;
		}
	}

	IEnumerator SubmitAchievementRoutine()
	{

		yield return new WaitForSeconds(2.0f);

		// Sends progress 100f here, where AchievementManager sends 1f.
		iO.Social.SubmitAchievementProgress("iO.achCompleteTrial", 100f);

		Debug.Log("Submitted achievement!");

		iO.Social.SubmitLeaderboardScore(10000L, "iO.level8");

	}
}
