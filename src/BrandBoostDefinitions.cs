/// <summary>
/// Brand boost definitions.
/// </summary>
public class BrandBoostDefinitions
{
    #region Constants
    /// <summary>
    /// Feature id and keys passed to BuildConfigurationReader, which looks them up under the
    /// current target platform and build type.
    /// </summary>
    private const string BRANDBOOST_ID = "BrandBoost";
    private const string ACTIVE_KEY = "Active";
    private const string GAME_NAME_KEY = "GameName";
    private const string PARTNER_NAME_KEY = "PartnerName";
    private const string SITE_NAME_KEY = "SiteName";
    #endregion

    #region Fields
    /// <summary>
    /// Cached values, filled all at once by ReadConfiguration on the first access to any of the
    /// four properties.
    /// </summary>
    private static bool _active;
    private static string _gameName;
    private static string _siteName;
    private static string _partnerName;
    #endregion

    #region Properties
    /// <summary>
    /// Guard shared by every getter, so whichever property is read first loads all four values.
    /// </summary>
    private static bool _didReadConfiguration = false;
    public static bool Active
    {
        get
        {
            if (!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _active;
        }
    }

    public static string GameName
    {
        get
        {
            if (!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _gameName;
        }
    }

    public static string SiteName
    {
        get
        {
            if (!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _siteName;
        }
    }

    public static string PartnerName
    {
        get
        {
            if (!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _partnerName;
        }
    }
    #endregion

    private static void ReadConfiguration()
    {
        // Active is true only when the stored value is exactly "true"; any other text reads as
        // false.
        _active = BuildConfigurationReader.Instance.ReadBoolConfiguration(BRANDBOOST_ID, ACTIVE_KEY);
        _gameName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID, GAME_NAME_KEY);
        _partnerName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID, PARTNER_NAME_KEY);
        _siteName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID, SITE_NAME_KEY);
        // Set after all four reads, so later getters return the cached values without looking up
        // the configuration again.
        _didReadConfiguration = true;
    }
}
