/*
 * Drives the example game through Program and Engine, then checks scene objects, prefs and logged
 * lines. Each test gets a new instance, and its constructor wipes prefs and resets time scale, ad
 * and billing flags. It also registers the scenes again and points Console at the instance's log,
 * so lines from Debug.Log can be counted. Most tests begin by loading a scene, whose first frame
 * clears the objects left by the test before.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameTests {
	/// <summary>
	/// Holds everything written to Console during one test. Logged counts its lines.
	/// </summary>
	StringWriter log = new StringWriter ();

	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Advertisement.isInitialized = false;
		GameBillingManagerExample.answerPaid = false;
		// Register also restores Engine.build, which one test replaces.
		Scenes.Register ();
		System.Console.SetOut (log);
	}

	/// <summary>
	/// A tap goes through Program.Do, so it also runs one frame.
	/// </summary>
	static void Tap (string method) { Program.Do ("GameManager " + method); }

	static void Level (int level) {
		// The pref is set before the load's frame runs Start, which then sees the chosen level.
		PlayerPrefs.SetInt ("currentLevel", level);
		Program.Load ("Limoooo Scene");
	}

	/// <summary>
	/// This scans Engine.objects directly, so it finds inactive objects too, unlike Find. It throws
	/// if no object has the name.
	/// </summary>
	static GameObject Obj (string name) { return Engine.objects.First (o => o.name == name); }
	static bool On (string name) { return Obj (name).activeSelf; }
	static bool Tappable (string name) { return Obj (name).collider.enabled; }
	static int Pref (string key) { return PlayerPrefs.GetInt (key); }
	static string Text (string name) { return Obj (name).GetComponent<UILabel> ().text; }
	static bool Driving () { return Obj ("Car").GetComponent<CarControllerV2> ().canControl; }
	static GameManager Game { get { return Obj ("GameManager").GetComponent<GameManager> (); } }
	int Logged (string text) { return log.ToString ().Split ('\n').Count (l => l.Contains (text)); }

	[Fact]
	public void MenuStartHidesRemoveAdsWhenAdsAreOffAndAWipeBringsBackTheFirstRunDefaults () {
		PlayerPrefs.SetInt ("showAds", 0);
		PlayerPrefs.SetInt ("levelsUnlocked", 3);
		Program.Load ("Main Menu");
		Assert.False (On ("btnRemoveAds"));
		// The replaced build runs inside the load's frame before Start, so GUIManager already has
		// DeletePreferences set when it starts.
		Engine.build = scene => { Scenes.Build (scene); Obj ("GUIManager").GetComponent<GUIManager> ().DeletePreferences = true; };
		Program.Load ("Main Menu");
		Assert.Equal (new[] { 1, 1, 1 }, new[] { Pref ("showAds"), Pref ("levelsUnlocked"), Pref ("currentLevel") });
		Assert.True (On ("MainMenuScreen") && On ("btnRemoveAds") && !On ("LevelSelectScreen"));
	}

	[Fact]
	public void PlayOpensTheLevelPickerWithSpritesFromClearedLevels () {
		PlayerPrefs.SetInt ("isLevelCleared2", 1);
		Program.Load ("Main Menu");
		Program.Do ("GUIManager ShowLevelSelectScreen");
		Assert.True (On ("LevelSelectScreen") && !On ("MainMenuScreen"));
		string[] sprites = Enumerable.Range (1, 3).Select (n => Obj ("BtnLevel" + n).GetComponent<UIButton> ().normalSprite).ToArray ();
		Assert.Equal (new[] { "unlocked", "unlocked", "locked" }, sprites);
	}

	[Fact]
	public void PickingAnOpenLevelLoadsItAndALockedOneDoesNothing () {
		PlayerPrefs.SetInt ("isLevelCleared2", 1);
		Program.Load ("Main Menu");
		Program.Do ("GUIManager ShowLevelSelectScreen");
		GameObject picker = GameObject.Find ("LevelSelectScreen");
		// This sends the message directly, with no frame, so no pending load should appear until
		// Engine.Frame is called below.
		picker.SendMessage ("levelClicked", "BtnLevel3");
		Assert.True (!On ("Loader") && Tappable ("BtnLevel3") && Engine.pending == null);
		picker.SendMessage ("levelClicked", "BtnLevel2");
		Assert.True (On ("Loader") && !Tappable ("BtnLevel1") && !Tappable ("BtnLevel2") && !Tappable ("BtnLevel3"));
		Assert.Equal (2, Pref ("currentLevel"));
		// This frame applies the load that the open level requested.
		Engine.Frame ();
		Assert.Equal ("Limoooo Scene", Engine.loaded);
	}

	[Fact]
	public void RemoveAdsInTheMenuFailsUnpaidAndHidesTheButtonWhenPaid () {
		Program.Load ("Main Menu");
		Program.Do ("GUIManager btnRemoveAdsClicked");
		// Unpaid, the billing class answers OnPurchaseFail, so nothing may change.
		Assert.Equal (1, Logged ("billing: buying"));
		Assert.True (Tappable ("btnPlay") && Tappable ("btnRemoveAds") && On ("btnRemoveAds") && !On ("Loader"));
		Assert.Equal (1, Pref ("showAds"));
		GameBillingManagerExample.answerPaid = true;
		Program.Do ("GUIManager btnRemoveAdsClicked");
		Assert.Equal (0, Pref ("showAds"));
		Assert.True (Tappable ("btnPlay") && !On ("btnRemoveAds") && !On ("Loader"));
	}

	[Fact]
	public void LevelStartPlacesTheCarShowsTheSlotAndAnAdAfterTenSeconds () {
		Level (3);
		Assert.True (On ("Camera1") && On ("ParkingSlot3") && !On ("Camera2") && !On ("ParkingSlot1") && !On ("ParkingSlot2"));
		Assert.Equal (Obj ("Launch3").transform.position, Obj ("Car").transform.position);
		Assert.Equal (Obj ("Launch3").transform.rotation, Obj ("Car").transform.rotation);
		// Arrow stays at the origin, and facing (30, 0, 30) gives a LookAt yaw of atan2(30, 30) =
		// 45 degrees.
		Assert.Equal (45f, Obj ("Arrow").transform.rotation.eulerAngles.y, 3);
		Assert.Equal (60f, Game.timeLeft, 1);
		// Round(10.1 / 0.02) = 505 frames plus the closing frame makes 10.12 seconds, just past
		// ten.
		Program.Do ("wait 10.1");
		Assert.Equal (1, Logged ("Unity ad shown"));
	}

	[Fact]
	public void CountdownShowsTimeLeftStandsStillWhilePausedAndEndsOnce () {
		Level (1);
		Program.Do ("wait 2");
		// 101 frames take 2.02 seconds: 30 - 2.02 = 27.98 left, shown as 00:27.
		Assert.Equal ("00:27", Text ("lblTimeLeft"));
		Tap ("btnPauseClicked");
		float paused = Game.timeLeft;
		// Paused, timeScale is 0, so deltaTime is 0 and timeLeft cannot fall.
		Program.Do ("wait 5");
		Assert.Equal (paused, Game.timeLeft);
		Tap ("btnResumeClicked");
		// The resume frame plus 1,451 frames from wait 29 use 29.04 seconds, more than the 27.98
		// left.
		Program.Do ("wait 29");
		Assert.True (On ("FailScreenPanel") && Text ("lblGameOverReason") == "Time Finished" && Text ("lblTimeLeft") == "00:00");
		int ads = Logged ("Unity ad shown");
		// Two more seconds after the end must not show a second ad.
		Program.Do ("wait 2");
		Assert.Equal (ads, Logged ("Unity ad shown"));
	}

	[Fact]
	public void TimerShowsMinutesAndSecondsWithTwoDigits () {
		Level (1);
		Game.timeLeft = 605.7f;
		// One frame takes 605.7 down to 605.68, which is 10 minutes and 5 seconds.
		Engine.Frame ();
		Assert.Equal ("10:05", Text ("lblTimeLeft"));
	}

	[Fact]
	public void CrashingIntoAWallFailsTheLevelButRoadAndParkAreaDoNot () {
		Level (1);
		// Objects tagged road or Park Area must not end the level.
		Program.Do ("hit Road");
		Program.Do ("hit ParkingSlot1");
		Assert.False (On ("FailScreenPanel"));
		Program.Do ("hit Wall");
		Assert.True (On ("FailScreenPanel") && Text ("lblGameOverReason") == "Crashed and Scratched");
		Assert.False (Driving () || Tappable ("btnPause"));
	}

	[Fact]
	public void ParkingTheHighestLevelUnlocksTheNextAndShowsTheCompleteScreen () {
		Program.Load ("Main Menu");
		Level (1);
		Tap ("Parked");
		Assert.Equal (new[] { 1, 2, 2 }, new[] { Pref ("isLevelCleared2"), Pref ("levelsUnlocked"), Pref ("currentLevel") });
		Assert.True (On ("CompleteScreenPanel") && !Driving ());
	}

	[Fact]
	public void ParkingAReplayedLevelMovesOnlyCurrentLevel () {
		PlayerPrefs.SetInt ("levelsUnlocked", 3);
		Level (1);
		Tap ("Parked");
		Assert.Equal (new[] { 3, 2 }, new[] { Pref ("levelsUnlocked"), Pref ("currentLevel") });
	}

	[Fact]
	public void CrashOrTimeOutAfterParkingLeavesTheCompleteScreen () {
		Level (1);
		Tap ("Parked");
		Program.Do ("hit Wall");
		// Once parked, a crash and a finished timer must both leave the complete screen in place.
		Game.timeLeft = 0;
		Program.Do ("wait 1");
		Assert.True (On ("CompleteScreenPanel") && !On ("FailScreenPanel"));
	}

	[Fact]
	public void PauseShowsAnAdOrElseTheGoogleOneAndStopsTimeAndResumeUndoesIt () {
		Level (1);
		Tap ("btnPauseClicked");
		Assert.True (Logged ("Unity ad shown") == 1 && On ("PausePanel") && Time.timeScale == 0 && !Tappable ("btnPause"));
		Tap ("btnResumeClicked");
		Assert.True (Logged ("Unity ad shown") == 1 && !On ("PausePanel") && Time.timeScale == 1 && Tappable ("btnPause"));
		// With Advertisement uninitialized, isReady returns false, so pausing should fall back to
		// the Google interstitial.
		Advertisement.isInitialized = false;
		Tap ("btnPauseClicked");
		Assert.Equal (1, Logged ("Google interstitial shown"));
	}

	[Fact]
	public void RestartLoadsTheCurrentLevelAnewWithTimeRunning () {
		Level (2);
		// A reload builds new objects, so a different GameManager proves the level was loaded
		// again.
		GameManager before = Game;
		Tap ("btnPauseClicked");
		Tap ("btnRestartClicked");
		Assert.True (before != Game && Time.timeScale == 1 && On ("ParkingSlot2"));
	}

	[Fact]
	public void BackToLevelsOpensThePickerOnceWithTimeRunning () {
		Level (1);
		Tap ("btnPauseClicked");
		Tap ("btnLevelsClicked");
		Assert.True (Engine.loaded == "Main Menu" && Time.timeScale == 1 && On ("LevelSelectScreen") && !On ("MainMenuScreen"));
		// A plain load of the menu must show the main screen again, so the picker opened only that
		// once.
		Program.Load ("Main Menu");
		Assert.True (On ("MainMenuScreen") && !On ("LevelSelectScreen"));
	}

	[Fact]
	public void NextCameraShowsOneAngleAndWraps () {
		Level (1);
		Tap ("NextCamera");
		Assert.True (On ("Camera2") && !On ("Camera1"));
		Tap ("NextCamera");
		Assert.True (On ("Camera1") && !On ("Camera2"));
	}

	[Fact]
	public void RemoveAdsInALevelFailsUnpaidAndWhenPaidHidesAllThreeAndEveryAd () {
		Level (1);
		Tap ("btnRemoveAdsClicked");
		Assert.True (Tappable ("btnResume") && Tappable ("btnLevels") && Tappable ("btnRestart") && !On ("Loader"));
		Assert.Equal (1, Pref ("showAds"));
		GameBillingManagerExample.answerPaid = true;
		Tap ("btnRemoveAdsClicked");
		Assert.Equal (0, Pref ("showAds"));
		Assert.False (On ("btnRemoveAds1") || On ("btnRemoveAds2") || On ("btnRemoveAds3") || On ("Loader"));
		Assert.Equal (1, Logged ("Google ads hidden"));
		Tap ("btnRestartClicked");
		// Eleven seconds passes the ten-second ad point. " shown" matches both "Unity ad shown"
		// and "Google interstitial shown", so neither kind of ad may appear.
		Program.Do ("wait 11");
		Tap ("btnPauseClicked");
		Assert.False (On ("btnRemoveAds1") || On ("btnRemoveAds2") || On ("btnRemoveAds3"));
		Assert.Equal (0, Logged (" shown"));
	}
}
