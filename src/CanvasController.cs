/*
 * Drives the menu and level UI: at load it sets which panels, music and ads are active for the
 * current scene, pauses the game with Time.timeScale, and routes button clicks to scene loads,
 * panels and ad calls. Static flags outlive scene loads, so the level-start interstitial and the
 * switching between reward video and interstitial span the whole run of the app. Update watches
 * the hit count that CollisionWithCars raises and, after the tenth hit, shows the between-mission
 * text and freezes time until ResumeButtonPressed restores it. Ad setup starts in Start, and its
 * network callbacks pass the result to init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasController : SelteMex.PELDERIXNetworkHandlerDelegate
{
	/// <summary>
	/// the second car destroy check here once
	/// </summary>
    static bool onceCheckOnText = false;

	/// <summary>
	/// Per instance, so the ad after the tenth hit fires at most once per loaded scene, while the
	/// static flag above switches the ad type across loads.
	/// </summary>
	bool onceCheckOnText2 = false;

	/// <summary>
	/// Static, so the interstitial at level start shows only on the first level load of the app
	/// run.
	/// </summary>
	static bool  onceCheck = false;
	int killCount = 0;
	public GameObject exitPanel;
	public AudioClip buttonClick;
	public GameObject pausePanel;
	AudioSource audio;

	/// <summary>
	/// text board on screen between mission task
	/// </summary>
	GameObject textBetween;
	GameObject backGroundMusic;

	public GameObject rateUspanel;

	float time;
	void Awake()
	{
		// Set NO if user has already rate us
		if (rateUspanel) {
			// Seeds the key so a first launch reads 0 and shows the panel; FeedBack later writes
			// 1, while RateLaterButton only hides the panel.
			if (!PlayerPrefs.HasKey ("RateUsPanelCheck")) {
				PlayerPrefs.SetInt ("RateUsPanelCheck", 0);
			}
			if (PlayerPrefs.GetInt ("RateUsPanelCheck") == 0) {
				rateUspanel.SetActive (true);
			} else if (PlayerPrefs.GetInt ("RateUsPanelCheck") == 1) {
				rateUspanel.SetActive (false);
			}
		}
		print ("player prefs " + PlayerPrefs.GetInt ("RateUsPanelCheck"));

		// added it here because count check is set with dead human
		if (!PlayerPrefs.HasKey ("CountCheck")) {
			PlayerPrefs.SetInt ("CountCheck", 0);
		}


		backGroundMusic = GameObject.Find ("BackGroundSound");
		// panels like pause and exit are off in this state
		if (SceneManager.GetActiveScene ().name == "MainMenu") {
			backGroundMusic.GetComponent<AudioSource> ().enabled = true;
			exitPanel.SetActive(false);
			MoPubAds.initBanner (MoPubAds._bannerAdUnitId,MoPubAdPosition.BottomCenter);
			MoPubAds.loadAd (MoPubAds._interstitialOnGpEndId);
			MoPubAds.loadAd (MoPubAds._interstitialOnExit);
			MoPubAds.loadAd (MoPubAds._interstitialOnSelectionId);
			MoPubAds.initializeRewardVideo (MoPubAds._interstitialOnVideo);
			MoPubAds.requestRewardVideo (MoPubAds._interstitialOnVideo);
		}
		if (SceneManager.GetActiveScene ().name == "Level1" || SceneManager.GetActiveScene().name == "Level2"||SceneManager.GetActiveScene ().name == "Level3") {
			if (backGroundMusic) {
				backGroundMusic.GetComponent<AudioSource> ().enabled = false;
			}
			pausePanel.SetActive(false);
			// GameObject.Find returns only active objects, so the text board must be active when
			// the scene loads; it is hidden right after being found and kept for Update and
			// ResumeButtonPressed.
			textBetween = GameObject.Find ("TextBetween");
			textBetween.SetActive (false);
			// Static across scene loads, so later level loads in the same run skip this ad and
			// only hide the banner.
			if (!onceCheck) {

				MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
				onceCheck = true;
			
			}
			MoPubAds.hideBanner ();
		}
		audio = GetComponent<AudioSource> ();

	}

	// Use this for initialization
	void Start () {
		if (!SelteMex.TenlogixAds.tenlogixAdsSdk_initialized) {
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			// Passes this object as the handler's callback target, so the result arrives in
			// NetworkCallSuccess or NetworkCallFailure below.
			SelteMex.NetworkHandler networkHandler = new SelteMex.NetworkHandler(this);
			SelteMex.TenlogixAds.setConfig(false, "com.melraren.clashof.warrior.robots.cars", "Clash of Warrior Robots & Cars", "1", networkHandler, SelteMex.TenlogixAds.ScreenOrientation_Landscape);
		}
		if (SceneManager.GetActiveScene ().name == "MainMenu") {

			MoPubAds.showBanner ();
			MoPubAds.showAd (MoPubAds._interstitialOnSelectionId);
		}
	}
	
	void FixedUpdate () {
		if (rateUspanel) {
			// Moves the panel toward the origin at 700 units per second while it is at or above y
			// = 0 and the user has not rated; with a 0.02 s physics step that is 14 units a step,
			// and at 0 the move does nothing.
			if (rateUspanel.GetComponent<RectTransform> ().localPosition.y >= 0 && PlayerPrefs.GetInt ("RateUsPanelCheck") == 0) {
				print ("asdasdasdasd");
				rateUspanel.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (rateUspanel.GetComponent<RectTransform> ().localPosition, new Vector3 (0, 0, 0), Time.deltaTime * 700);

			}
		}
	
	}

	void Update()
	{
		
		#region thertyone text check
				// Greater than 9 means the tenth hit; the count resets, so the board next appears
				// after ten more hits.
				if (DestroyThritySecondCar.hitCount > 9) {
						DestroyThritySecondCar.hitCount = 0;
						if (!onceCheckOnText2) {
								onceCheckOnText2 = true;

								// The static flag flips on each use, so successive scenes switch:
								// reward video first, interstitial next, then video again.
								if (!onceCheckOnText) {
										MoPubAds.showRewardVideo (MoPubAds._interstitialOnVideo);
										onceCheckOnText = true;
								} else {
										MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
										onceCheckOnText = false;
								}
						}
						textBetween.SetActive (true);
						time = 0;
						// Freezes gameplay; ResumeButtonPressed hides the board and sets the scale
						// back to 1.
						Time.timeScale = 0;
						
				}
		#endregion
	}

	void TextBetweenFunc()
	{
		textBetween.SetActive (false);
	}

	//Level select functions
	public void LoadLevel1()
	{
		audio.clip = buttonClick;
		audio.Play ();
		SceneManager.LoadScene ("Level1");
	}
	public void LoadLevel2()
	{
		audio.clip = buttonClick;
		audio.Play ();
		// A CountCheck of 0 loads Level3; any other value stores 1 and loads Level2.
		if (PlayerPrefs.GetInt ("CountCheck") == 0) {
			SceneManager.LoadScene ("Level3");
		} else {
			PlayerPrefs.SetInt ("CountCheck", 1);
			SceneManager.LoadScene ("Level2");
		}
	}
	public void LoadLevel3()
	{
		audio.clip = buttonClick;
		audio.Play ();
		SceneManager.LoadScene ("Level3");
	}
	//Exit Panel Buttons
	public void ExitButtonPressed()
	{
		audio.clip = buttonClick;
		audio.Play ();
		exitPanel.SetActive (true);
		MoPubAds.showAd (MoPubAds._interstitialOnExit);
	}

	public void ExitYes()
	{
		audio.clip = buttonClick;
		audio.Play ();
		Application.Quit ();
	}

	public void ExitNo()
	{
		audio.clip = buttonClick;
		audio.Play ();
		exitPanel.SetActive (false);
	}
	/// <summary>
	/// Pause button is done
	///</summary>
	public static bool pauseButtonPressedCheck = false;
	public void PauseButtonPressed()
	{

		pauseButtonPressedCheck = true;
		audio.clip = buttonClick;
		audio.Play ();
		pausePanel.SetActive (true);
		// Halts physics and time-scaled updates until Resume, Restart or Home sets the scale back
		// to 1.
		Time.timeScale = 0;
		MoPubAds.showAd (MoPubAds._interstitialOnSelectionId);
		
	}
	public void HomeButtonPressed()
	{
		pauseButtonPressedCheck = false;
		audio.clip = buttonClick;
		audio.Play ();
		SceneManager.LoadScene ("MainMenu");
		// Time.timeScale is global and survives scene loads, so it is reset here or the menu would
		// open frozen; the load finishes after this frame, so setting it after the call still
		// counts.
		Time.timeScale = 1;
	}
	public void RestartButtonPressed()
	{
		pauseButtonPressedCheck = false;
		audio.clip = buttonClick;
		audio.Play ();
		Time.timeScale = 1;
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);

	}
	public void ResumeButtonPressed()
	{
		pauseButtonPressedCheck = false;
		audio.clip = buttonClick;
		audio.Play ();
		pausePanel.SetActive (false);
		textBetween.SetActive (false);
		Time.timeScale = 1;
	}

	//main menu Panel Buttons
	public void MoreApps()
	{
		audio.clip = buttonClick;
		audio.Play ();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=melraren");
	}
	public void FeedBack()
	{
		rateUspanel.SetActive (false);
		PlayerPrefs.SetInt ("RateUsPanelCheck", 1);
		print ("player prefs " + PlayerPrefs.GetInt ("RateUsPanelCheck"));
		audio.clip = buttonClick;
		audio.Play ();
		Application.OpenURL ("market://details?id=com.melraren.clashof.warrior.robots.cars");
	}
	public void RateLaterButton()
	{
		// Leaves the stored key at 0, so Awake shows the panel again on the next scene load.
		rateUspanel.SetActive (false);

	}


	public override void NetworkCallFailure (string errorMsg)
	{
		// A failed call still initializes, passing null instead of the response.
		SelteMex.TenlogixAds.init (null);
	}
	
	public override void NetworkCallSuccess (string data)
	{
		SelteMex.TenlogixAds.init (data);
	}

}
