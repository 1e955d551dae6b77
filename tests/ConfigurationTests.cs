/*
 * Checks that the build configuration reader and the definition classes built on it give each
 * target platform's settings, and fall back with a log line on a missing feature or key. It also
 * checks how the brand boost, multiplier and rate message managers behave on those settings.
 * Several tests change BuildDefinitions.CurrentTargetPlatform partway through, so every read after
 * the change answers for the new platform.
 */
using UnityEngine;
using Xunit;

public class ConfigurationTests : SceneTest
{
	private static BuildConfigurationReader Reader
	{
		get { return BuildConfigurationReader.Instance; }
	}

	[Fact]
	public void TheReaderReadsTheSettingsOfTheBuildsPlatform()
	{
		// These first reads use the platform in force before the test switches it.
		Assert.Equal("partner", Reader.ReadStringConfiguration("AdSystem", "PartnerName"));
		Assert.True(Reader.ReadBoolConfiguration("Purchases", "CratePurchasesActive"));
		Assert.True(Reader.ReadBoolConfiguration("BrandBoost", "Active"));

		BuildDefinitions.CurrentTargetPlatform = BuildDefinitions.TargetPlatform.Amazon;
		// After the switch to Amazon, the same reader gives that platform's settings: the ad
		// system is off.
		Assert.False(Reader.ReadBoolConfiguration("AdSystem", "Active"));
		Assert.False(Reader.ReadBoolConfiguration("AdSystem", "GameName"));
	}

	[Fact]
	public void AMissingFeatureOrKeyLogsAndGivesTheFallback()
	{
		// A missing feature logs twice, once for the missing BuildFeature entry and once for the
		// key, and a string read gives null.
		Assert.Null(Reader.ReadStringConfiguration("Leaderboards", "Active"));
		Assert.Contains("Couldn't find child tag: BuildFeature with pair: ( id, Leaderboards )", Log);
		Assert.Contains("Couldn't find Active configuration for the feature: Leaderboards", Log);

		// Missing keys give the type's default (0, 0f, false), and each one is logged.
		Assert.Equal(0, Reader.ReadIntConfiguration("AdSystem", "Retries"));
		Assert.Equal(0f, Reader.ReadFloatConfiguration("AdSystem", "Delay"));
		Assert.False(Reader.ReadBoolConfiguration("AdSystem", "Muted"));
		Assert.Contains("Couldn't find Delay configuration for the feature: AdSystem", Log);
	}

	[Fact]
	public void TheDefinitionsAreReadOnce()
	{
		Assert.True(BrandBoostDefinitions.Active);
		Assert.True(AdSystemDefinitions.Active);
		Assert.Equal("site", AdSystemDefinitions.SiteName);
		Assert.True(PurchasesDefinitions.CratePurchasesAvailable);

		// Values read before the switch to iOS are expected to stay the same after it.
		BuildDefinitions.CurrentTargetPlatform = BuildDefinitions.TargetPlatform.iOS;
		Assert.True(BrandBoostDefinitions.Active);
		Assert.True(AdSystemDefinitions.Active);
	}

	[Fact]
	public void TheSwitchedOffBrandBoostDoesNothing()
	{
		LoadScene();
		BrandBoostManager brandBoost = BrandBoostManager.Singleton;

		brandBoost.ShowBrandBoost();
		brandBoost.CheckForCampaign();
		brandBoost.StartBrandBoost();
		// Even the finish message, sent straight to the tagged manager, leaves the time scale at 1
		// and the crate count at 0.
		GameObject.FindGameObjectWithTag(Definitions.BRAND_BOOST_MANAGER).SendMessage("BrandBoostFinished", "0");

		Assert.DoesNotContain("BrandBoostBinding", Log);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, CrateSelector.numberOfCrates);
	}

	[Fact]
	public void OnlyTrueMeansACampaign()
	{
		BrandBoostManager brandBoost = BrandBoostManager.Singleton;
		brandBoost.ExistCampaign("true");
		Assert.True(BrandBoostManager.campaingAvailable);
		// The check is case sensitive: only the exact "true" sets the flag, and "True" clears it
		// again.
		brandBoost.ExistCampaign("True");
		Assert.False(BrandBoostManager.campaingAvailable);
	}

	[Fact]
	public void TheBrandBoostSingletonIsTheTaggedManagerOrANewOne()
	{
		// With no scene loaded, Singleton creates a fresh untagged object named BrandBoostManager.
		BrandBoostManager made = BrandBoostManager.Singleton;
		Assert.Equal("BrandBoostManager", made.gameObject.name);
		Assert.Equal("Untagged", made.gameObject.tag);

		// Restart(true) sets the statics anew, so after the scene loads, Singleton finds the
		// tagged manager instead of the earlier object.
		EngineLoop.Restart(true);
		ExampleScene.Load();
		Assert.Same(GameObject.FindGameObjectWithTag(Definitions.BRAND_BOOST_MANAGER).GetComponent<BrandBoostManager>(), BrandBoostManager.Singleton);
	}

	[Fact]
	public void TheMultipliersAreTheRegularGamesOrTheArcadeGames()
	{
		LoadScene();
		MultiplierManager multipliers = MultiplierManager.Singleton;

		Assert.Equal(3, multipliers.GetAmountOfMultipliers());
		Assert.Same(multipliers.RegularGameMultipliers[1], multipliers.GetMultiplierByIndex(1));
		// Regular games have 3 multipliers and arcade games 5, so index 4 exists only in arcade
		// mode. GetMultiplierByIndex returns the same object that the current mode's list holds.
		MenuManager.currentIngame = MenuManager.Ingames.ARCADE;
		Assert.Equal(5, multipliers.GetAmountOfMultipliers());
		Assert.Same(multipliers.ArcadeGameMultipliers[4], multipliers.GetMultiplierByIndex(4));
	}

	[Fact]
	public void ResettingTheRateMessageForgetsTheAnswer()
	{
		LoadScene();
		PlayerPrefs.SetInt("AppRated", 1);

		Object.FindObjectOfType<RateMessageManager>().ResetRateMessageAnswer();

		Assert.False(PlayerPrefs.HasKey("AppRated"));
	}
}
