// The engine's part for the game's scripts on the stand-in: builds each scene's objects as its scene file
// would, runs frames, delivers touches and clicks, and plays the game through once.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
	public const float Frame = 1 / 60f;
	/// <summary>
	/// Build replaces this on every scene load except Demo; Main and the tests press buttons
	/// through it.
	/// </summary>
	public static CanvasController canvas;
	/// <summary>
	/// Set when a level is built; limb is the hero's RightHand child carrying CollisionWithCars,
	/// and every limb touch is sent from it.
	/// </summary>
	public static GameObject hero, limb;
	/// <summary>
	/// stopPoints is empty outside Level1, so Run's stop loop does nothing there; atStops[i] is
	/// what the limb meets after stop i.
	/// </summary>
	static GameObject[] stopPoints = new GameObject[0], atStops;
	/// <summary>
	/// Whether the hero was near each stop in the previous frame, so a stop fires once on entry and
	/// not on every frame it is stood on.
	/// </summary>
	static bool[] inside;
	/// <summary>
	/// Set in the frame the hero enters a stop and delivered after the next Engine.Frame, then
	/// cleared; a null entry sends nothing.
	/// </summary>
	static GameObject nextTouch;

	public static void Main () {
		// Must be set before the first LoadScene, which calls it at once.
		SceneManager.build = Build;
		SceneManager.LoadScene ("MainMenu");
		// The first frame runs the menu's deferred Awake and Start; the tests see the rate-us
		// panel move from its built y of 140 to 0 within these 0.3 s.
		Run (0.3f);
		Say ("sleep timeout " + Screen.sleepTimeout + ", music on " + Music () + ", exit panel " + Shown ("ExitPanel") + ", rate-us panel " + Shown ("RateUsPanel") + " at y " + canvas.rateUspanel.transform.localPosition.y);
		Say ("Rate Later");
		canvas.RateLaterButton ();
		Say ("rate-us panel " + Shown ("RateUsPanel"));
		Say ("More Apps");
		canvas.MoreApps ();
		Say ("Rate Us");
		canvas.FeedBack ();
		Say ("Level 2 button with CountCheck " + PlayerPrefs.GetInt ("CountCheck"));
		canvas.LoadLevel2 ();
		Run (0.1f);
		Say ("music on " + Music () + ", pause panel " + Shown ("PausePanel") + ", TextBetween " + Shown ("TextBetween"));
		Say ("Pause");
		canvas.PauseButtonPressed ();
		Say ("pause panel " + Shown ("PausePanel") + ", timeScale " + Time.timeScale);
		Say ("Home");
		canvas.HomeButtonPressed ();
		Run (0.1f);
		Say ("timeScale " + Time.timeScale + ", rate-us panel " + Shown ("RateUsPanel"));
		Say ("Level 1 button: the tutorial runs by itself");
		canvas.LoadLevel1 ();
		Run (2.2f);
		Say ("hero walks: at " + hero.transform.position + ", step sound " + hero.GetComponent<AudioSource> ().isPlaying + ", Button1 scale " + GameObject.Find ("Button1").transform.localScale.x);
		// After 17.2 s in Level1 the hero has passed all four stops, but the tutorial has not yet
		// loaded Level2, so its objects can still be found.
		Run (15);
		Say ("civil car velocity " + GameObject.Find ("CivilCar").GetComponent<Rigidbody> ().velocity + ", target car gone " + !GameObject.Find ("TargetCar") + ", building gone " + !GameObject.Find ("Building"));
		Say ("ground crack tilted " + GameObject.Find ("GroundCrack(Clone)").transform.eulerAngles.x + ", hero turned to " + hero.transform.eulerAngles.y + ", level3Check " + EnemyController.level3Check + ", message " + Shown ("Message"));
		// The tutorial loads Level2 within these 2 s; hitCount is static and Build leaves it
		// alone, so the tutorial's hit carries over.
		Run (2);
		Say ("ten armed hits on the target car; the tutorial's hit still counts: " + DestroyThritySecondCar.hitCount);
		for (int i = 0; i < 10; i++) {
			// Set again each time because an armed hit on a car clears the flag.
			CollisionWithCars.addForceCheck = true;
			Touch (limb, GameObject.Find ("TargetCarBody"));
			Run (Frame);
		}
		Say ("TextBetween " + Shown ("TextBetween") + ", timeScale " + Time.timeScale + ", hit count " + DestroyThritySecondCar.hitCount);
		Say ("Resume");
		canvas.ResumeButtonPressed ();
		Run (4.5f);
		Say ("target car gone " + !GameObject.Find ("TargetCar") + ", its explosion at " + GameObject.Find ("CarExplosion(Clone)").transform.position);
		Say ("Pause");
		canvas.PauseButtonPressed ();
		Say ("Restart");
		canvas.RestartButtonPressed ();
		Run (0.1f);
		Say ("timeScale " + Time.timeScale);
		Say ("Pause");
		canvas.PauseButtonPressed ();
		Say ("Home");
		canvas.HomeButtonPressed ();
		Run (0.1f);
		Say ("Exit");
		canvas.ExitButtonPressed ();
		Say ("exit panel " + Shown ("ExitPanel"));
		Say ("No");
		canvas.ExitNo ();
		Say ("exit panel " + Shown ("ExitPanel"));
		Say ("Exit");
		canvas.ExitButtonPressed ();
		Say ("Yes");
		canvas.ExitYes ();
		Say ("the explosion demo");
		SceneManager.LoadScene ("Demo");
		Run (Frame);
		Say ("click at the top button on the left edge");
		Engine.Frame (Frame, new Vector3 (15, 15, 0));
		Say ("click at the top button on the right edge");
		Engine.Frame (Frame, new Vector3 (Screen.width - 115, 15, 0));
		Say ("spawned at " + GameObject.Find ("Explosion(Clone)").transform.position + " and " + GameObject.Find ("Fireball(Clone)").transform.position);
	}

	// Builds the objects of a scene that the scripts look up or bind, as the scene file would.
	public static void Build (string scene) {
		Say ("scene " + scene);
		// Cleared on each load so Run never reads the stops of an earlier Level1 that LoadScene
		// destroyed; only Level1 fills it again.
		stopPoints = new GameObject[0];
		if (scene == "Demo") {
			// Returns before the canvas is built, so canvas still holds the previous scene's
			// controller.
			new GameObject ("Demo").AddComponent<demoGUI> ().explosions = new[] { Prefab ("Explosion"), Prefab ("Fireball"), Prefab ("Smoke") };
			return;
		}
		new GameObject ("BackGroundSound").AddComponent<AudioSource> ();
		var ui = new GameObject ("Canvas");
		ui.AddComponent<AudioSource> ();
		canvas = ui.AddComponent<CanvasController> ();
		canvas.buttonClick = new AudioClip ();
		if (scene == "MainMenu") {
			canvas.exitPanel = new GameObject ("ExitPanel");
			canvas.rateUspanel = UI ("RateUsPanel");
			canvas.rateUspanel.transform.localPosition = new Vector3 (0, 140, 0);
			var ga = new GameObject ("GA");
			ga.AddComponent<GA> ().ga = ga.AddComponent<GoogleAnalyticsV3> ();
			return;
		}
		canvas.pausePanel = new GameObject ("PausePanel");
		new GameObject ("TextBetween");
		new GameObject ("Spawning Points");
		hero = new GameObject ("Robot");
		hero.AddComponent<Animator> ();
		hero.AddComponent<EnemyAnimatorController> ();
		limb = Part ("RightHand", hero);
		var hit = limb.AddComponent<CollisionWithCars> ();
		hit.sparksWhenHit = Prefab ("Sparks");
		hit.buildingSound = new AudioClip ();
		hit.groundSound = new AudioClip ();
		var targetCar = new GameObject ("TargetCar");
		targetCar.tag = "ThirtySecondCar1";
		targetCar.transform.position = new Vector3 (2, 0, 16);
		targetCar.AddComponent<Rigidbody> ();
		targetCar.AddComponent<DestroyThritySecondCar> ().explosion = Prefab ("CarExplosion");
		var body = Part ("TargetCarBody", targetCar);
		if (scene != "Level1") return;

		// The order of these AddComponent calls does not affect lookups in Awake or Start, because
		// the engine runs those at the next frame.
		var auto = hero.AddComponent<AutoControlCharacter> ();
		hero.AddComponent<AudioSource> ();
		hero.AddComponent<CharacterController> ();
		auto.clip = new AudioClip ();
		auto.text = new GameObject ("Message");
		auto.button1 = UI ("Button1");
		auto.button2 = UI ("Button2");
		auto.button3 = UI ("Button3");
		auto.button4 = UI ("Button4");
		auto.groundDestruction = Prefab ("GroundDestruction");
		auto.groundCrack = Prefab ("GroundCrack");
		var civil = new GameObject ("CivilCars");
		civil.tag = "civil";
		var civilCar = Part ("CivilCar", civil);
		civilCar.AddComponent<Rigidbody> ();
		var building = Part ("Building", null);
		building.tag = "DestBuild";
		building.transform.position = new Vector3 (2, 0, 24);
		building.AddComponent<ClickOrTapToExplode> ().explosion = Prefab ("BuildingExplosion");
		stopPoints = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			stopPoints[i] = Part ("StopPoints" + (i + 1), null);
			// Stops at z 8, 16, 24 and 32 along the hero's walk in z from the origin; the target
			// car at 16 and the building at 24 sit on stops 2 and 3.
			stopPoints[i].transform.position = new Vector3 (0, 0, 8 * (i + 1));
		}
		// Stop 1 leads to the civil car's door, stop 2 to the target car's body, stop 3 to the
		// building, and stop 4 to nothing.
		atStops = new[] { Part ("CivilCarDoor", Part ("CivilCarBody", civilCar)), body, building, null };
		inside = new bool[4];
	}

	// Runs frames. In the tutorial the hero meets each stop point it reaches, and in the next frame the
	// limb meets what stands at that stop.
	public static void Run (float seconds) {
		// Run (Frame) gives exactly one frame; longer spans give about seconds × 60 frames, and
		// float rounding may add one more.
		for (float t = 0; t < seconds; t += Frame) {
			// Always a full real frame; Engine.Frame scales it by Time.timeScale, so while paused
			// the frames still pass but scaled time stands still.
			Engine.Frame (Frame);
			if (nextTouch) Touch (limb, nextTouch);
			nextTouch = null;
			for (int i = 0; i < stopPoints.Length; i++) {
				var d = hero.transform.position - stopPoints[i].transform.position;
				// Squared distance in the ground plane, with height ignored, compared to a radius
				// of 1: a hero at z 7.2 and a stop at z 8 give 0.64, so the hero counts as near.
				var near = d.x * d.x + d.z * d.z < 1;
				if (near && !inside[i]) {
					Touch (hero, stopPoints[i]);
					nextTouch = atStops[i];
				}
				inside[i] = near;
			}
		}
	}

	// A touch as the physics delivers it: OnTriggerEnter with the other's collider.
	public static void Touch (GameObject toucher, GameObject other) {
		Say (toucher.name + " touches " + other.name);
		// Reaches every MonoBehaviour on the toucher that has OnTriggerEnter; an other object
		// without a Collider passes null.
		toucher.SendMessage ("OnTriggerEnter", other.GetComponent<Collider> ());
	}

	static GameObject Part (string name, GameObject parent) {
		var part = new GameObject (name);
		part.AddComponent<Collider> ();
		part.transform.parent = parent ? parent.transform : null;
		return part;
	}

	static GameObject UI (string name) {
		var element = new GameObject (name);
		element.AddComponent<RectTransform> ();
		return element;
	}

	// A placeholder asset: kept out of the scene's play.
	static GameObject Prefab (string name) {
		var asset = new GameObject (name);
		// Inactive, so Find skips it and frames run none of its scripts; Instantiate copies only
		// the name, so its clones are active.
		asset.SetActive (false);
		return asset;
	}

	static string Shown (string name) {
		return GameObject.Find (name) ? "shown" : "hidden";
	}

	static bool Music () {
		return GameObject.Find ("BackGroundSound").GetComponent<AudioSource> ().enabled;
	}

	static void Say (string line) {
		// The "> " prefix sets this narration apart from what the scripts print.
		Console.WriteLine ("> " + line);
	}
}
