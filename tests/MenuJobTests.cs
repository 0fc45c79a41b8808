/*
 * Drives the menus through scripted sessions: level choice through the group ring and the level
 * stack, pause, completion, store, info screen and recording. Tap, Play, SetElapsed and
 * CompletePurchase build the common inputs and state. The later tests pin the rules these flows
 * depend on: best-time truncation, inclusive medal limits, input repeat delay, swipe thresholds
 * and purchase filtering.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuJobTests
{
	// A key tapped, then time past GamepadInput's repeat delay (0.2 s) so the next input counts.
	static string[] Tap(string key)
	{
		// Frames are 1/60 s, so 15 frames take 0.25 s, past the 0.2 s delay.
		return new[] { "key " + key, "frames 1", "release " + key, "frames 15" };
	}

	static string Label(string path)
	{
		return Session.Get<UILabel>(path).text;
	}

	static bool Active(string path)
	{
		// Checks for null first, so a path with no object counts as inactive instead of throwing.
		return Session.Find(path) != null && Session.Find(path).activeInHierarchy;
	}

	/// <summary>Main menu, Play, the Demo stack, up steps, then Return plays the selected level.</summary>
	static Session Play(int steps)
	{
		// The first ring group is Demo. Each UpArrow tap moves one level up the stack, so Play(0)
		// plays First Roll and Play(2) plays Big Push.
		Session s = new Session("frames 60", "click UI/MainMenu/Play", "frames 15", "click UI/LevelGroupMenu/MainButton", "frames 15");
		for (int i = 0; i < steps; i++) s.Do(Tap("UpArrow"));
		s.Do(Tap("Return"));
		return s;
	}

	static void SetElapsed(float seconds)
	{
		// Writes the private elapsed field so the next CompleteLevel sees exactly this time.
		typeof(LevelTimer).GetField("elapsed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LevelTimer.Instance, seconds);
	}

	/// <summary>The billing stand-in's one test-only purchase, on GameStore's private store.</summary>
	static void CompletePurchase(string productID)
	{
		// Reads GameStore's private store field by reflection. A field of another type would fail
		// the cast.
		object billing = typeof(GameStore).GetField("store", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameStore.Instance);
		((AndroidIABWrapper)billing).CompleteTestPurchase(productID);
	}

	// ---- one test a job ---------------------------------------------------------------------

	[Fact]
	public void Job2_ChooseLevelThroughGroupRingAndStackIntoLevelAfterSplash()
	{
		Session s = new Session("frames 60", "click UI/MainMenu/Play", "frames 15");
		LevelGroupMenu groups = Session.Get<LevelGroupMenu>("UI/LevelGroupMenu");
		// The caption counts completed levels of the selected group: none of Demo's three yet.
		Assert.Equal("Completed 0/3", Label("UI/LevelGroupMenu/Caption"));
		// The locked group shows the lock icon and hides its label.
		GameObject locked = groups.itemButtons[1];
		Assert.Equal("lock_icon", locked.transform.Find("Icon").GetComponent<UISprite>().spriteName);
		Assert.False(locked.GetComponentInChildren<UILabel>().enabled);

		s.Do(Tap("RightArrow"));
		Assert.Equal("Dark Forest 1", Label("UI/LevelGroupMenu/Title"));
		Assert.Equal("Completed 0/2", Label("UI/LevelGroupMenu/Caption"));
		// Selecting the second group turns the ring to between 150 and 180 degrees.
		Assert.InRange(groups.ring.localEulerAngles.z, 150f, 180f);
		// The locked group opens the store; its back returns to the ring.
		s.Do("click UI/LevelGroupMenu/MainButton", "frames 1");
		Assert.Equal("Dark Forest", Label("UI/StoreMenu/Title"));
		// A 20-pixel rightward swipe steps the ring back to the first group.
		s.Do("click UI/StoreMenu/Back", "frames 15", "touch 0 100 100 Began", "frames 1", "touch 0 120 100 Moved 20 0", "frames 1", "touch 0 120 100 Ended");
		Assert.Equal(0, groups.Selection);
		s.Do("click UI/LevelGroupMenu/Back", "frames 1");
		Assert.True(Active("UI/MainMenu"));
		Assert.False(Active("UI/LevelGroupMenu"));

		s.Do("click UI/MainMenu/Play", "frames 15", "click UI/LevelGroupMenu/MainButton", "frames 15");
		Assert.True(Session.Get<Camera>("First Roll(Clone)/Camera/Preview").enabled);
		// Holding the Up button moves the stack to the third level and preloads that level as a
		// preview.
		s.Do("press UI/LevelSelectMenu/Up on", "frames 20", "press UI/LevelSelectMenu/Up off", "frames 20");
		LevelSelectMenu stack = Session.Get<LevelSelectMenu>("UI/LevelSelectMenu");
		Assert.Equal(2, stack.Selection);
		Assert.NotNull(Session.Find("Big Push(Clone)"));

		// A click on an unfocused item focuses it; a click on the focused one plays it.
		LevelSelectMenuItem item = stack.GetComponentsInChildren<LevelSelectMenuItem>(true)[1];
		UICamera.Click(item.mainButton.gameObject);
		Assert.Equal(1, stack.Selection);
		Assert.True(Active("UI/LevelSelectMenu"));
		UICamera.Click(item.mainButton.gameObject);
		s.Do("frames 1");
		Assert.Contains("texture splash_portal_hop 0 0 1024 768", Host.Drawn);
		Assert.Null(Session.Find("Portal Hop(Clone)/Player"));
		s.Do("click UI/SplashMenu/Close", "frames 1");
		// Closing the splash spawns the player, turns off the preview camera and shows the pause
		// and restart buttons.
		Assert.False(Session.Get<Camera>("Portal Hop(Clone)/Camera/Preview").enabled);
		Assert.True(Active("UI/InGameButtons/Pause"));
		Assert.True(Active("UI/InGameButtons/Restart"));
	}

	[Fact]
	public void Job5_PauseFreezesLevelAndResumeRestoresIt()
	{
		Session s = Play(2);
		// Holding the mouse at this point rolls the player (negative z spin) and starts the
		// Elevator sound.
		s.Do("mouse 200 660 down", "frames 60");
		Rigidbody player = Session.Get<Rigidbody>("Big Push(Clone)/Player");
		Transform platform = Session.Find("Big Push(Clone)/Platform").transform, motor = Session.Find("Big Push(Clone)/Motor").transform;
		Vector3 spin = player.angularVelocity;
		Assert.True(spin.z < 0);
		Assert.Contains("Elevator", s.Do("sounds"));

		// Pause makes the player kinematic and freezes the platform, the motor and the timer. The
		// 30 frames show that nothing moves and that no sound plays.
		s.Do("mouse 200 660 up", "click UI/InGameButtons/Pause", "frames 1");
		float elapsed = LevelTimer.Instance.Elapsed;
		Vector3 platformAt = platform.position, motorAt = motor.localEulerAngles;
		string sounds = s.Do("frames 30", "sounds");
		Assert.True(player.isKinematic);
		Assert.Equal(platformAt, platform.position);
		Assert.Equal(motorAt, motor.localEulerAngles);
		Assert.Equal(elapsed, LevelTimer.Instance.Elapsed);
		Assert.DoesNotContain("Elevator", sounds);
		Assert.DoesNotContain("rollLoop", sounds);
		InGamePauzedMenu menu = Session.Get<InGamePauzedMenu>("UI/InGamePauzedMenu");
		Assert.Equal(new[] { "next_icon", "retry_icon", "exit_icon" }, menu.itemButtons.Select(i => i.transform.Find("Icon").GetComponent<UISprite>().spriteName));
		Assert.Equal("Restart", Label("UI/InGamePauzedMenu/MainButton/Label"));
		// Times are shown with two decimals.
		Assert.Equal(string.Format("Current time:\n{0:0.00}", elapsed), Label("UI/InGamePauzedMenu/CurrentTime"));
		Assert.Equal("Best time: 0.00", Label("UI/InGamePauzedMenu/Caption"));
		// Gold and bronze limits of the level: 3.00 and 9.00.
		Assert.Equal("3.00", Label("UI/InGamePauzedMenu/GoldTime"));
		Assert.Equal("9.00", Label("UI/InGamePauzedMenu/BronzeTime"));

		// Resuming gives back the spin saved at pause. The platform's Rigidbody stays kinematic.
		s.Do("click UI/InGameButtons/Pause");
		Assert.False(player.isKinematic);
		Assert.Equal(spin, player.angularVelocity);
		Assert.True(platform.GetComponent<Rigidbody>().isKinematic);
		Assert.False(Active("UI/InGamePauzedMenu"));
		s.Do("frames 10");
		Assert.True(LevelTimer.Instance.Elapsed > elapsed);
		// A return call, as at start-up, leaves a running level running.
		s.Do("pause off", "frames 1");
		Assert.False(LevelManager.Instance.IsLevelPauzed);

		// Going to the background pauses; the return call leaves it paused; R restarts.
		s.Do("pause on", "pause off", "frames 1");
		Assert.True(LevelManager.Instance.IsLevelPauzed);
		Assert.True(Active("UI/InGamePauzedMenu"));
		// R restarts the level: unpaused, timer at 0 and no spin.
		s.Do("key R", "frames 1");
		Assert.False(LevelManager.Instance.IsLevelPauzed);
		Assert.Equal(0f, LevelTimer.Instance.Elapsed);
		Assert.Equal(Vector3.zero, LevelManager.Instance.currentLevelRoot.GetComponentInChildren<Rigidbody>().angularVelocity);
	}

	[Fact]
	public void Job6_CompletionStoresTruncatedTimeAndMedalThenNextRunsToEndSplashAndStore()
	{
		Session s = Play(0);
		// 60 frames of 1/60 s add up to just under 1 s: truncated 0.99, where rounding gives 1.00.
		s.Do("mouse 200 660 down", "frames 61", "mouse 200 660 up", "frames 1", "enter First Roll(Clone)/Player First Roll(Clone)/End", "frames 250");
		Assert.Equal("Current time:\n0.99", Label("UI/InGameCompletedMenu/CurrentTime"));
		Assert.Equal("Best time: 0.99", Label("UI/InGameCompletedMenu/Caption"));
		Assert.Equal("medal_gold", Session.Get<UISprite>("UI/InGameCompletedMenu/Award").spriteName);
		var prefs = Host.PlayerPrefsDump();
		// Times are stored as strings, along with the completed flag and the award name.
		Assert.Equal("0.99", prefs[" level-First Roll-besttime"]);
		Assert.Equal("1", prefs["level-First Roll-completed"]);
		Assert.Equal("Gold", prefs["level-First Roll-award"]);
		Assert.Equal("Next", Label("UI/InGameCompletedMenu/MainButton/Label"));

		// Next after First Roll opens the splash of the following level; closing it switches the
		// music to that level's track.
		s.Do("click UI/InGameCompletedMenu/MainButton", "frames 1");
		Assert.Contains("texture splash_portal_hop 0 0 1024 768", Host.Drawn);
		Assert.Contains("MusicManager: Push Theme", s.Do("click UI/SplashMenu/Close", "frames 10", "sounds"));	// the new level's track
		// Big Push has no splash: its player exists right after Next.
		s.Do("send LevelManager CompleteLevel", "click UI/InGameCompletedMenu/MainButton", "frames 1");
		Assert.NotNull(Session.Find("Big Push(Clone)/Player"));
		Assert.True(Active("UI/InGameButtons"));
		// The end of the collection while the main content is locked: end splash, then the store.
		s.Do("send LevelManager CompleteLevel", "click UI/InGameCompletedMenu/MainButton", "frames 1");
		Assert.Contains("texture splash_demo_end 0 0 1024 768", Host.Drawn);
		s.Do("click UI/SplashMenu/Close", "frames 1");
		Assert.True(Active("UI/StoreMenu"));
		Assert.Equal("Dark Forest", Label("UI/StoreMenu/Title"));
	}

	[Fact]
	public void Job8_KeyboardAndSwipesReachTheOpenMenu()
	{
		// With a joystick the back button hides; the keyboard profile still drives the menus.
		Session s = new Session("joystick", "frames 60");
		// Return on the main menu opens the group menu.
		s.Do(Tap("Return"));
		Assert.True(Active("UI/LevelGroupMenu"));
		Assert.False(Session.Find("UI/LevelGroupMenu/Back").activeSelf);
		LevelGroupMenu groups = Session.Get<LevelGroupMenu>("UI/LevelGroupMenu");
		// D and DownArrow both step the ring, and a 30-pixel leftward swipe steps it forward
		// again.
		s.Do(Tap("D"));
		Assert.Equal(1, groups.Selection);
		s.Do(Tap("DownArrow"));
		Assert.Equal(0, groups.Selection);
		s.Do("touch 0 300 300 Began", "frames 1", "touch 0 270 300 Moved -30 0", "frames 1", "touch 0 270 300 Ended");
		Assert.Equal(1, groups.Selection);

		// Without a joystick, Escape reaches the info screen (which reads no keys itself) as OnCancel.
		s.Restart("frames 60", "click UI/MainMenu/Info", "frames 15");
		s.Do(Tap("Escape"));
		Assert.True(Active("UI/MainMenu"));
		Assert.False(Active("UI/InfoMenu"));
	}

	[Fact]
	public void Job12_StoreShowsPackFailsUnpaidRestoresAndOnlyACompletedPurchaseUnlocks()
	{
		Session s = new Session("frames 60", "click UI/MainMenu/Play", "frames 15");
		s.Do(Tap("RightArrow"));
		s.Do("click UI/LevelGroupMenu/MainButton", "frames 1");
		ContentPack forest = Session.Get<ContentPack>("Content/Forest");
		Assert.Equal(new[] { "contentpack_Forest" }, GameStore.Instance.GetAvailableProducts().Keys);
		Assert.Equal("Dark Forest", Label("UI/StoreMenu/Title"));
		Assert.Equal("Ten levels deep in the forest.", Label("UI/StoreMenu/Description"));
		Assert.Contains("texture store_forest 100 100 512 512", Host.Drawn);

		// An unpaid purchase shows the failure in the status label and leaves the pack locked.
		s.Do("click UI/StoreMenu/Buy", "frames 1");
		Assert.Equal("Purchase failed: Purchase of contentpack_Forest failed: payment not completed", Label("UI/StoreMenu/Status"));
		Assert.True(forest.IsLocked);
		// Restore reports success but unlocks nothing that was never bought.
		s.Do("click UI/StoreMenu/Restore", "frames 1");
		Assert.Equal("Purchases restored", Label("UI/StoreMenu/Status"));
		Assert.True(forest.IsLocked);

		// Only a completed purchase unlocks the pack and reports the buy achievement.
		CompletePurchase("contentpack_Forest");
		Assert.Equal("Purchased contentpack_Forest", Label("UI/StoreMenu/Status"));
		Assert.False(forest.IsLocked);
		Assert.Contains(Host.SocialReports, r => r.StartsWith("achievement iO.achBuyForest "));
		// Unlocking hides the demo pack: the ring keeps only the forest, with its label.
		s.Do("click UI/StoreMenu/Back", "frames 1");
		LevelGroupMenu groups = Session.Get<LevelGroupMenu>("UI/LevelGroupMenu");
		// With Demo hidden, the ring has one item, Dark Forest 1.
		Assert.Single(groups.itemButtons);
		Assert.Equal("Dark Forest 1", Label("UI/LevelGroupMenu/Title"));
		// The unlock is still in place after a restart.
		s.Restart("frames 60");
		Assert.False(Session.Get<ContentPack>("Content/Forest").IsLocked);
	}

	[Fact]
	public void Job15_InfoScreenShowsTextScrollsAndReturns()
	{
		Session s = new Session("frames 60", "click UI/MainMenu/Info", "frames 15");
		Assert.StartsWith("Roll the ball to the end of each level.", Label("UI/InfoMenu/Panel/Text"));
		Transform text = Session.Find("UI/InfoMenu/Panel/Text").transform;
		// Right arrow scrolls the text by 50 units; left arrow scrolls it back to 0.
		s.Do(Tap("RightArrow"));
		Assert.Equal(-50f, text.localPosition.y);
		s.Do(Tap("LeftArrow"));
		Assert.Equal(0f, text.localPosition.y);
		s.Do("click UI/InfoMenu/Back", "frames 1");
		Assert.True(Active("UI/MainMenu"));
		Assert.False(Active("UI/InfoMenu"));
	}

	[Fact]
	public void Job17_RecordingFollowsLoadPauseUnloadAndCompletion()
	{
		// Metadata is static, so it is cleared before this test reads it.
		Everyplay.Metadata.Clear();
		Session s = Play(0);
		// Loading a level starts recording; pausing pauses it and resuming continues it.
		Assert.True(Everyplay.IsRecording());
		s.Do("click UI/InGameButtons/Pause", "frames 15");
		Assert.True(Everyplay.IsPaused());
		s.Do("click UI/InGameButtons/Pause", "frames 15");
		Assert.True(Everyplay.IsRecording() && !Everyplay.IsPaused());

		// Levels from the pause ring unloads the level (the list preloads a preview).
		s.Do("click UI/InGameButtons/Pause", "frames 15");
		s.Do(Tap("RightArrow"));
		s.Do(Tap("Return"));
		Assert.True(Active("UI/LevelSelectMenu"));
		Assert.False(Everyplay.IsRecording());

		s.Do(Tap("Return"));
		Assert.True(Everyplay.IsRecording());
		// Completion stops recording.
		s.Do("send LevelManager CompleteLevel");
		Assert.False(Everyplay.IsRecording());
		// The Everyplay button sets the level name and elapsed time as metadata before it plays
		// the last recording.
		string log = s.Do("click UI/InGameCompletedMenu/Everyplay");
		Assert.Equal("First Roll", Everyplay.Metadata["level_name"]);
		Assert.True(Everyplay.Metadata.ContainsKey("time_elapsed"));
		Assert.True(log.IndexOf("metadata time_elapsed") < log.IndexOf("play last recording"));
	}

	// ---- rules the menu jobs rest on --------------------------------------------------------

	[Fact]
	public void BestTimeTakesOnlyFasterTimesAndMedalLimitsAreInclusive()
	{
		Session s = Play(0);
		LevelInfo level = LevelManager.Instance.CurrentLevel;
		// 6.009 truncates to 6.00, exactly the silver limit, so the limit counts as silver.
		SetElapsed(6.009f);	// truncated to 6.00: silver's limit
		s.Do("send LevelManager CompleteLevel");
		Assert.Equal(6f, level.BestTime);
		Assert.Equal(LevelInfo.AwardType.Silver, level.Award);
		Assert.Contains("SilverMedal", s.Do("sounds"));

		// Slower, then equal once truncated: the record and medal stay, no medal sound.
		foreach (float time in new[] { 9.5f, 6.004f })
		{
			s.Do("frames 60");
			SetElapsed(time);
			string sounds = s.Do("send LevelManager CompleteLevel", "sounds");
			Assert.Equal(6f, level.BestTime);
			Assert.Equal(LevelInfo.AwardType.Silver, level.Award);
			Assert.DoesNotContain("Medal", sounds);
		}
		Assert.Equal("Best time: 6.00", Label("UI/InGameCompletedMenu/Caption"));

		s.Do("frames 60");
		// 3.00 is exactly the gold limit and earns gold.
		SetElapsed(3f);
		Assert.Contains("GoldMedal", s.Do("send LevelManager CompleteLevel", "sounds"));
		Assert.Equal(3f, level.BestTime);
		Assert.Equal(LevelInfo.AwardType.Gold, level.Award);
	}

	[Fact]
	public void GamepadInputWaitsItsRepeatDelayAndActsOnAnAxisOnlyAsItRises()
	{
		// This RightArrow press comes five frames after the menu opened, within the delay, and is
		// ignored.
		Session s = new Session("frames 60", "click UI/MainMenu/Play", "frames 5", "key RightArrow", "frames 1", "release RightArrow");
		LevelGroupMenu groups = Session.Get<LevelGroupMenu>("UI/LevelGroupMenu");
		Assert.Equal(0, groups.Selection);	// within the delay after the menu opened
		// After the delay one press counts. The next comes three frames later, inside the delay,
		// and is ignored. Holding the key for 40 frames acts nothing more, since only a rise acts.
		s.Do("frames 15", "key RightArrow", "frames 1", "release RightArrow", "frames 3", "key RightArrow", "frames 40");
		Assert.Equal(1, groups.Selection);	// the second press came early; holding it on does nothing
		// Released and pressed again, the axis rises anew and the selection moves to 0.
		s.Do("release RightArrow", "frames 1", "key RightArrow", "frames 1");
		Assert.Equal(0, groups.Selection);
	}

	[Fact]
	public void SwipesNeedOneFingerMovingPastTheThreshold()
	{
		Session s = new Session("frames 60", "click UI/MainMenu/Play", "frames 15");
		LevelGroupMenu groups = Session.Get<LevelGroupMenu>("UI/LevelGroupMenu");
		// A 5-pixel move is below the swipe threshold.
		s.Do("touch 0 300 300 Began", "frames 1", "touch 0 295 300 Moved -5 0", "frames 1");
		Assert.Equal(0, groups.Selection);
		// A second finger blocks the swipe, even though the 35-pixel move is past the threshold.
		s.Do("touch 0 260 300 Moved -35 0", "touch 1 500 300 Began", "frames 1");
		Assert.Equal(0, groups.Selection);
		// With the second finger lifted, a 30-pixel one-finger move steps the ring.
		s.Do("touch 1 500 300 Ended", "frames 1", "touch 0 230 300 Moved -30 0", "frames 1");
		Assert.Equal(1, groups.Selection);
	}

	[Fact]
	public void PurchasesOfOtherProductsOrUnknownPacksUnlockNothing()
	{
		Session s = new Session("frames 60");
		ContentPack forest = Session.Get<ContentPack>("Content/Forest");
		// Neither a foreign product id nor an unknown pack unlocks Forest or reports its buy
		// achievement.
		CompletePurchase("other_Forest");
		CompletePurchase("contentpack_Nowhere");
		Assert.True(forest.IsLocked);
		Assert.DoesNotContain(Host.SocialReports, r => r.Contains("BuyForest"));
	}

	[Fact]
	public void UnlockedMainContentDropsTheStoreItemAndEndsTheCollectionInTheList()
	{
		Session s = Play(2);
		InGameCompletedMenu ring = Session.Get<InGameCompletedMenu>("UI/InGameCompletedMenu");
		// While Forest is locked, the completion ring has five items, one of them the store item.
		s.Do("send LevelManager CompleteLevel");
		Assert.Equal(5, ring.itemButtons.Count);
		// Completing the purchase drops the store item, leaving four, by the next frame.
		CompletePurchase("contentpack_Forest");
		s.Do("frames 1");
		Assert.Equal(4, ring.itemButtons.Count);
		Assert.DoesNotContain("shopcart_icon", ring.itemButtons.Select(i => i.transform.Find("Icon").GetComponent<UISprite>().spriteName));

		// With the main content unlocked, Next on the last Demo level skips the end splash and the
		// store, and opens the list at that level.
		s.Do("click UI/InGameCompletedMenu/MainButton", "frames 1");
		Assert.DoesNotContain(Host.Drawn, d => d.Contains("splash_demo_end"));
		Assert.False(Active("UI/StoreMenu"));
		Assert.True(Active("UI/LevelSelectMenu"));
		Assert.Equal(2, Session.Get<LevelSelectMenu>("UI/LevelSelectMenu").Selection);
	}

	[Fact]
	public void PauseRingNextOnTheLastLevelOpensTheList()
	{
		Session s = Play(2);
		s.Do("click UI/InGameButtons/Pause", "frames 15");
		// LeftArrow selects the next-level item of the pause ring. On the last level it opens the
		// list at that level and hides the in-game buttons.
		s.Do(Tap("LeftArrow"));
		Assert.Equal("Next", Label("UI/InGamePauzedMenu/MainButton/Label"));
		s.Do(Tap("Return"));
		Assert.True(Active("UI/LevelSelectMenu"));
		Assert.False(Active("UI/InGameButtons"));
		Assert.Equal(2, Session.Get<LevelSelectMenu>("UI/LevelSelectMenu").Selection);
	}

	[Fact]
	public void StackFromALongerCollectionFallsBackToTheFirstLevel()
	{
		Session s = new Session();
		// A pack file in the session's data folder is loaded only on the Restart.
		System.IO.File.WriteAllText(System.IO.Path.Combine(s.Dir, "data", "bonus.pack"), "Bonus");
		s.Restart("frames 60", "click UI/MainMenu/Play", "frames 15", "click UI/LevelGroupMenu/MainButton", "frames 15");
		// Two taps leave the Demo stack at index 2 before going back to the ring.
		s.Do(Tap("UpArrow"));
		s.Do(Tap("UpArrow"));
		s.Do("click UI/LevelSelectMenu/Back", "frames 15");
		s.Do(Tap("LeftArrow"));
		Assert.Equal("Bonus Levels 2", Label("UI/LevelGroupMenu/Title"));
		// The Bonus stack opens at its first level, not at the saved index 2, and previews Bonus
		// Hill.
		s.Do("click UI/LevelGroupMenu/MainButton", "frames 1");
		Assert.Equal(0, Session.Get<LevelSelectMenu>("UI/LevelSelectMenu").Selection);
		Assert.NotNull(Session.Find("Bonus Hill(Clone)"));
	}
}
