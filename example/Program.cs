// The engine player's part: loads "Main Menu", then acts on each typed line and runs one frame.
using System;
using System.Linq;
using UnityEngine;

public static class Program {

	public static void Main () {
		Scenes.Register ();
		Load ("Main Menu");
		string line;
		while ((line = Console.ReadLine ()) != null) Do (line);
	}

	public static void Load (string scene) {
		// LoadLevel only records the scene as pending. The frame right after it clears the old
		// objects, builds the new scene and runs its Start methods.
		Application.LoadLevel (scene);
		Engine.Frame ();
	}

	// The typed lines are described in README.md.
	public static void Do (string line) {
		// Splitting on single spaces means doubled spaces give empty words. The show check
		// compares the untrimmed line.
		string[] word = line.Trim ().Split (' ');
		float seconds;
		if (line == "show") {
			Show ();
		} else if (word.Length == 2 && word [0] == "wait" && float.TryParse (word [1], out seconds)) {
			// Seconds become whole frames: wait 2 gives Math.Round(2 / 0.02) = 100 frames, and the
			// frame at the end of Do makes 101, or 2.02 seconds.
			for (int frames = (int)Math.Round (seconds / Engine.frameSeconds); frames > 0; frames--) Engine.Frame ();
		} else if (word.Length == 2 && word [0] == "hit") {
			GameObject other = Found (word [1]), car = Found ("Car");
			if (other != null && car != null) car.SendMessage ("OnCollisionEnter", new Collision { gameObject = other });
		} else if (word.Length == 2 || word.Length == 3) {
			GameObject target = Found (word [0]);
			// The first word names an active object and the second a method. A third word goes in
			// as a string argument, otherwise null.
			if (target != null) target.SendMessage (word [1], word.Length == 3 ? word [2] : null);
		} else {
			Console.WriteLine ("unknown command: " + line);
		}
		// Every line, even an unknown one, runs one frame, so a load or Start that a message
		// causes happens before the next line.
		Engine.Frame ();
	}

	static GameObject Found (string name) {
		GameObject found = GameObject.Find (name);
		if (found == null) Console.WriteLine ("no active object named " + name);
		return found;
	}

	static void Show () {
		foreach (GameObject o in Engine.objects.Where (o => o.activeSelf)) {
			string shown = o.name;
			if (!o.transform.position.Equals (new Vector3 ())) shown += " at " + o.transform.position;
			if (!o.transform.rotation.Equals (new Quaternion ())) shown += " facing " + o.transform.rotation.eulerAngles;
			UILabel label = o.GetComponent<UILabel> ();
			if (label != null) shown += " text \"" + label.text + "\"";
			UIButton button = o.GetComponent<UIButton> ();
			if (button != null && button.normalSprite != null) shown += " sprite " + button.normalSprite;
			if (o.collider != null && !o.collider.enabled) shown += " [collider off]";
			Console.WriteLine (shown);
		}
	}
}
