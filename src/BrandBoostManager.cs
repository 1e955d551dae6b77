using UnityEngine;


/// <summary>
/// Controls the brand boost campaigns and forwards the requests to the brand boost binding.
/// </summary>
public class BrandBoostManager : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// These are the reason codes arriving in BrandBoostFinished: "0" means accepted and "1"
    /// dismissed. Anything else, including null, is logged as a close by error.
    /// </summary>
    private const string BRAND_BOOST_DISMISSED = "1";

    private const string BRAND_BOOST_ACCEPTED = "0";

    /// <summary>
    /// For how much of seconds should the audio be off after pausing the game.
    /// </summary>
    private const float _timeToReturnAudio = 1f;
    #endregion

    #region Events

    /// <summary>
    /// Event fired when the brand boost is closed by the user.
    /// </summary>
    public event System.Action<BrandBoostManager> OnBrandBoostFinished;
    #endregion
    #region Inspector fields and properites
    public GameObject bonusCrateScreen;
    public AudioClip ingameMusic;
    #endregion

    #region Static fields and properites

    /// <summary>
    /// Singleton of the BrandBoostManager.
    /// </summary>
    private static BrandBoostManager _singleton;
    #endregion

    #region Fields
    /// <summary>
    /// Flags indicates if the player accessed the bonus crates by the home screen.
    /// </summary>
    private bool _isLoadedFromHud;

    /// <summary>
    /// Flag that indicates if the banner should be hided only for this session.
    /// </summary>
    private bool _hideBannerThisSession;

    /// <summary>
    /// Flag that indicates if we shoud await to return the audio of the game to make sure the ads system loaded completly.
    /// </summary>
    private bool _returnAudio;
    
    /// <summary>
    /// Indicates for how much time the game should wait before return the audio
    /// (because we can't trust the callback delay).
    /// </summary>
    private float _currentTime;

    /// <summary>
    /// Flags that indicates if the drag should be stopped or not.
    /// </summary>
    private bool _stopDrag;

    /// <summary>
    /// Indicates if the system is started.
    /// </summary>
    private bool _started;

    /// <summary>
    /// Flags to disable brandboost
    /// </summary>
    private bool _disableBrandboost = true;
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
    /// Flag that indicates if the banner should be hided only for this session.
    /// </summary>
    public bool HideBannerThisSession
    {
        get
        {
            return _hideBannerThisSession;
        }
        set
        {
            _hideBannerThisSession = value;
        }
    }

    /// <summary>
    /// Flags indicates if the player accessed the bonus crates by the home screen.
    /// </summary>
    public bool IsLoadedFromHud
    {
        get
        {
            return _isLoadedFromHud;
        }
        set
        {
            _isLoadedFromHud = value;
        }
    }

    #endregion

    #region Methods - MonoBehaviour
    /// <summary>
    /// Unity method called after the object is instantiated. We use this method to initialize the brandboost,
    /// as the id string as already been retrieved from the BuildConfigurationReader.
    /// </summary>
    private void Start()
    {
        // While _disableBrandboost is true, Start, Update, ShowBrandBoost, CheckForCampaign and
        // StartBrandBoost do nothing. Because _started then stays false, BrandBoostFinished does
        // nothing either.
        if (_disableBrandboost)
            return;

        StartBrandBoost();
    }

    /// <summary>
    /// Unity method called on each update loop. We use this method to detect when the brand boost finished closing.
    /// </summary>
    private void Update()
    {
        /* android resume issue is that the game doesn't wait for the app to be visible back again to return the audio,
         * so we gotta wait to return the audio once the app is visible again but the application doesn't notify this to the Unity game
         * (only pause and resume of the application through the delegate). That's why we create a variable to check if we are waiting
         * for the app to appear again (the resume delegate calls _returnAudio = true, and this is checked inside the Update method which
         * checks if the interval since we returned to the app exceeded the wait limit. We expect this to happen only in Android devices)
         */

        if (BrandBoostDefinitions.Active && _started && !_disableBrandboost && _returnAudio && _currentTime + _timeToReturnAudio < Time.time)
        {
            // Audio comes back only here, at least _timeToReturnAudio seconds after
            // BrandBoostFinished. Unlike AddSystemManager.ResumeGame, there is no immediate
            // unmute.
            BELVONIASoundManager.Instance.IsMuted = false;
            BELVONIASoundManager.Instance.IsMusicMuted = false;
            BELVONIASoundManager.Instance.ResumeMusicBackground();
            _returnAudio = false;

            Debug.Log("Audio returned");
        }
    }

    #endregion
    #region Properites

    /// <summary>
    /// Singleton of the BrandBoostManager.
    /// </summary>
    public static BrandBoostManager Singleton
    {
        get
        {
            // The instance is cached after the first lookup. An object created here has no tag and
            // no inspector references.
            if (_singleton == null)
            {
                GameObject gameObject = GameObject.FindGameObjectWithTag(Definitions.BRAND_BOOST_MANAGER);

                if (gameObject == null)
                {
                    gameObject = new GameObject("BrandBoostManager");
                    _singleton = gameObject.AddComponent<BrandBoostManager>();
                }
                else
                {
                    _singleton = GameObject.FindGameObjectWithTag(Definitions.BRAND_BOOST_MANAGER).GetComponent<BrandBoostManager>();
                }      
            }
            return _singleton;
        }
    }
    #endregion

    #region Methods - Public

    /// <summary>
    /// Listener for when the brand boost finishes, no matter if the user accepted or dismissed it.
    /// </summary>
    /// <param name="pReason">Reason for the brand boost to be closed. 0 to accepted and 1 to dismissed.</param>
    public void BrandBoostFinished(string pReason)
    {
        // Calls are ignored until StartBrandBoost has succeeded. The time scale that
        // ShowBrandBoost sets to 0 is restored only here.
        if (BrandBoostDefinitions.Active &&
            _started)
        {
            Debug.Log("Callback when brandboost finished");
            _returnAudio = true;
            Time.timeScale = 1f;
            _currentTime = Time.time;

            if (pReason != null && pReason.Equals(BRAND_BOOST_ACCEPTED))
            {
                Debug.Log("Give Item to player");
                // When opened from the home screen, the reward goes to the bonus crate screen.
                // Otherwise one crate is added and the crate selector is told to refresh its
                // count.
                if (_isLoadedFromHud)
                {
                    RegularGameplayManager.Singleton.MenuController.Goto(MenuManager.Screens.BONUS_CRATE_SCREEN);
                }
                else
                {
                    CrateSelector.numberOfCrates++;
                    CrateSelector._isWaitForTap = false;
                    CrateSelector._updateCrateAmount = true;
                }

            }
            else if (pReason != null && pReason.Equals(BRAND_BOOST_DISMISSED))
            {
                Debug.Log("Brandboost abandoned");
            }
            else
            {
                Debug.Log("Brandboost closed by error");
            }

            // Drag is released and listeners are notified for every reason code, including errors.
            StopDrag = false;
            if (OnBrandBoostFinished != null)
            {
                OnBrandBoostFinished(this);
            }
        }
    }

    /// <summary>
    /// Listener for when the user tapped the Brand boost banner
    /// </summary>
    public void BrandBoostTapped()
    {
        Debug.Log("Brand boost tapped callback Unity");
    }

    /// <summary>
    /// Shows the ad by notifying via BrandBoostBinding.
    /// </summary>
    public void ShowBrandBoost()
    {
        // Freezes time and mutes audio. Only BrandBoostFinished resumes time, and Update unmutes
        // about a second after that.
        if (BrandBoostDefinitions.Active && PolarBowlerUtils.InternetConnectionAvailable() && _started && !_disableBrandboost)
        {
            StopDrag = true;
            BELVONIASoundManager.Instance.IsMusicMuted = true;
            BELVONIASoundManager.Instance.IsMuted = true;
            BELVONIASoundManager.Instance.PauseMusicBackground();
            Time.timeScale = 0f;
            BrandBoostBinding.ShowBrandBoost();

        }
    }

    /// <summary>
    /// Checks if theres some campaign active or not 
    /// </summary>
    public void CheckForCampaign()
    {
        if (BrandBoostDefinitions.Active && PolarBowlerUtils.InternetConnectionAvailable() && _started && !_disableBrandboost)
        {
            BrandBoostBinding.CheckForCampaign();
        }
    }

    /// <summary>
    /// Callback with the existance of the campaign in the brandboost
    /// </summary>
    public void ExistCampaign(string pIsCampaignActive)
    {
        // Only the exact, case-sensitive "true" counts; null or any other text means no campaign.
        if (pIsCampaignActive != null && pIsCampaignActive.Equals("true"))
        {
            campaingAvailable = true;
        }
        else
        {
            campaingAvailable = false;
        }
    }

    /// <summary>
    /// Starts the brand boost by notifying the BrandBoostBinding.
    /// </summary>
    public void StartBrandBoost()
    {
        if (BrandBoostDefinitions.Active && !_disableBrandboost)
        {
            BrandBoostBinding.SetWTParameters(BrandBoostDefinitions.PartnerName, BrandBoostDefinitions.SiteName, BrandBoostDefinitions.GameName);

            // _started is set only when online at this point, so starting offline leaves the brand
            // boost off until this is called again.
            if (PolarBowlerUtils.InternetConnectionAvailable())
            {
                BrandBoostBinding.StartBrandBoost();
                _started = true;
            }
        }
    }

    /// <summary>
    /// Static, so the value is shared by every instance and persists across scenes.
    /// </summary>
    public static bool campaingAvailable = false;
    #endregion
}
