/*
 * Runs scripted game sessions and checks what they leave behind: achievement and score reports in
 * Host.SocialReports, drawn GUI in Host.Drawn, "sounds" listings, and PlayerPrefs keys. A Session
 * takes a script of steps (frames, clicks, keys, sends). Restart replays a new start-up and
 * returns its log. The Job tests walk whole flows. The tests below them each pin one rule of
 * collections, packs, awards, achievements, the store, music, sound effects or language loading.
 * Several tests reach private members by reflection: GameStore's store, ContentPack's
 * defaultLocked and MusicManager's Shuffle. The Assert.Empty checks on reports right after a new
 * Session rely on each Session starting with no reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartLocalization;
using UnityEngine;
using Xunit;

public class DataJobTests
{
	/// <summary>
	/// Plays the first cloned level item in the level select list. It only resolves after openDemo
	/// has opened the Demo stack.
	/// </summary>
	const string PlayFirstLevel = "click UI/LevelSelectMenu/Level(Clone)/Play";

	/// <summary>
	/// Main menu Play, then the first ring item, with five frames after each click before the next
	/// step acts.
	/// </summary>
	static readonly string[] openDemo = { "click UI/MainMenu/Play", "frames 5", "click UI/LevelGroupMenu/Ring/Item(Clone)", "frames 5" };

	static string Label(string path)
	{
		return Session.Get<UILabel>(path).text;
	}

	/// <summary>The ring's item labels without their color tags ("" for a locked group).</summary>
	static string[] RingTitles()
	{
		// Inactive children are included (the true argument), so hidden ring items still count.
		// The regex strips one leading tag only, so "[ffffff]Demo" becomes "Demo".
		return Session.Find("UI/LevelGroupMenu/Ring").GetComponentsInChildren<UILabel>(true)
			.Select(l => Regex.Replace(l.text, @"^\[\w+\]", "")).ToArray();
	}

	static AndroidIABWrapper Billing()
	{
		// GetField returns null for a missing field name, which would make GetValue throw. A store
		// of another type fails the cast.
		return (AndroidIABWrapper)typeof(GameStore).GetField("store", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameStore.Instance);
	}

	/// <summary>
	/// The name is what LevelInfo keys its PlayerPrefs by, as "level-X-award" in the award test
	/// shows. The level is returned so a caller can set Played, Completed or Award in one line.
	/// </summary>
	static LevelInfo Level(LevelCollection collection, string name)
	{
		LevelInfo level = new LevelInfo();
		level.name = name;
		collection.Add(level);
		return level;
	}

	// ---- Jobs ---------------------------------------------------------------------------------

	[Fact]
	public void Job9_AchievementsForLevelsPlayedCompletionMedalsAndGrows()
	{
		// The Pad joystick profile lets the W and S keys below grow and shrink the player.
		Session s = new Session("joystick Pad", "frames 60");
		// Nine levels played before, and the rest of the Demo collection completed.
		LevelCollection forest = Session.Get<LevelCollection>("Content/Forest/Dark Forest 1");
		// With nine levels already played, the first level played here is the tenth. That reports
		// the ten-level achievement but not the 25-level one.
		for (int i = 0; i < 9; i++) Level(forest, "Old " + i).Played = true;
		// The two other Demo levels are already completed, so finishing First Roll completes the
		// collection and reports achCompleteTrial.
		PlayerPrefs.SetInt("level-Portal Hop-completed", 1);
		PlayerPrefs.SetInt("level-Big Push-completed", 1);
		// At 98, two grows reach exactly 100, the count the expand achievement needs.
		PlayerPrefs.SetInt("player-grow-count", 98);

		s.Do(openDemo);
		s.Do(PlayFirstLevel, "frames 2");
		// Each achievement goes out twice: once with the iO id at progress 1 and once with the
		// Google Play id at progress 100.
		Assert.Contains("achievement iO.achPlay10Levels 1", Host.SocialReports);
		Assert.Contains("achievement GOOGLE_PLAY_ACH_PLAY_10_LEVELS 100", Host.SocialReports);
		Assert.DoesNotContain("achievement iO.achPlay25Levels 1", Host.SocialReports);

		// One grow brings the count to 99, still short of the expand report.
		s.Do("key W", "frames 1", "release W", "frames 1");
		Assert.DoesNotContain(Host.SocialReports, r => r.Contains("Expand"));
		// The second grow reaches 100; the S press is the only shrink, so the shrink count ends at
		// 1.
		s.Do("key W", "frames 1", "release W", "key S", "frames 1", "release S", "frames 1");
		Assert.Contains("achievement iO.achExpand100Times 1", Host.SocialReports);
		Assert.Contains("achievement GOOGLE_PLAY_ACH_EXPAND_100_TIMES 100", Host.SocialReports);
		Assert.Equal(1, PlayerPrefs.GetInt("player-shrink-count"));

		// Entering the End trigger finishes the level, and the 260 frames let the completion play
		// out before the reports are read.
		s.Do("enter First Roll(Clone)/Player First Roll(Clone)/End", "frames 260");
		Assert.Contains("achievement iO.achCompleteTrial 1", Host.SocialReports);
		Assert.Contains("achievement GOOGLE_PLAY_ACH_COMPLETE_TRIAL 100", Host.SocialReports);
		Assert.Contains("achievement iO.achGetGold 1", Host.SocialReports);
		Assert.DoesNotContain("achievement iO.achLevelSet1 1", Host.SocialReports);
	}

	[Fact]
	public void Job10_LocalAchievementsAreWrittenReportedReadAndSavedInTheTester()
	{
		// The 200 frames give the social test scene time to sign in and send its own reports,
		// checked next.
		Session s = new Session("frames 200");
		// iO_SocialTest, after sign-in.
		Assert.Contains("achievement iO.achCompleteTrial 100", Host.SocialReports);
		Assert.Contains("score iO.level8 10000", Host.SocialReports);

		AchievementsTester tester = Session.Get<AchievementsTester>("AchievementsTester");
		// Counts only reports at exactly progress 50, so a resend of the same value would raise
		// the count.
		Func<int> reported = () => Host.SocialReports.Count(r => r == "achievement iO.achCompleteTrial 50");
		// Types 50 into the first text field (progress) and presses Write; the value is stored as
		// a float under "achievement-<id>".
		s.Do("type 1 50", "gui Write", "frames 2");
		Assert.Equal("achievement updated", tester.message);
		Assert.Equal(50f, PlayerPrefs.GetFloat("achievement-iO.achCompleteTrial"));
		int reports = reported();
		Assert.True(reports > 0);
		// Writing the unchanged value again adds no report, the same rule
		// LocalAchievementUpdateIsRaisedOnlyOnChange checks directly.
		s.Do("gui Write", "frames 2");
		Assert.Equal(reports, reported());

		// Progress must parse as a number and completed as a bool. A failed parse only sets the
		// error message, so the stored 50 stays.
		s.Do("type 1 abc", "gui Write", "frames 2");
		Assert.Equal("error: invalid parameter: progres", tester.message);
		s.Do("type 1 75", "type 2 maybe", "gui Write", "frames 2");
		Assert.Equal("error: invalid parameter: completed", tester.message);
		Assert.Equal(50f, PlayerPrefs.GetFloat("achievement-iO.achCompleteTrial"));

		// Read fills the fields from what was stored: progress 50 and completed False.
		s.Do("gui Read", "frames 2");
		Assert.Contains("textfield 50", Host.Drawn);
		Assert.Contains("textfield False", Host.Drawn);
		Assert.Contains("label achievement read", Host.Drawn);
		s.Do("gui Save", "frames 1");
		// Save writes the prefs out, so the key appears in the file on disk.
		Assert.Contains("achievement-iO.achCompleteTrial", File.ReadAllText(Host.PlayerPrefsFile));
	}

	[Fact]
	public void Job11_PacksLoadFromTheDataFolderAndUnlockingHidesTheDemo()
	{
		Session s = new Session("frames 60");
		// The Forest pack starts locked, and unlockAllContent being off rules out unlocking
		// everything at start-up.
		Assert.True(Session.Get<ContentPack>("Content/Forest").IsLocked);
		Assert.False(Session.Get<ReleaseProfile>("ReleaseManager").unlockAllContent);
		// A pack file in the persistent data folder is only picked up on the next start, hence the
		// Restart.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "bonus.pack"), "Bonus");

		string log = s.Restart("frames 60", "click UI/MainMenu/Play", "frames 5");
		Assert.DoesNotContain("Unlocking All Content", log);
		// Demo first, the locked Forest group with its label blanked by RingTitles, then the pack
		// loaded from the file.
		Assert.Equal(new[] { "Demo", "", "Bonus Levels 2" }, RingTitles());

		// A completed purchase unlocks the pack, hides the Demo collection and reports the buy
		// achievement to both services.
		Billing().CompleteTestPurchase("contentpack_Forest");
		Assert.False(Session.Get<ContentPack>("Content/Forest").IsLocked);
		Assert.True(Session.Get<LevelCollection>("Content/Demo/Demo").IsHidden);
		Assert.Contains("achievement iO.achBuyForest 1", Host.SocialReports);
		Assert.Contains("achievement GOOGLE_PLAY_ACH_BUY_LEVEL_PACK 100", Host.SocialReports);

		// After a restart the unlock holds without the purchase being replayed, and the hidden
		// Demo group leaves the ring.
		log = s.Restart("frames 60", "click UI/MainMenu/Play", "frames 5");
		Assert.DoesNotContain("Product: contentpack_Forest", log);
		Assert.Equal(new[] { "Dark Forest 1", "Bonus Levels 2" }, RingTitles());
	}

	[Fact]
	public void Job13_MusicFollowsMenusAndLevelsAndSoundsRollStopAndStayMuted()
	{
		Session s = new Session("joystick Pad", "frames 60");
		s.Do(openDemo);
		// "sounds" lists each playing source with its volume, pitch and loop flag.
		Assert.Contains("MusicManager: Menu Theme volume=0.6 pitch=1 loop=True", s.Do("frames 120", "sounds"));
		string sounds = s.Do(PlayFirstLevel, "frames 120", "sounds");
		Assert.Contains("MusicManager: Forest Theme volume=0.8", sounds);
		// The trailing space matches a volume of exactly 0, so the faded-out menu theme is told
		// apart from "volume=0.6".
		Assert.Contains("MusicManager: Menu Theme volume=0 ", sounds);
		Assert.NotNull(Session.Find("SFXManager(Clone)"));

		// Starting a roll plays rollStart on a temporary source; the loop only follows 40 frames
		// later.
		Assert.Contains("TempAudio: rollStart", s.Do("key D", "frames 5", "sounds"));
		Assert.Contains("SFXManager(Clone): rollLoop volume=1 ", s.Do("frames 40", "sounds"));	// its default volume
		// Pausing stops the roll loop.
		Assert.DoesNotContain("rollLoop", s.Do("pause on", "frames 2", "sounds"));

		// Toggling Music and Sound in the main menu mutes both. After the restart below, neither
		// the music nor the Play click's Confirm sound is listed, so both mutes outlast a restart.
		s.Restart("frames 60", "click UI/MainMenu/Music", "click UI/MainMenu/Sound", "frames 2");
		Assert.DoesNotContain("MusicManager", s.Do("sounds"));
		string after = s.Restart("frames 60", "click UI/MainMenu/Play", "frames 1", "sounds");
		Assert.DoesNotContain("MusicManager:", after);
		Assert.DoesNotContain("Confirm", after);
	}

	[Fact]
	public void Job14_LabelsMeshesAndStringsFollowTheLanguageKeptAcrossRestarts()
	{
		// Dutch is chosen while the group menu is open; the main menu is inactive at that moment.
		Session s = new Session("frames 60", "click UI/MainMenu/Play", "frames 5", "send LanguageManager ChangeLanguage nl", "frames 1");
		Assert.Equal("Terug", Label("UI/LevelGroupMenu/Back/Label"));
		// The store's Trial label keeps its English text, colour tag included.
		Assert.Equal("[ffffff]Trial\nPack", Label("UI/StoreMenu/Trial"));
		// The inactive main menu kept its English label, and shows Spelen only once it is opened
		// again.
		Assert.Equal("Play", Label("UI/MainMenu/Play/Label"));
		s.Do("click UI/LevelGroupMenu/Back", "frames 2");
		Assert.Equal("Spelen", Label("UI/MainMenu/Play/Label"));

		s.Do(openDemo);
		Assert.Equal("Spelen", Session.Get<TextMesh>("First Roll(Clone)/Sign").text);
		// A StringLocalizer added at run time, then a language change before it has translated
		// anything, must log no exception.
		StringLocalizer strings = Session.Find("LevelManager").AddComponent<StringLocalizer>();
		Assert.DoesNotContain("Exception", s.Do("frames 1", "send LanguageManager ChangeLanguage nl"));	// before its first use
		// A known key is translated; a string with no entry comes back unchanged.
		Assert.Equal("Terug", strings.TranslateString("Back"));
		Assert.Equal("Hello there", strings.TranslateString("Hello there"));

		s.Restart("frames 60");
		// The language is saved under "Language" and is applied again after the restart.
		Assert.Equal("nl", PlayerPrefs.GetString("Language"));
		Assert.Equal("Spelen", Label("UI/MainMenu/Play/Label"));
		Assert.Equal("Besturing", Label("UI/MainMenu/Controls/Label"));
		// The store, opened from the locked group in Dutch, keeps its exception label.
		s.Do("click UI/MainMenu/Play", "frames 15", "key RightArrow", "frames 1", "release RightArrow", "frames 30", "click UI/LevelGroupMenu/MainButton", "frames 1");
		Assert.Equal("[ffffff]Trial\nPack", Label("UI/StoreMenu/Trial"));
	}

	// ---- Rules the jobs rest on ---------------------------------------------------------------

	[Fact]
	public void CollectionLockHiddenAndProgressComeFromItsPacks()
	{
		// The session is only needed for the scene and PlayerPrefs; no steps run.
		new Session();
		LevelCollection collection = new GameObject("Collection").AddComponent<LevelCollection>();
		// With no packs and no levels, locked, hidden and completed are all true.
		Assert.True(collection.IsLocked);
		Assert.True(collection.IsHidden);
		Assert.True(collection.Completed);

		ContentPack locked = new GameObject("Locked").AddComponent<ContentPack>();
		// Sets the private default lock, which ResetLockStateToDefault returns to at the end of
		// the test.
		typeof(ContentPack).GetField("defaultLocked", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(locked, true);
		ContentPack open = new GameObject("Open").AddComponent<ContentPack>();
		collection.packs.Add(locked);
		Assert.True(collection.IsLocked);
		Assert.False(collection.IsHidden);
		// An open pack unlocks the collection: it stays locked only while every pack is locked.
		collection.packs.Add(open);
		Assert.False(collection.IsLocked);
		locked.Hide();
		Assert.False(collection.IsHidden);
		// Hidden likewise needs every pack hidden; one hidden pack out of two is not enough.
		open.Hide();
		Assert.True(collection.IsHidden);

		// One of two levels completed gives a Progress of 1, and the collection is not Completed.
		Level(collection, "A").Completed = true;
		Level(collection, "B");
		Assert.Equal(1, collection.Progress);
		Assert.False(collection.Completed);

		// An unlock without achievement id reports nothing; a reset falls back to the default lock.
		locked.IsLocked = false;
		Assert.False(locked.IsLocked);
		Assert.Empty(Host.SocialReports);
		locked.ResetLockStateToDefault();
		Assert.True(locked.IsLocked);
	}

	[Fact]
	public void AwardIsStoredByEnumNameAndAnyOtherStringThrows()
	{
		new Session();
		LevelInfo level = new LevelInfo();
		level.name = "X";
		// Until an award is stored, Award reads as None.
		Assert.Equal(LevelInfo.AwardType.None, level.Award);
		level.Award = LevelInfo.AwardType.Silver;
		// The award is stored as its enum name under "level-<name>-award".
		Assert.Equal("Silver", PlayerPrefs.GetString("level-X-award"));
		Assert.Equal(LevelInfo.AwardType.Silver, level.Award);
		PlayerPrefs.SetString("level-X-award", "Platinum");
		// A stored name outside the enum throws ArgumentException when Award is read.
		Assert.Throws<ArgumentException>(() => level.Award);
	}

	[Fact]
	public void LocalAchievementUpdateIsRaisedOnlyOnChange()
	{
		new Session();
		List<float> updates = new List<float>();
		Achievements.AchievementUpdateHandler handler = a => updates.Add(a.progress);
		Achievements.achievementUpdated += handler;
		try
		{
			// Progress 0 equals an achievement never set, so no update is raised.
			Achievements.UpdateAchievement(new LocalAchievement("t", 0));	// equals the unset value
			Achievements.UpdateAchievement(new LocalAchievement("t", 40));
			// The repeat at 40 changes nothing and raises nothing.
			Achievements.UpdateAchievement(new LocalAchievement("t", 40));
			// RestoreAchievement stores 100 without raising the event, so the update to 100 that
			// follows is no change either. Only 40 is ever reported.
			Achievements.RestoreAchievement(new LocalAchievement("t", 100));
			Achievements.UpdateAchievement(new LocalAchievement("t", 100));
			Assert.Equal(new[] { 40f }, updates);
			Assert.True(Achievements.LoadAchievement("t").completed);
		}
		finally
		{
			// achievementUpdated is static. Removing the handler in finally keeps it from staying
			// attached after a failed assertion.
			Achievements.achievementUpdated -= handler;
		}
	}

	[Fact]
	public void GrowAndShrinkCountsMatchExactlyAndMedalTotalsAreCumulative()
	{
		new Session("frames 60");
		AchievementManager manager = AchievementManager.GetInstance();
		// Only the exact counts 100 and 1000 report. 99, 101 and 999 send nothing, so a count that
		// passes the threshold without landing on it never reports.
		manager.OnPlayerGrow(99);
		manager.OnPlayerGrow(101);
		manager.OnPlayerShrink(999);
		Assert.Empty(Host.SocialReports);
		manager.OnPlayerGrow(100);
		manager.OnPlayerShrink(1000);
		Assert.Equal(new[] { "achievement iO.achExpand100Times 1", "achievement GOOGLE_PLAY_ACH_EXPAND_100_TIMES 100",
			"achievement iO.achShrink1000Times 1", "achievement GOOGLE_PLAY_ACH_SHRINK_1000_TIMES 100" }, Host.SocialReports);

		// Five gold and five silver: ten toward silver and bronze, but only five gold.
		Host.SocialReports.Clear();
		LevelCollection forest = Session.Get<LevelCollection>("Content/Forest/Dark Forest 1");
		// Five gold and five silver: a gold also counts as silver and bronze, giving 10 toward
		// both, but the gold count is only 5. The ten-gold and 25-medal achievements stay
		// unreported.
		for (int i = 0; i < 5; i++)
		{
			Level(forest, "Gold " + i).Award = LevelInfo.AwardType.Gold;
			Level(forest, "Silver " + i).Award = LevelInfo.AwardType.Silver;
		}
		// The completion callback is invoked directly with null to recount the medals without
		// playing a level.
		LevelManager.Instance.onLevelCompletedCallback(null);
		Assert.Contains("achievement iO.ach10Silver 1", Host.SocialReports);
		Assert.Contains("achievement iO.ach10BronzeMedals 1", Host.SocialReports);
		Assert.Contains("achievement iO.achGetGold 1", Host.SocialReports);
		Assert.DoesNotContain("achievement iO.ach10Gold 1", Host.SocialReports);
		Assert.DoesNotContain("achievement iO.ach25Medals 1", Host.SocialReports);
	}

	[Fact]
	public void StoreOffersLockedPacksAndIgnoresUnpaidAndForeignPurchases()
	{
		new Session("frames 60");
		GameStore store = GameStore.Instance;
		ContentPack forest = Session.Get<ContentPack>("Content/Forest");
		// A pack's product id is "contentpack_" followed by the pack's name.
		Assert.Equal("contentpack_Forest", store.GetProductID(forest));
		// Only the locked pack is offered for sale.
		Assert.Equal(new[] { "contentpack_Forest" }, store.GetAvailableProducts().Keys);

		List<string> bought = new List<string>();
		string failure = null;
		store.PurchaseSuccesfulEvent += p => bought.Add(p.productID);
		store.PurchaseFailedEvent += e => failure = e;
		// An unpaid purchase ends in the failed event, not the success one.
		store.PurchaseProduct("contentpack_Forest");
		Assert.NotNull(failure);
		// Purchases of another product or of an unknown pack still raise the success event, but
		// they unlock nothing.
		Billing().CompleteTestPurchase("other_Forest");
		Billing().CompleteTestPurchase("contentpack_Nowhere");
		Assert.True(forest.IsLocked);
		Assert.Equal(new[] { "other_Forest", "contentpack_Nowhere" }, bought);
	}

	[Fact]
	public void PlaylistPlaysEveryTrackOncePerPassAndMuteHoldsTheNextTrack()
	{
		Session s = new Session("frames 60");
		MusicManager music = MusicManager.Instance;
		// With no fade time, each track change finishes within the next frame.
		music.fadeDuration = 0;
		// Single throws unless exactly one source is playing with volume above 0, so this also
		// checks that no two tracks overlap.
		Func<AudioSource> current = () => music.GetComponents<AudioSource>().Single(a => a.isPlaying && a.volume > 0);

		List<string> pass = new List<string> { current().clip.name };	// autoPlay's track
		s.Do("send MusicManager PlayNextTrack", "frames 1");
		pass.Add(current().clip.name);
		s.Do("send MusicManager PlayNextTrack", "frames 1");
		pass.Add(current().clip.name);
		// Sorted, the three tracks of one pass are each present once.
		Assert.Equal(new[] { "Forest Theme", "Menu Theme", "Push Theme" }, pass.OrderBy(n => n));
		// A fair shuffle may leave a track where it was: among many shuffles of three, one does.
		MethodInfo shuffle = typeof(MusicManager).GetMethod("Shuffle", BindingFlags.NonPublic | BindingFlags.Instance);
		// Of the six orders of three items, four keep at least one item in place. Across 100
		// shuffles, at least one such order is expected.
		Assert.Contains(Enumerable.Range(0, 100), i =>
		{
			List<int> order = new List<int> { 0, 1, 2 };
			shuffle.Invoke(music, new object[] { order });
			return order.Where((track, index) => track == index).Any();
		});

		AudioSource playing = current();
		// Playing the track already playing keeps the same source instead of starting a second
		// one.
		music.Play(playing.clip);	// the same track: no cross-fade
		Assert.Same(playing, current());

		music.Mute = true;
		AudioClip other = new AudioClip("Other", 60);
		// While muted, Play starts no source but keeps the clip. Unmuting starts it at the default
		// volume of 0.5, since the clip is not in the music collection.
		music.Play(other);
		Assert.DoesNotContain(music.GetComponents<AudioSource>(), a => a.isPlaying);
		music.Mute = false;
		Assert.Equal("Other", current().clip.name);
		Assert.Equal(0.5f, current().volume);	// not in the collection: the default volume
	}

	[Fact]
	public void SoundLoopsPlayOnceStopAndAreCutWhileTheLevelIsPaused()
	{
		Session s = new Session("frames 60");
		s.Do(openDemo);
		s.Do(PlayFirstLevel, "frames 2");
		SFXManager sfx = SFXManager.Instance;
		Func<string, AudioSource[]> sources = n => sfx.GetComponents<AudioSource>().Where(a => a.clip != null && a.clip.name == n && a.isPlaying).ToArray();

		// A second PlaySound of a sound already playing starts no second source, and the one
		// source loops.
		sfx.PlaySound("Rotor");
		sfx.PlaySound("Rotor");
		Assert.True(Assert.Single(sources("Rotor")).loop);
		// Stopping removes it from the playing sources.
		sfx.StopSound("Rotor");
		Assert.Empty(sources("Rotor"));

		sfx.PlaySound("Elevator");
		// Pausing the level stops the playing Elevator sound.
		s.Do("pause on", "frames 1");
		Assert.Empty(sources("Elevator"));
		sfx.PlaySound("Elevator");	// started during the pause: cut on the next frame
		s.Do("frames 1");
		Assert.Empty(sources("Elevator"));
		Assert.DoesNotContain(sfx.GetComponents<AudioSource>(), a => a.clip != null && a.clip.name == "Elevator");	// and removed
	}

	[Fact]
	public void KeyParserSwitchesOnlyToADifferentSavedLanguageAndSavesTheCurrentOne()
	{
		new Session("frames 60");
		KeyParser parser = KeyParser.GetInstance();
		LanguageManager languages = LanguageManager.Instance;
		int changes = 0;
		languages.OnChangeLanguage += m => changes++;

		// With no saved language, English stays loaded and no change event is raised.
		parser.LoadLanguage();	// nothing saved: English, already loaded
		Assert.Equal(0, changes);
		PlayerPrefs.SetString("Language", "nl");
		// A saved language different from the loaded one triggers the switch.
		parser.LoadLanguage();
		Assert.Equal("nl", languages.CurrentlyLoadedCulture.languageCode);

		languages.ChangeLanguage("en");
		// SaveLanguage writes the current language to PlayerPrefs and also makes it the default
		// language.
		parser.SaveLanguage();
		Assert.Equal("en", PlayerPrefs.GetString("Language"));
		Assert.Equal("en", languages.defaultLanguage);
	}
}
