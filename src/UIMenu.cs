/*
 * Main menu controller. Awake fits both canvas scalers to the screen's aspect ratio. Start
 * restores the sound state, preselects a character and shows a greeting or hint bubble. Update
 * maps the back key onto the credits screen, the shared DialogMessage or a quit prompt. Button
 * handlers go through OnPress, which plays a press sound and a scale tween and runs their action
 * as the tween starts. Play loads the tutorial or game scene, or for a locked character first asks
 * through DialogMessage to unlock it, and analytics events are sent only when GameManager reports
 * consent.
 */
using BeautifulTransitions.Scripts.Transitions.Components;
using DG.Tweening;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using VikingCrewTools.UI;

public class UIMenu : Singleton<UIMenu> {

	[Header("UI")]
	[SerializeField]
	public Transform UITransformPlay;
	[SerializeField]
	private Transform UITransformCredits;
	[SerializeField]
	private Transform UITransformSound;
	[SerializeField]
	private Transform UITransformRating;
	[SerializeField]
	public Transform UITransformNoAds;
	[SerializeField]
	public Transform UITransformFunStuff;
	[SerializeField]
	private Transform UIScreenCredits;
	[SerializeField]
	private Text GameVersion;


	[Header("SOUND")]
	[SerializeField]
	Image UIImageSound;
	[SerializeField]
	Sprite soundOn, soundOff;

	protected override void Awake () {
		base.Awake();

		// Pick the reference resolution that matches the display aspect ratio
		float aspect = (float)Screen.height / Screen.width;
		Vector2 referenceResolution;
		// Aspect is height over width: 2436/1125 ≈ 2.17 takes the first branch, 1920/1080 ≈ 1.78
		// the second, and 2048/1536 ≈ 1.33 the third.
		if (aspect >= 2.1) {
			referenceResolution = new Vector2 (1125f, 2436f);
		} else if (aspect >= 1.6) {
			referenceResolution = new Vector2 (1242f, 2280f);
		} else {
			referenceResolution = new Vector2 (1536f, 2048f);
		}

		gameObject.GetComponent<CanvasScaler> ().referenceResolution = referenceResolution;
		// A match of 1 makes the canvas scale by height only, so the reference height sets the UI
		// size; the credits screen has its own CanvasScaler and gets the same values.
		gameObject.GetComponent<CanvasScaler> ().matchWidthOrHeight = 1f;
		UIScreenCredits.GetComponent<CanvasScaler> ().referenceResolution = referenceResolution;
		UIScreenCredits.GetComponent<CanvasScaler> ().matchWidthOrHeight = 1f;
	}

	// Use this for initialization
	void Start() {

		GameVersion.text = Version.strVersionNumber;

		UpdateSounds ();

		Singleton<SoundSystems>.Instance.PlayerMusic ( Enums.MusicIndex.Menu, true, true);

		// Preselect the next unlockable character, otherwise the last played one
		int nextCharacter = Singleton<PlayerManager>.Instance.GetNextUnlockableCharacter ();
		// A result of 0 leaves nothing to preselect for unlocking, so the last played skin becomes
		// current. Otherwise the carousel index points at that character and playerLocked marks
		// it, which DoPressPlay turns into an unlock prompt.
		if (nextCharacter == 0) {
			Singleton<PlayerManager>.Instance.SetCurrentPlayer ((Enums.PlayerSkin)PlayerData.lastPlayedCharacter);
			Singleton<UICharacter>.Instance.indexCharacter = PlayerData.lastPlayedCharacter;
		} else {
			Singleton<UICharacter>.Instance.playerLocked = (Enums.PlayerSkin)nextCharacter;
			Singleton<UICharacter>.Instance.indexCharacter = nextCharacter;
		}

		// Returning players who have not finished the name screen get a hint bubble, and the
		// fun-stuff button replaces the play button.
		if (!Singleton<Startup>.Instance.completedNinjaScreen && PlayerData.numberOfSessions > 0) {

			// Point returning players to the name screen
			SpeechBubbleManager.Instance.AddDelayedSpeechBubble (1f, Singleton<UICharacter>.Instance.transform, "Fun stuff inside ;-)", SpeechBubbleManager.SpeechbubbleType.NORMAL, 5f, new Color (255f, 255f, 255f), new Vector3 (-0.25f, 0.3f, 0f));
			UITransformPlay.gameObject.SetActive (false);
			UITransformFunStuff.gameObject.SetActive (true);

		} else if (Singleton<PlayerManager>.Instance.IsUnlockPlayer (Singleton<PlayerManager>.Instance.CurrentPlayer.playerSkin)) {

			// Used when the current skin is unlocked. The plain line is replaced by a named
			// greeting in the system language only on the first load of a returning session with a
			// saved name, and clearing firstLoad keeps it to one showing.
			string greeting = "Yo! Let's go!";
			if (Singleton<GameManager>.Instance.firstLoad && PlayerData.numberOfSessions > 0) {
				Singleton<GameManager>.Instance.firstLoad = false;
				if (!PlayerData.japaneseName.Equals (string.Empty)) {
					switch (Application.systemLanguage) {
						case SystemLanguage.English:
							greeting = "Welcome back,\n" + PlayerData.japaneseName + "!";
							break;
						case SystemLanguage.French:
							greeting = "Bonjour,\n" + PlayerData.japaneseName + " !";
							break;
						case SystemLanguage.Italian:
							greeting = "Ciao,\n" + PlayerData.japaneseName + "!";
							break;
						case SystemLanguage.German:
							greeting = "Hallo,\n" + PlayerData.japaneseName + "!";
							break;
						case SystemLanguage.Spanish:
							greeting = "Hola,\n" + PlayerData.japaneseName + "!";
							break;
						case SystemLanguage.Japanese:
							greeting = "Konnichiwa,\n" + PlayerData.japaneseName + "!";
							break;
						case SystemLanguage.ChineseSimplified:
							greeting = "Ni Hao,\n" + PlayerData.japaneseName + "!";
							break;
						case SystemLanguage.ChineseTraditional:
							greeting = "Ni Hao,\n" + PlayerData.japaneseName + "!";
							break;
						case SystemLanguage.Vietnamese:
							greeting = "VN vo dich,\n" + PlayerData.japaneseName + " !";
							break;
						// Any language not listed falls back to the English greeting.
						default:
							greeting = "Welcome back,\n" + PlayerData.japaneseName + "!";
							break;
					}
				}
			}
			SpeechBubbleManager.Instance.AddDelayedSpeechBubble (1f, Singleton<UICharacter>.Instance.transform, greeting, SpeechBubbleManager.SpeechbubbleType.NORMAL, 5f, new Color (255f, 255f, 255f), new Vector3 (-0.25f, 0.3f, 0f));

		} else {

			// Start to show speech bubble
			Singleton<UICharacter>.Instance.UpdateSpeechBubble ();
		}

		// Any nonzero removeAds value means ads are already removed, so the button is disabled and
		// drawn half transparent.
		if (PlayerData.removeAds != 0) {
			UITransformNoAds.gameObject.GetComponent<Button> ().interactable = false;
			UITransformNoAds.gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
		}
	}
	
	// Update is called once per frame
	void Update() {

		// Handle the Escape / back key
		if (Input.GetKeyDown (KeyCode.Escape))
		{

			// Back key order: close the credits first, then dismiss an open dialog through its
			// close path, which runs no callback. Only when neither is open does it ask to quit,
			// and that prompt's NO has a null callback, so it just closes.
			if (UIScreenCredits.gameObject.activeSelf) DoPressCreditsBack ();
			else if( Singleton<DialogMessage>.Instance.IsShowing)  Singleton<DialogMessage>.Instance.OnButtonClose ();
			else 
				Singleton<DialogMessage>.Instance.ShowMessage ("Would you like to quit the game?", "YES", "NO", () => Application.Quit (), null);
		}
	}

	public void DoPressPlay() {


		// None means the selected character is playable; any other value is a locked skin and
		// leads to the unlock prompt instead.
		if (Singleton<UICharacter>.Instance.playerLocked == Enums.PlayerSkin.None) {

			// Select the player before starting the game.
			Singleton<PlayerManager>.Instance.currentCharacterName = Enums._PlayerName [Singleton<UICharacter>.Instance.indexCharacter];
			PlayerData.lastPlayedCharacter = Singleton<UICharacter>.Instance.indexCharacter;

			// Clears the revive flags and firstLoad before leaving the menu, so the named greeting
			// in Start is not repeated on return.
			Singleton<GameManager>.Instance.justRevivedWithGem = false;
			Singleton<GameManager>.Instance.justRevivedWithAd = false;
			Singleton<GameManager>.Instance.firstLoad = false;

			// Values of 1 or less load the tutorial scene directly, without a transition. Higher
			// values load the game scene through the transition manager.
			if (PlayerData.showTutorial <= 1) {
				SceneManager.LoadSceneAsync (Enums._Scene [(int)Enums.Scene.Tutorial]);
			} else {
				TransitionManager.Instance.TransitionOutAndLoadScene (Enums._Scene [(int)Enums.Scene.GamePlay]);
			}

		}
		else
			Singleton<DialogMessage>.Instance.ShowMessage(string.Format("Would you like to unlock {0}\nfor {1} gems?",
				Enums._PlayerName[Singleton<UICharacter>.Instance.indexCharacter], Singleton<PlayerManager>.Instance.GetPrice(Singleton<UICharacter>.Instance.playerLocked)), "YES", "NOT REALLY", () => {

					// If user is signed into Game Center, unlock achievement
					if(Social.localUser.authenticated)
					{
						// Only indexes 2 to 5 map to an achievement; any other index leaves the ID
						// null and nothing is reported. Progress 100 marks it complete, and the
						// result callback ignores the outcome.
						string gamecenterID = null;

						switch (Singleton<UICharacter>.Instance.indexCharacter)
						{
							case 2:
								gamecenterID = "ACHIEVEMENT_ID_CHARACTER_2";
								break;
							case 3:
								gamecenterID = "ACHIEVEMENT_ID_CHARACTER_3";
								break;
							case 4:
								gamecenterID = "ACHIEVEMENT_ID_CHARACTER_4";
								break;
							case 5:
								gamecenterID = "ACHIEVEMENT_ID_CHARACTER_5";
								break;
						}
						if (gamecenterID != null) {
							Social.ReportProgress (gamecenterID, 100.0f, (bool success) => {
							});
						}
					}

					// After unlocking, playerLocked goes back to None so the next press of play
					// starts directly; the steps after it repeat the normal play path.
					Singleton<PlayerManager>.Instance.UnlockCharacter(Singleton<UICharacter>.Instance.playerLocked);
					Singleton<PlayerManager>.Instance.SetCurrentPlayer(Singleton<UICharacter>.Instance.playerLocked);
					Singleton<UICharacter>.Instance.playerLocked = Enums.PlayerSkin.None;

					// Select the player before starting the game.
					Singleton<PlayerManager>.Instance.currentCharacterName = Enums._PlayerName[Singleton<UICharacter>.Instance.indexCharacter];
					PlayerData.lastPlayedCharacter = Singleton<UICharacter>.Instance.indexCharacter;


					Singleton<GameManager>.Instance.justRevivedWithGem = false;
					Singleton<GameManager>.Instance.justRevivedWithAd = false;
					Singleton<GameManager>.Instance.firstLoad = false;

					// Records the gem price as spent, looked up by the character index cast to a
					// skin.
					if (Singleton<GameManager>.Instance.isConsentGiven) {	
						GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "gem", Singleton<PlayerManager>.Instance.GetPrice((Enums.PlayerSkin)Singleton<UICharacter>.Instance.indexCharacter), "unlock", "unlock_character");
						GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, "Unlock Character", Singleton<PlayerManager>.Instance.currentCharacterName);
					}

					if (PlayerData.showTutorial <= 1) {
						SceneManager.LoadSceneAsync (Enums._Scene [(int)Enums.Scene.Tutorial]);
					} else {
						TransitionManager.Instance.TransitionOutAndLoadScene (Enums._Scene [(int)Enums.Scene.GamePlay]);
					}

		}, null);

	

	
	}

	public void DoPressCredits() {

		// The action is passed as OnStart, so it runs when the press tween begins rather than
		// after it ends.
		OnPress ( UITransformCredits, () => { 

			// Clear the speech bubble queue before showing the credits screen
			SpeechBubbleManager.Instance.Clear ();

			// Hide the menu (image, background objects); its Update still handles the back key
			gameObject.GetComponent<Canvas>().enabled = false;

			// Enable the credits
			UIScreenCredits.gameObject.SetActive(true);
		}, null );

		// Analytics
		if (Singleton<GameManager>.Instance.isConsentGiven) {	
			Analytics.CustomEvent ("View_Credits");
			GameAnalytics.NewDesignEvent ("View_Credits");
		}

	}

	/// <summary>
	/// Reverses DoPressCredits; Update also calls it when the back key is pressed on the credits
	/// screen.
	/// </summary>
	public void DoPressCreditsBack() {

		// Disable the credits
		UIScreenCredits.gameObject.SetActive(false);

		// Show the menu (image, background objects)
		gameObject.GetComponent<Canvas>().enabled = true;
	}

	/// <summary>
	/// Called without OnPress, so there is no press sound or tween; bubbles are cleared before the
	/// name scene loads.
	/// </summary>
	public void GoToNinjaNameScene() {

		SpeechBubbleManager.Instance.Clear ();
		SceneManager.LoadSceneAsync (Enums._Scene [(int)Enums.Scene.NinjaName]);

		// Analytics
		if (Singleton<GameManager>.Instance.isConsentGiven) {
			Analytics.CustomEvent ("Ninja_Name_Screen");
			GameAnalytics.NewDesignEvent ("Ninja_Name_Screen");
		}

	}

	public void DoPressSound() {

		OnPress ( UITransformSound, () => {

			// Toggles the flag and lets UpdateSounds apply it to the icon and the sound system.
			Contains.IsSoundOn = !Contains.IsSoundOn;
			UpdateSounds();

		}, null );
	
	}

	public void DoPressRating() {

		// Analytics
		if (Singleton<GameManager>.Instance.isConsentGiven) {	
			Analytics.CustomEvent ("More_Games");
			GameAnalytics.NewDesignEvent ("More_Games");
		}

		// Analytics are sent before the press animation, and the page opens as the tween starts.
		OnPress ( UITransformRating, () => Application.OpenURL( "market://details?id=com.example.game" ), null );
	
	}

	public void DoPressNoAds() {

		// Analytics
		if (Singleton<GameManager>.Instance.isConsentGiven) {
			Analytics.CustomEvent ("Tap_NoAds");
			GameAnalytics.NewDesignEvent ("Tap_NoAds");
		}

		OnPress ( UITransformNoAds, () => {

			// The purchase starts only from the dialog's YES callback, which runs after the dialog
			// has transitioned out.
			Singleton<DialogMessage>.Instance.ShowMessage ("Would you like to remove ads\nfor $2.99 USD?", "YES", "NO", () => Singleton<IAPManager>.Instance.BuyRemoveAds (), null);

		}, null );

	}

	/// <summary>
	/// Shared button feedback: any running tween on the button is killed without completing, then
	/// its scale snaps to 0.7 and grows to 0.8 over 0.2 seconds. OnStart fires as the tween starts
	/// and OnCompleted when it ends, and either may be null. Rapid taps restart the tween, and each
	/// tap runs OnStart again.
	/// </summary>
	void OnPress (Transform button, System.Action OnStart = null, System.Action OnCompleted = null) {


		Singleton<SoundSystems>.Instance.PlaySound ( Enums.SoundIndex.Press , false);

		button.DOKill(false);
		button.localScale = new Vector3(.7f, .7f, .7f);
		button.DOScale(.8f, .2f).OnStart(() => {

			if (!ReferenceEquals(OnStart, null))
				OnStart();

		}).OnComplete(() => {

			if (!ReferenceEquals(OnCompleted, null))
				OnCompleted();

		});
	
	}

	/// <summary>
	/// Sets the icon from Contains.IsSoundOn and turns music and effects both on or both off to
	/// match; Start calls it to apply the saved state.
	/// </summary>
	void UpdateSounds () {

		if (Contains.IsSoundOn) {

			UIImageSound.sprite = soundOn;
			Singleton<SoundSystems>.Instance.EnableMusic (true);
			Singleton<SoundSystems>.Instance.EnableSound (true);
		} else {

			UIImageSound.sprite = soundOff;
			Singleton<SoundSystems>.Instance.DisableMusic (true);
			Singleton<SoundSystems>.Instance.DisableSound (true);

		}

	}

}
