// The scene files' part: each scene's objects, with public fields wired as the inspector would.
using UnityEngine;

public static class Scenes {

	public static void Register () {
		// The order sets the build indices: Main Menu is 0 and the level scene is 1, as
		// LoadLevel(int) and loadedLevel use them.
		Engine.scenes = new[] { "Main Menu", "Limoooo Scene" };
		Engine.build = Build;
	}

	public static void Build (string scene) {
		// Any name other than Main Menu builds the level scene.
		if (scene == "Main Menu") MainMenu ();
		else Level ();
	}

	static GameObject Button (string name) {
		GameObject button = new GameObject (name);
		// Buttons get a collider, whose enabled flag is how scripts and tests turn tapping on and
		// off.
		button.collider = new Collider ();
		return button;
	}

	static GameObject Hidden (string name) {
		GameObject hidden = new GameObject (name);
		// Inactive objects are skipped by Find and by the frame's Start and Update until something
		// activates them.
		hidden.SetActive (false);
		return hidden;
	}

	static void MainMenu () {
		GUIManager gui = new GameObject ("GUIManager").AddComponent<GUIManager> ();
		gui.MainMenuScreen = new GameObject ("MainMenuScreen");
		gui.LevelSelectScreen = Hidden ("LevelSelectScreen");
		// The picker sits on the hidden LevelSelectScreen, so its Start waits until that screen is
		// shown.
		LevelManager picker = gui.LevelSelectScreen.AddComponent<LevelManager> ();
		gui.btnPlay = Button ("btnPlay");
		gui.btnRemoveAds = Button ("btnRemoveAds");
		// Both fields refer to one array, so filling the three level buttons fills each.
		picker.btnLevels = picker.buttons = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			picker.btnLevels [i] = Button ("BtnLevel" + (i + 1));
			picker.btnLevels [i].AddComponent<UIButton> ();
		}
		// The menu manager and the picker share one Loader object.
		picker.loader = gui.loader = Hidden ("Loader");
	}

	static void Level () {
		GameObject car = new GameObject ("Car");
		car.tag = "car";
		car.AddComponent<CarControllerV2> ();
		car.AddComponent<GameEndCollision> ();
		GameManager game = new GameObject ("GameManager").AddComponent<GameManager> ();
		// There is one entry per level, so level 3 starts with 60 seconds, as a test expects.
		game.LevelTimes = new int[] { 30, 45, 60 };
		game.CarLaunchPositions = new Transform[3];
		game.ParkingSlots = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			Transform launch = game.CarLaunchPositions [i] = new GameObject ("Launch" + (i + 1)).transform;
			// For i = 2, Launch3 sits at (20, 0, -20) with yaw 60, and ParkingSlot3 sits at (30,
			// 0, 30).
			launch.position = new Vector3 (10 * i, 0, -20);
			launch.rotation = Quaternion.Euler (0, 30 * i, 0);
			game.ParkingSlots [i] = new GameObject ("ParkingSlot" + (i + 1));
			game.ParkingSlots [i].tag = "Park Area";
			game.ParkingSlots [i].transform.position = new Vector3 (20 * i - 10, 0, 30);
		}
		game.CameraAngles = new GameObject[] { new GameObject ("Camera1"), new GameObject ("Camera2") };
		game.Arrow = new GameObject ("Arrow");
		game.Arrow.AddComponent<LookAtFunc> ();
		game.lblTimeLeft = new GameObject ("lblTimeLeft").AddComponent<UILabel> ();
		game.lblGameOverReason = new GameObject ("lblGameOverReason").AddComponent<UILabel> ();
		// btnPause holds the UIButton component rather than its object. Its collider is still
		// reachable through that object.
		game.btnPause = Button ("btnPause").AddComponent<UIButton> ();
		game.btnResume = Button ("btnResume");
		game.btnRestart = Button ("btnRestart");
		game.btnLevels = Button ("btnLevels");
		game.btnRemoveAds1 = Button ("btnRemoveAds1");
		game.btnRemoveAds2 = Button ("btnRemoveAds2");
		game.btnRemoveAds3 = Button ("btnRemoveAds3");
		game.PausePanel = Hidden ("PausePanel");
		game.FailScreenPanel = Hidden ("FailScreenPanel");
		game.CompleteScreenPanel = Hidden ("CompleteScreenPanel");
		game.loader = Hidden ("Loader");
		// Only the road, the parking slots and the car get tags; Wall has none.
		new GameObject ("Road").tag = "road";
		new GameObject ("Wall");
		new GameObject ("AndroidGoogleAds").AddComponent<AndroidGoogleAdsExample> ();
	}
}
