/*
 * Starts a fresh session, then checks that the loading screen gives way to the main menu and that
 * store, sign-in and music output appears.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsMainMenuWithMusicSignInAndStore()
	{
		Session s = new Session();
		Assert.NotNull(Session.Find("Loading/Icon"));
		// Only lines printed during these sixty frames are captured, so the store and sign-in
		// lines must appear by then.
		string log = s.Do("frames 60");
		Assert.Null(Session.Find("Loading"));
		Assert.True(Session.Find("UI/MainMenu").activeInHierarchy);
		Assert.Contains("Product: contentpack_Forest", log);
		Assert.Contains("Logged in as user:", log);
		Assert.Contains("MusicManager", s.Do("sounds"));
	}
}
