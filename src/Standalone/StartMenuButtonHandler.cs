/*
 * Runs the start menu. Start shows the version, looks up child buttons by name, picks either a
 * Google Play Games submenu or a plain layout, applies the saved music setting and hides the
 * cross-promo objects when promoURL is empty. OnButtonPressed dispatches on the pressed button's
 * GameObject name to scene loads, the music toggle and gamers-network calls. Update polls every
 * frame to reveal the achievement, leaderboard and more-games buttons once their conditions hold,
 * and sends Escape to the exit confirmation. googlePlusMenuState is assigned only inside
 * _SetGooglePlusMenuState, which also sets the button visibility that goes with each state.
 */
using UnityEngine;

[AddComponentMenu("TordeRel/Bridge/GUI/StartMenuButtonHandler")]
public class StartMenuButtonHandler : ButtonHandler
{
    /// <summary>
    /// Layouts of the Google Play Games submenu: UserNotLoggedOn shows the sign-in icon, MainMenu
    /// the games icon, and GameServicesMenu also reveals achievements, leaderboard and sign-out
    /// while hiding the music button.
    /// </summary>
    enum GooglePlusMenuState
    {
        UserNotLoggedOn,
        MainMenu,
        GameServicesMenu
    }

    public tk2dTextMesh versionLabel;

    public string promoURL;
    public SpriteButton musicButton;

    /// <summary>
    /// Found by child name in Start, and null when no child of that name exists.
    /// </summary>
    SpriteButton achievementButton;
    SpriteButton leaderboardButton;
    SpriteButton moreGamesButton;
    SpriteButton gamersNetworkButton;
    SpriteButton gamersNetworkLogoutButton;

    /// <summary>
    /// True only when a gamers-network instance exists and its Android implementation is Google
    /// Play Game Services; otherwise it keeps its default of false.
    /// </summary>
    bool useGooglePlusSubmenu;
    GooglePlusMenuState googlePlusMenuState;

    public void Awake()
    {
        // Awake runs before Start, so these checks on the inspector fields happen before Start
        // reads them.
        ReferenceChecker.Check(gameObject, versionLabel);
        ReferenceChecker.Check(gameObject, musicButton);
    }

    void Start()
    {		
		// Requires an object with this tag in the scene, because FindGameObjectWithTag returns
		// null otherwise and the next line dereferences the result.
		GameObject app = GameObject.FindGameObjectWithTag( "BridgeConstructorApplication" );
		BridgeConstructorApplication application = app.GetComponent<BridgeConstructorApplication>();
		versionLabel.text = application.applicationVersion;
		versionLabel.Commit();

        achievementButton = _GetChildButtonWithName("AchievementButton");
        leaderboardButton = _GetChildButtonWithName("LeaderboardButton");
        moreGamesButton = _GetChildButtonWithName("MoreGamesButton");
        gamersNetworkButton = _GetChildButtonWithName("GamersNetworkButton");
        gamersNetworkLogoutButton = _GetChildButtonWithName("SignoutButton");

        if (TordeRel.GamersNetwork.GamersNetwork.DoesInstanceExist())
        {
            var gamersNetwork = (BridgeConstructorGamersNetwork) TordeRel.GamersNetwork.GamersNetwork.Instance;
            useGooglePlusSubmenu = (gamersNetwork.androidImplementation == BridgeConstructorGamersNetwork.AndroidGamersNetworkImplementation.GooglePlayGameServices);
        }

        // The more-games button starts hidden, and Update reveals it once the network is reachable
        // and the ad provider has cached content.
        if (moreGamesButton)
        {
            _EnableButton(moreGamesButton, false);
        }

        if (useGooglePlusSubmenu)
        {
            if (TordeRel.GamersNetwork.GamersNetwork.Instance.isPlayerAuthenticated)
            {
                _SetGooglePlusMenuState(GooglePlusMenuState.MainMenu);
            }
            else
            {
                _SetGooglePlusMenuState(GooglePlusMenuState.UserNotLoggedOn);
            }
        }
        else
        {
            // Without the submenu, achievement and leaderboard visibility is instead driven each
            // frame by _UpdateGamersNetworkButtonsCommon.
            _EnableButton(gamersNetworkLogoutButton, false);
        }

        // Applies the stored preference, which defaults to on, to the audio controller and the
        // toggle sprite, then starts the menu music if allowed.
        _EnableMusic(IsMusicEnabled());
        PlayMusicIfEnabled();

        if( TordeRelApplication.Instance.isDemoVersion && AppearingBanner.DoesInstanceExist() )
        {
            AppearingBanner.Instance.ShowBanner(0f, 0.4f, 10f, 8f, 0f);
        }

        TordeRel.AdProvider.AdProvider.ShowFullscreenAd(TordeRel.AdProvider.AdLocation.Startup);

        // With no promoURL the three cross-promo objects are deactivated, so the BcWerbung case in
        // OnButtonPressed cannot be reached with an empty URL.
        if (string.IsNullOrEmpty(promoURL))
        {
            Debug.Log("disable cross-promo");

            GameObject adCross = gameObject.FindChildWithName("BcWerbung", true);
            GameObject adCross_text = gameObject.FindChildWithName("BcWerbungText", true);
            GameObject adCross_Background = gameObject.FindChildWithName("BgWerbung", true);

            if (adCross)
            {
                adCross.gameObject.SetActive(false);
            }

            if (adCross_text)
            {
                adCross_text.gameObject.SetActive(false);
            }

            if (adCross_Background)
            {
                adCross_Background.gameObject.SetActive(false);
            }
        }
  	}

    /// <summary>
    /// Toggles the whole GameObject, not only the button component; button must be non-null.
    /// </summary>
    void _EnableButton(SpriteButton button, bool enable)
    {
        button.gameObject.SetActive(enable);
    }

    void _SetGooglePlusMenuState(GooglePlusMenuState state)
    {
        Debug.Log("Set GooglePlus Menu State: " + state);
        googlePlusMenuState = state;

        // MainMenu differs from UserNotLoggedOn only by the icon. GameServicesMenu swaps the music
        // button out for achievements, leaderboard and sign-out.
        switch (state)
        {
            case GooglePlusMenuState.UserNotLoggedOn:
                _EnableButton(gamersNetworkButton, true);
                _SetButtonSpriteID(gamersNetworkButton, "button_googleplus");

                _EnableButton(achievementButton, false);
                _EnableButton(leaderboardButton, false);
                _EnableButton(gamersNetworkLogoutButton, false);
                _EnableButton(musicButton, true);
                break;

            case GooglePlusMenuState.MainMenu:
                _EnableButton(gamersNetworkButton, true);
                _SetButtonSpriteID(gamersNetworkButton, "google_play_games");

                _EnableButton(achievementButton, false);
                _EnableButton(leaderboardButton, false);
                _EnableButton(gamersNetworkLogoutButton, false);
                _EnableButton(musicButton, true);
                break;

            case GooglePlusMenuState.GameServicesMenu:
                _EnableButton(gamersNetworkButton, true);
                _SetButtonSpriteID(gamersNetworkButton, "google_play_games");

                _EnableButton(achievementButton, true);
                _EnableButton(leaderboardButton, true);
                _EnableButton(gamersNetworkLogoutButton, true);
                _EnableButton(musicButton, false);
                break;
        }
    }

    /// <summary>
    /// Sets the down, up, disabled and over states to the same sprite so every state shows this
    /// icon, then has the button refresh its sprite ids.
    /// </summary>
    void _SetButtonSpriteID(SpriteButton button, string id)
    {
        var sprite = button.GetComponent<tk2dSprite>();
        sprite.SetSpriteIdByName(id);

        button.down = id;
        button.up = id;
        button.disabled = id;
        button.over = id;

        button.UpdateSpriteIds();
    }

    /// <summary>
    /// Turning music off also drops the global volume from 1.0 to 0.0, besides disabling music.
    /// </summary>
    void _EnableMusic(bool musicEnabled)
    {
        AudioController.EnableMusic(musicEnabled);
        AudioController.SetGlobalVolume(musicEnabled ? 1.0f : 0.0f);

        _UpdateMusicButton();
    }

    /// <summary>
    /// Logs a warning and returns null when no child of that name is found; GetComponent can also
    /// give null if the child has no SpriteButton.
    /// </summary>
    SpriteButton _GetChildButtonWithName(string name)
    {
        GameObject child = gameObject.FindChildWithName(name, true);

        if (child)
        {
            return child.GetComponent<SpriteButton>();
        }
        else
        {
            Debug.LogWarning("Child button not found: " + name);
        }

        return null;
    }

	public override void OnButtonPressed( Button button )
	{
		// Matches on the GameObject name, so a renamed child in the scene no longer hits its case
		// and falls through to the error log.
		switch(button.name)
		{
		case "BcWerbung":
			{
                Flurry.LogEvent("CrossPromoButton");
				Application.OpenURL( promoURL );
			}
			break;
		case "ExitButton":
			{
                ScreenController.Instance.LoadSceneWithLoadingScene("MenuLoadingScreen", "ExitConfirmation");
			}
			break;
		case "CreditsButton":
			{
                FlurryHelper.LogButtonPressed("Credits");
                ScreenController.Instance.LoadSceneWithLoadingScene("MenuLoadingScreen", "Credits");
			}
			break;
		case "PlayButton":
			{
                FlurryHelper.LogButtonPressed("PlayGame");
                ScreenController.Instance.LoadSceneWithLoadingScene("MenuLoadingScreen", "Overview");
			}
			break;
        case "RestartGameButton":
            {
                FlurryHelper.LogButtonPressed("RestartGame");
                ScreenController.Instance.LoadSceneWithLoadingScene("MenuLoadingScreen", "RestartConfirmation");
            }
            break;
        case "MusicButton":
            {
                FlurryHelper.LogButtonPressed("ToggleMusic");

                // The new state is the inverse of the audio controller's current state. It is
                // written to PlayerPrefs as 1 or 0 before PlayMusicIfEnabled runs, because that
                // method reads the preference and not the controller.
                bool musicEnabled = !AudioController.IsMusicEnabled();
                _EnableMusic(musicEnabled);
                PlayerPrefs.SetInt("MusicEnabled", musicEnabled ? 1 : 0);
                PlayMusicIfEnabled();
                _UpdateMusicButton();
            }
            break;
        case "MoreGamesButton":
            {
                FlurryHelper.LogButtonPressed("MoreGames");
                TordeRel.AdProvider.AdProvider.ShowMoreApps();                
            }
            break;
        case "AchievementButton":
            {
                FlurryHelper.LogButtonPressed("ShowAchievements");
                TordeRel.GamersNetwork.GamersNetwork.ShowAchievements();             
            }
            break;
        case "LeaderboardButton":
            {
                FlurryHelper.LogButtonPressed("ShowLeaderboards");
                TordeRel.GamersNetwork.GamersNetwork.ShowLeaderboard(null);                
            }
            break;
        case "GamersNetworkButton":
            {
                // Inside the submenu, MainMenu and GameServicesMenu switch to each other and break
                // early. UserNotLoggedOn, or having no submenu, falls through to the network
                // sign-in flow.
                if (useGooglePlusSubmenu)
                {
                    if (googlePlusMenuState == GooglePlusMenuState.MainMenu)
                    {
                        _SetGooglePlusMenuState(GooglePlusMenuState.GameServicesMenu);
                        break;
                    }
                    if (googlePlusMenuState == GooglePlusMenuState.GameServicesMenu)
                    {
                        _SetGooglePlusMenuState(GooglePlusMenuState.MainMenu);
                        break;
                    }
                }

                GamersNetworkInstantiation.Instance.OnGamersNetworkButtonClicked();
                TordeRel.GamersNetwork.GamersNetwork.Initialize();
                // The pressed object must carry a GamersNetworkButton component.
                button.GetComponent<GamersNetworkButton>().OnButtonClicked();
            }
            break;
        case "SignoutButton":
            {
                TordeRel.GamersNetwork.GamersNetwork.Logout();
                // Runs even without the submenu. With the submenu, Update moves back to MainMenu
                // once authentication is reported again.
                _SetGooglePlusMenuState(GooglePlusMenuState.UserNotLoggedOn);
            }
            break;
        default:
            // name here is this component's own GameObject name.
            Debug.LogError( name + ":ButtonHandler: Unhandled button press '" + button.name + "'" );
            break;
		}
	}

    public static bool IsMusicEnabled()
    {
        // A missing key defaults to 1, so music stays on until the player turns it off; any
        // positive stored value counts as enabled.
        return (PlayerPrefs.GetInt("MusicEnabled", 1) > 0);
    }
	
	public static void PlayMusicIfEnabled()
	{
        if (IsMusicEnabled() == true)
        {
			// Skips the call while Menu_Music is already playing, so coming back to the menu does
			// not restart the track.
			if( !AudioController.IsPlaying( "Menu_Music" ) )
			{
            	AudioController.PlayMusic( "Menu_Music", 1.0f, 0.0f, 0.0f );
			}
        }
    }
	
    void Update()
    {
        if (useGooglePlusSubmenu)
        {
            _UpdateGamersNetworkButtonsGooglePlus();
        }
        else
        {
            _UpdateGamersNetworkButtonsCommon();
        }

        if (moreGamesButton)
        {
            // Checked only while hidden; nothing here hides the button again after it is shown.
            if (!moreGamesButton.gameObject.activeInHierarchy)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    if (TordeRel.AdProvider.AdProvider.isInitialized && TordeRel.AdProvider.AdProvider.HasCachedMoreApps())
                    {
                        moreGamesButton.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ScreenController.Instance.LoadSceneWithLoadingScene("MenuLoadingScreen", "ExitConfirmation");
        }
    }

    /// <summary>
    /// Only moves from UserNotLoggedOn to MainMenu. This method never moves back when
    /// authentication is lost; that happens only in Start and through the sign-out button.
    /// </summary>
    void _UpdateGamersNetworkButtonsGooglePlus()
    {
        if (TordeRel.GamersNetwork.GamersNetwork.Instance.isPlayerAuthenticated)
        {
            if (googlePlusMenuState == GooglePlusMenuState.UserNotLoggedOn)
            {
                _SetGooglePlusMenuState(GooglePlusMenuState.MainMenu);
            }
        }

    }

    void _UpdateGamersNetworkButtonsCommon()
    {
        bool playerAuthenticated = TordeRel.GamersNetwork.GamersNetwork.Instance.isPlayerAuthenticated;

        if (achievementButton)
        {
            // The log-on event fires on the frame the achievement button goes from hidden to shown
            // because of authentication, so once per sign-in while the scene runs.
            if (!achievementButton.gameObject.activeInHierarchy)
            {
                if (playerAuthenticated)
                {
                    Flurry.LogEvent("OpenFeint_LogOn");
                }
            }
            
            achievementButton.gameObject.SetActive(playerAuthenticated);
        }

        if (leaderboardButton)
        {
            leaderboardButton.gameObject.SetActive(playerAuthenticated);
        }
    }

    void _UpdateMusicButton()
    {
        // Toggled on means music is off, the inverse of the enabled flag.
        musicButton.SetToggledOn(AudioController.IsMusicEnabled() == false);
    }

	/// <summary>
	/// Hover enter and exit need no response in this menu.
	/// </summary>
	public override void OnButtonEntered( Button button )
	{
	}
	
	public override void OnButtonExited( Button button )
	{
	}

}
