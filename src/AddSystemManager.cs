using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls the frequency of the ads shown and forward the ads request to the ad system.
/// </summary>
public class AddSystemManager : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// For how much of seconds should the audio be off after pausing the game.
    /// </summary>
    private const float _timeToReturnAudio = 1f;
    #endregion
    #region Inspector fields and properites
    public GameObject loadingInterstitialScreen;
    public AdsVideoManager VideoAdManager;
    #endregion

    #region Static fields and properites
    /// <summary>
    /// Variable that keeps the current frame (either player).
    /// </summary>
    public static int currentFramesPlayer = 0;

    /// <summary>
    /// Singleton of the AddSystemManager.
    /// </summary>
    private static AddSystemManager _singleton;
    #endregion

    #region Fields
    /// <summary>
    /// Flags that indicates if the drag should be stopped or not.
    /// </summary>
    private bool _stopDrag;

    /// <summary>
    ///  Frames that should contain an add universally
    /// </summary>
    private HashSet<int> _framesForAds;

    /// <summary>
    /// Flag that indicates if we shoud await to return the audio of the game to make sure the ads system loaded completly.
    /// </summary>
    private bool _returnAudio;
    
    /// <summary>
    /// Indicates if the system is started.
    /// </summary>
    private bool _started;

    /// <summary>
    /// Indicates for how much time the game should wait before return the audio
    /// (because we can't trust the callback delay).
    /// </summary>
    private float _currentTime;

    /// <summary>
    /// When the ads is shown the admob manager will instantiate a loading screen in order to show that the ad
    /// is loading. This variable keeps the reference to that gameobject in order to delete it when we are ready
    /// to resume the normal game.
    /// </summary>
    private GameObject _loadingScreenGameObject;
    #endregion

    #region Inspector fields and properites
    /// <summary>
    /// Reference to the admob manager that is not static in order to be dynamically hooked.
    /// </summary>
    public AdManager _adMobManager;
    #endregion

    #region Properties
    /// <summary>
    /// Flag that indicates if the drag should be stopped or not.
    /// </summary>
    public bool StopDrag
    {
        get
        {
            return _stopDrag;
        }
        set
        {
            _stopDrag = value;
        }
    }

    /// <summary>
    /// Singleton of the AddSystemManager.
    /// </summary>
    public static AddSystemManager Singleton
    {
        get
        {
            // The instance is cached after the first lookup. If the tagged object has no
            // AddSystemManager, GetComponent yields null and the next access searches again.
            if (_singleton == null)
            {
                GameObject gameObject = GameObject.FindGameObjectWithTag(Definitions.AD_SYSTEM_MANAGER);

                if (gameObject == null)
                {
                    // A manager created here has no tag, no loading screen prefab and no video or
                    // AdMob manager assigned. Later accesses reuse it through the cached field.
                    gameObject = new GameObject("AdSystemManager");
                    _singleton = gameObject.AddComponent<AddSystemManager>();
                }
                else
                {
                    _singleton = GameObject.FindGameObjectWithTag(Definitions.AD_SYSTEM_MANAGER).GetComponent<AddSystemManager>();
                }
            }

            return _singleton;
        }
    }

    /// <summary>
    /// Frames that should contain an add universally.
    /// This values are only set or retrieved if the ad system is active.
    /// </summary>
    public HashSet<int> FramesForAds
    {
        get
        {
            // The set is loaded once. After that the cached set is returned until the setter
            // replaces it.
            if (_framesForAds == null)
            {
                _framesForAds = new HashSet<int>();
                Debug.LogWarning("Frames for ads wasn't set by the message listener! Will try to use previously saved values...");

                int[] framesForAds =
                    IntegerArraySaver.RetrieveArrayFromPlayerPrefsKey(Definitions.SHOW_ADS_BEFORE_FRAMES_SAVE_KEY);
                if (framesForAds != null)
                {
                    // If the saved array is empty, or its first entry is the
                    // NO_ADS_SHOULD_BE_SHOWN marker, the set stays empty and IsFrameWithAd is
                    // false for every round. Duplicate entries collapse into one.
                    if (framesForAds.Length > 0 && framesForAds[0] != Definitions.NO_ADS_SHOULD_BE_SHOWN)
                    {
                        for (int i = 0; i < framesForAds.Length; i++)
                        {
                            Debug.Log("Adding frame for add: " + framesForAds[i]);
                            _framesForAds.Add(framesForAds[i]);
                        }
                    }
                    else
                    {
                        Debug.Log("Previous saved file indicates no ads to be shown");
                    }
                }
                else
                {
                    Debug.LogWarning(
                        "Couldn't retrieve old frames for ads from PlayerPrefs. Will use default values (5,10)");
                    // These defaults apply only when nothing was saved at all. They are compared
                    // directly against CurrentRound.
                    _framesForAds.Add(4);
                    _framesForAds.Add(9);
                }
            }

            return _framesForAds;
        }
        set
        {
            // Null is refused, so the getter's PlayerPrefs fallback can only run before the first
            // successful set.
            if (value == null)
            {
                Debug.LogError("Trying to set null value for _framesForAds of AddSystemManager. Value won't be set");
                return;
            }

            _framesForAds = value;
        }
    }
    #endregion

    #region Methods - Public
    /// <summary>
    /// Checks if the ad should be shown (player chose to participate on the ad system, we are not reseting the
    /// application).
    /// </summary>
    public void CheckForNextAd()
    {
        // _started stays false until StartAdSystem runs with the ad system active, so calls that
        // arrive before Start are also blocked here.
        if (PaidVersionManager.IsPaidVersion || !AdSystemDefinitions.Active || !_started)
        {
            // if the ad system isn't active or we have the paid version of the game we return
            return;
        }

        bool adPending = false;

        Game gameP1 = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame;
        // In "mp" games the frame comes from player 2's round, and the ad fires only while player
        // 2 is the current player. Round 0 is the exception and is handled for player 1 in the
        // next branch. All branches require a turn below 2, a finished tutorial and a game still
        // in progress.
        if (RegularGameplayManager.Singleton.GameType.Equals("mp"))
        {
            Game gameP2 = RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame;

            // multiplayer is more complex considering the turns
            if (IsFrameWithAd(gameP2.CurrentRound) && gameP2.CurrentTurn < 2 && TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP && !ScoreboardManager.Singleton.isGameFinished()
                && RegularGameplayManager.Singleton.CurrentPlayer == RegularGameplayManager.Singleton.GetPlayer(1))
            {
                adPending = true;
            }
            else if (gameP1.CurrentRound == 0 && IsFrameWithAd(0) && gameP1.CurrentTurn < 2 && TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP && !ScoreboardManager.Singleton.isGameFinished()
                && RegularGameplayManager.Singleton.CurrentPlayer == RegularGameplayManager.Singleton.GetPlayer(0))
            {
                // condition to show the first ad (p1 is making humpty)
                adPending = true;
            }
        }
        else if (IsFrameWithAd(gameP1.CurrentRound) && gameP1.CurrentTurn < 2 && TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP && !ScoreboardManager.Singleton.isGameFinished())
        {
            adPending = true;
        }

        if (adPending)
        {
            // A qualifying frame is still dropped in the macOS editor, offline, or after the
            // remove-ads purchase.
            if (Application.platform == RuntimePlatform.OSXEditor || !PolarBowlerUtils.InternetConnectionAvailable() || InAppPurchasesManager.Singleton.AdRemoved)
            {
                adPending = false;
            }

            if (adPending)
            {
                // Drag stays blocked until ResumeGame or ResumeGameJNI clears it.
                _stopDrag = true;
                ShowInterstitial();
                // The counter is reset only when an ad was actually requested.
                currentFramesPlayer = 0;
            }
        }
    }

    /// <summary>
    /// Checks if the ad should be shown (player chose to participate on the ad system, we are not reseting the
    /// application).
    /// </summary>
    public void CheckForAdmobAd()
    {
        // Unlike CheckForNextAd, this path ignores AdSystemDefinitions.Active and _started. Only
        // the paid version stops it, and in that case the video check is skipped too.
        if (PaidVersionManager.IsPaidVersion)
        {
            return;
        }

        bool adPending = false;
        Game gameP1 = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame;
        if (RegularGameplayManager.Singleton.GameType.Equals("mp"))
        {
            Game gameP2 = RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame;

            // Multiplayer is more complex considering the turns
            if (AdMobIsFrameWithAd(gameP2.CurrentRound) && gameP2.CurrentTurn < 2)
            {
                // Once player 1 is past round 3, the ad is allowed even if the tutorial is not
                // finished.
                if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP || gameP1.CurrentRound > 3)
                {
                    if (!ScoreboardManager.Singleton.isGameFinished())
                    {
                        if (RegularGameplayManager.Singleton.CurrentPlayer == RegularGameplayManager.Singleton.GetPlayer(1))
                        {
                            adPending = true;
                        }
                    }
                }
            }

            // condition to show the first ad (p1 is making humpty)
            if (!adPending && gameP1.CurrentRound == 0 && AdMobIsFrameWithAd(0) && gameP1.CurrentTurn < 2)
            {
                if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP || gameP1.CurrentRound > 3)
                {
                    if (!ScoreboardManager.Singleton.isGameFinished())
                    {
                        if (RegularGameplayManager.Singleton.CurrentPlayer == RegularGameplayManager.Singleton.GetPlayer(0))
                        {
                            adPending = true;
                        }
                    }
                }
            }

        }
        else if (AdMobIsFrameWithAd(gameP1.CurrentRound) && gameP1.CurrentTurn < 2)
        {
            if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP || gameP1.CurrentRound > 3)
            {
                if (!ScoreboardManager.Singleton.isGameFinished())
                {
                    adPending = true;
                }
            }
        }

        if (adPending)
        {
            // if we are emulating or there's no internet conenction we shouldn't show the ad
            if (Application.platform == RuntimePlatform.OSXEditor || !PolarBowlerUtils.InternetConnectionAvailable() || InAppPurchasesManager.Singleton.AdRemoved)
            {
                adPending = false;
            }

            if (adPending)
            {
                // Without an assigned AdMob manager nothing is shown and drag is left as it was,
                // but currentFramesPlayer is still reset.
                if (_adMobManager)
                {
                    _stopDrag = true;
                    ShowAdMobInterstitial();
                }

                currentFramesPlayer = 0;
            }
        }

        // The video check runs on every call, whether or not an interstitial was requested.
        CheckForVideoAd();
    }

    #endregion

    #region Methods - MonoBehaviour

    private void Start()
    {
        StartAdSystem();
    }

    private void Update()
    {
        /* android resume issue is that the game doesn't wait for the app to be visible back again to return the audio,
         * so we gotta wait to return the audio once the app is visible again but the application doesn't notify this to the Unity game
         * (only pause and resume of the application through the delegate). That's why we create a variable to check if we are waiting
         * for the app to appear again (the resume delegate calls _returnAudio = true, and this is checked inside the Update method which
         * checks if the interval since we returned to the app exceeded the wait limit. We expect this to happen only in Android devices)
         */
        if (_started && AdSystemDefinitions.Active && _returnAudio && _currentTime + _timeToReturnAudio < Time.time)
        {
            // ResumeGame already unmutes at once; this applies the unmute again at least
            // _timeToReturnAudio seconds later. Example: resumed at Time.time 12.0, audio is
            // re-applied on the first frame after 13.0. Time.time does not advance while timeScale
            // is 0.
            BELVONIASoundManager.Instance.IsMuted = false;
            BELVONIASoundManager.Instance.IsMusicMuted = false;
            BELVONIASoundManager.Instance.ResumeMusicBackground();
            _returnAudio = false;

            Debug.Log("Audio returned");
        }
    }
    #endregion

    #region Methods - Native
    public void ResumeGame()
    {
        // Arms the delayed audio restore in Update, counted from _currentTime.
        _returnAudio = true;
        Time.timeScale = 1f;
        _currentTime = Time.time;
        _stopDrag = false;

        BELVONIASoundManager.Instance.IsMuted = false;
        BELVONIASoundManager.Instance.IsMusicMuted = false;
        BELVONIASoundManager.Instance.ResumeMusicBackground();

        // Also removes any loading screen left by ShowInterstitial.
        DestroyLoadingScreen();
    }

    public void ResumeGameAdMob()
    {
        // Same as ResumeGame except the loading screen is left alone, since the AdMob path never
        // creates one.
        _returnAudio = true;
        Time.timeScale = 1f;
        _currentTime = Time.time;
        _stopDrag = false;

        BELVONIASoundManager.Instance.IsMuted = false;
        BELVONIASoundManager.Instance.IsMusicMuted = false;
        BELVONIASoundManager.Instance.ResumeMusicBackground();
    }

    public void ResumeGameJNI(string pReason)
    {
        // Unlike ResumeGame, this does not arm the delayed audio restore in Update.
        Time.timeScale = 1f;
        BELVONIASoundManager.Instance.IsMuted = false;
        BELVONIASoundManager.Instance.IsMusicMuted = false;
        BELVONIASoundManager.Instance.ResumeMusicBackground();

        _stopDrag = false;
        DestroyLoadingScreen();
    }

    public void PauseGame()
    {
        // Only the time scale changes; audio and drag state are left as they are.
        Time.timeScale = 0f;
    }

    public void PauseGameJNI(string pReason)
    {
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Starts the ad system by notifying the AdSystemBinding and starting flags.
    /// </summary>
    public void StartAdSystem()
    {
        // For the paid version or an inactive system, _started stays false. That disables
        // CheckForNextAd and the audio restore in Update.
        if (PaidVersionManager.IsPaidVersion || !AdSystemDefinitions.Active)
        {
            return;
        }

        AddsSystemBinding.SetWTParameters(AdSystemDefinitions.PartnerName, AdSystemDefinitions.SiteName, AdSystemDefinitions.GameName);

        // When offline at startup, the native start and the video manager lookup are skipped, yet
        // _started is still set. ShowInterstitial re-checks the connection before each ad.
        if (PolarBowlerUtils.InternetConnectionAvailable())
        {
            AddsSystemBinding.StartAddsSystem();
            StartVideoAdSystem();
        }

        _started = true;
    }

    #endregion

    #region Methods - Private

    /// <summary>
    /// Shows the Admob interstitial
    /// </summary>
    private void ShowAdMobInterstitial()
    {
        // Audio is muted and time frozen before the native call. ResumeGameAdMob is passed as the
        // callback that undoes both.
        if (PolarBowlerUtils.InternetConnectionAvailable())
        {
            BELVONIASoundManager.Instance.IsMusicMuted = true;
            BELVONIASoundManager.Instance.IsMuted = true;
            BELVONIASoundManager.Instance.PauseMusicBackground();
            Time.timeScale = 0f;
            _adMobManager.ShowInterstitial(ResumeGameAdMob);
        }
        else
        {
            //If we don't have internet connection, we don't show AdMob interstitials
            this.ResumeGame();
        }

    }

    /// <summary>
    /// Notifies the ad system of the interstitial to be shown and pauses the game until the user interacts with the ad.
    /// </summary>
    private void ShowInterstitial()
    {
        if (AdSystemDefinitions.Active && _started && PolarBowlerUtils.InternetConnectionAvailable())
        {
            BELVONIASoundManager.Instance.IsMusicMuted = true;
            BELVONIASoundManager.Instance.IsMuted = true;
            BELVONIASoundManager.Instance.PauseMusicBackground();
            Time.timeScale = 0f;
            AddsSystemBinding.ShowInterstitial();
            // The loading screen is created after the request. InterstitialReady, ResumeGame or
            // ResumeGameJNI destroys it.
            ShowLoadingScreen();
        }
        else
        {
            // Falling back to ResumeGame undoes the drag block the caller set.
            this.ResumeGame();
        }
    }

    /// <summary>
    /// Checks if the current frame should have an ad.
    /// </summary>
    /// <returns><c>true</c>, if the frame should have an add, <c>false</c> otherwise.</returns>
    /// <param name="pCurrentFrame">Current frame.</param>
    private bool IsFrameWithAd(int pCurrentFrame)
    {
        // Reading FramesForAds here triggers the one-time PlayerPrefs load on first use.
        if (FramesForAds.Contains(pCurrentFrame))
            Debug.Log("FRAME WITH AD! " + pCurrentFrame);

        return FramesForAds.Contains(pCurrentFrame);
    }

    /// <summary>
    /// Checks if the current frame should have an admob ad.
    /// </summary>
    /// <returns><c>true</c>, if the frame should have an admob ad, <c>false</c> otherwise.</returns>
    /// <param name="pCurrentFrame">Current frame.</param>
    private bool AdMobIsFrameWithAd(int pCurrentFrame)
    {
        // These are fixed rounds, independent of FramesForAds and of the saved PlayerPrefs values.
        return pCurrentFrame == 3 || pCurrentFrame == 6 || pCurrentFrame == 9;
    }

    #region Methods - Callbacks

    /// <summary>
    /// Callback for when the interstitial is ready to be shown
    /// </summary>
    /// <param name="pIsReady">Has to be true, or else the value returned will be interpreted 
    /// as false</param>
    public void InterstitialReady(string pIsReady)
    {
        // Whatever the argument, the loading screen is removed.
        DestroyLoadingScreen();
    }

    #endregion
    #endregion
    #region Methods - InterstitialScreens
    /// <summary>
    /// Instantiate and move loading screen to front
    /// </summary>
    private void ShowLoadingScreen()
    {
        if (loadingInterstitialScreen != null)
        {
            // Each call creates a new instance, and only the latest is tracked for
            // DestroyLoadingScreen.
            _loadingScreenGameObject = Instantiate(loadingInterstitialScreen) as GameObject;
            // The prefab needs a child "text" holding "loadingText" with a BELVONIAText and a
            // Renderer. FindChild returns null when a name is missing.
            BELVONIAText text = _loadingScreenGameObject.gameObject.transform.FindChild("text").FindChild("loadingText").GetComponent<BELVONIAText>();
            text.gameObject.GetComponent<Renderer>().enabled = true;
        }

    }

    /// <summary>
    /// Destroy loading screen
    /// </summary>
    private void DestroyLoadingScreen()
    {
        // A destroyed object tests false in Unity, so repeat calls do nothing.
        if(_loadingScreenGameObject)
            Destroy(_loadingScreenGameObject);
    }
    /// <summary>
    /// Shows the video ad by notifying via AdSystemBinding.
    /// </summary>
    public void ShowVideoAd(bool forced, int pCurrentFrame = -1)
    {
        if (!PaidVersionManager.IsPaidVersion)
        {
            //En este punto se decide si con la ID x le corresponde mostar el Ad
            bool shoulShowAd = VideoAdManager.ShowVideoAd(forced, pCurrentFrame);
            // When the video manager declines, ResumeGame restores time scale, audio and drag,
            // unless an interstitial still holds the game (its own resume does that).
            if(!shoulShowAd && !_stopDrag)
            {
                //Si no le corresponde mostrar la ventana se llama al Resume
                ResumeGame();
            }           
        }
    }

    /// <summary>
    /// Starts the ad system by notifying the AdSystemBinding and starting flags.
    /// </summary>
    protected void StartVideoAdSystem()
    {
        Debug.Log("[Start Ads System]");

        // An inspector assignment takes precedence; the scene search only fills an empty field.
        if (VideoAdManager == null)
        {
            VideoAdManager = FindObjectOfType<AdsVideoManager>();
        }
    }
    /// <summary>
    /// Checks if the ad should be shown (player chose to participate on the ad system, we are not reseting the
    /// application).
    /// </summary>
    public void CheckForVideoAd()
    {
        Debug.Log("[CheckForVideoAd]");
        Game gameP1 = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame;
        // In "mp" games the video check follows player 2's round and turn, regardless of who is
        // current.
        if (RegularGameplayManager.Singleton.GameType.Equals("mp"))
        {
            Game gameP2 = RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame;

            // Multiplayer is more complex considering the turns
            if (gameP2.CurrentTurn < 2)
            {
                ShowVideoAd(false, gameP2.CurrentRound);
            }

        }
        else if (gameP1.CurrentTurn < 2)
        {
            ShowVideoAd(false, gameP1.CurrentRound);				
        }
    }

    #endregion
}
