/// <summary>
/// Ad system definitions, read once from the "AdSystem" feature of the build configuration.
/// </summary>
public class AdSystemDefinitions
{
	private const string ADSYSTEM_ID = "AdSystem";
	private const string ACTIVE_KEY = "Active";
	private const string GAME_NAME_KEY = "GameName";
	private const string PARTNER_NAME_KEY = "PartnerName";
	private const string SITE_NAME_KEY = "SiteName";

	/// <summary>
	/// This guard makes the configuration be read at most once; it is set only after all four
	/// reads, so if a read throws, the next getter tries again.
	/// </summary>
	private static bool _didReadConfiguration = false;
	private static bool _active;
	private static string _gameName;
	private static string _siteName;
	private static string _partnerName;

	public static bool Active
	{
		// Every getter calls ReadConfiguration first, so whichever property is used first triggers
		// the single read.
		get { ReadConfiguration(); return _active; }
	}

	public static string GameName
	{
		get { ReadConfiguration(); return _gameName; }
	}

	public static string SiteName
	{
		get { ReadConfiguration(); return _siteName; }
	}

	public static string PartnerName
	{
		get { ReadConfiguration(); return _partnerName; }
	}

	private static void ReadConfiguration()
	{
		if (_didReadConfiguration)
		{
			return;
		}
		BuildConfigurationReader reader = BuildConfigurationReader.Instance;
		// All four values come from the same "AdSystem" feature, under their own keys.
		_active = reader.ReadBoolConfiguration(ADSYSTEM_ID, ACTIVE_KEY);
		_gameName = reader.ReadStringConfiguration(ADSYSTEM_ID, GAME_NAME_KEY);
		_partnerName = reader.ReadStringConfiguration(ADSYSTEM_ID, PARTNER_NAME_KEY);
		_siteName = reader.ReadStringConfiguration(ADSYSTEM_ID, SITE_NAME_KEY);
		_didReadConfiguration = true;
	}
}
