/*
 * xUnit tests for in-app purchases and the crate inventory. GoogleIAB.PlayerPays decides whether a
 * purchase succeeds. The tests start purchases through InAppPurchasesManager.Singleton and run one
 * frame for the store's answer. They then check the crate count, the ad-removed flag, the popup
 * and the log. A plain EngineLoop.Restart between loads keeps saved data, which shows what
 * outlasts a restart. PopUp looks the popup up anew on each read, so it is null once closed.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class PurchaseTests : SceneTest
{
	private static PopUpManager PopUp
	{
		get { return Object.FindObjectOfType<PopUpManager>(); }
	}

	[Fact]
	public void EachPlatformGetsItsStoreAndASecondManagerRemovesItself()
	{
		// Platforms and expected store types pair by index, and two of the platforms share one
		// store type.
		BuildDefinitions.TargetPlatform[] platforms = { BuildDefinitions.TargetPlatform.iOS, BuildDefinitions.TargetPlatform.WildTangent, BuildDefinitions.TargetPlatform.Amazon, BuildDefinitions.TargetPlatform.AmazonTV, BuildDefinitions.TargetPlatform.GooglePlay };
		System.Type[] stores = { typeof(IphoneInAppPurchasesManager), typeof(AndroidInAppPurchasesManager), typeof(AmazonInAppPurchasesManager), typeof(AmazonInAppPurchasesManager), typeof(GooglePlayAppPurchasesManager) };
		for (int i = 0; i < platforms.Length; i++)
		{
			// Each pass restarts before setting the platform, so the store singleton is created
			// anew for it.
			EngineLoop.Restart(true);
			BuildDefinitions.CurrentTargetPlatform = platforms[i];
			ExampleScene.Load();
			Assert.IsType(stores[i], InAppPurchasesManager.Singleton);
			// The store singleton sits under a parent object that itself carries an
			// InAppPurchasesManager.
			Assert.Same(Object.FindObjectOfType<InAppPurchasesManager>().transform, InAppPurchasesManager.Singleton.transform.parent);
		}

		GameObject second = new GameObject("SecondManager");
		// A second manager removes its own component at once, and the singleton stays the store
		// from the last pass.
		second.AddComponent<InAppPurchasesManager>();
		Assert.Null(second.GetComponent<InAppPurchasesManager>());
		Assert.IsType<GooglePlayAppPurchasesManager>(InAppPurchasesManager.Singleton);
	}

	[Fact]
	public void APaidCratePurchaseAddsTheCratesAndItsPopupClosesWithPurchaseCompleted()
	{
		GoogleIAB.PlayerPays = true;
		LoadScene();
		int completed = 0;
		InAppPurchasesManager.Singleton.PurchaseCompleted += x => completed++;

		// After one frame the 25 crates are added, the product is consumed and the popup shows the
		// result; PurchaseCompleted fires only when the close button is clicked.
		InAppPurchasesManager.Singleton.PurchaseCrates(25);
		Frames(1);

		Assert.Equal(25, CrateInventoryManager.Instance.AmountOfPurchasedCrates());
		Assert.Contains("GoogleIAB: consumeProduct test_25_crate", Log);
		Assert.Equal("Purchase completed", PopUp.messageText.Text);
		Click(PopUp.closeButton);
		Assert.Equal(1, completed);
		Assert.Null(PopUp);
	}

	[Fact]
	public void APaidAdRemovalMakesThePaidVersionAndTheStoreGivesItBackAfterARestart()
	{
		GoogleIAB.PlayerPays = true;
		LoadScene();
		Assert.False(PaidVersionManager.IsPaidVersion);

		// Removing ads makes the build count as paid. After a restart that flag is false until
		// load, which sets AdRemoved again from the store.
		InAppPurchasesManager.Singleton.RemoveAd();
		Frames(1);
		Assert.True(InAppPurchasesManager.Singleton.AdRemoved);
		Assert.True(PaidVersionManager.IsPaidVersion);

		EngineLoop.Restart();
		Assert.False(PaidVersionManager.IsPaidVersion);
		LoadScene();
		Assert.True(InAppPurchasesManager.Singleton.AdRemoved);
		Assert.Equal("true", PlayerPrefs.GetString(Definitions.REMOVE_ADS));
	}

	[Fact]
	public void UnpaidPurchasesAddNothing()
	{
		LoadScene();

		// Without PlayerPays set, both purchases fail, nothing is added and no popup remains.
		InAppPurchasesManager.Singleton.PurchaseCrates(10);
		InAppPurchasesManager.Singleton.RemoveAd();
		Frames(1);

		Assert.Contains("Purchase Failed", Log);
		Assert.Equal(0, CrateInventoryManager.Instance.AmountOfPurchasedCrates());
		Assert.False(InAppPurchasesManager.Singleton.AdRemoved);
		Assert.Null(PopUp);
	}

	[Fact]
	public void BeforeBillingAnswersThePopupAsksToCheckTheConnection()
	{
		ExampleScene.Load();
		// Loaded without LoadScene's frames, billing has not answered yet, so the purchase only
		// shows the connection popup and sends no product request.
		InAppPurchasesManager.Singleton.PurchaseCrates(10);

		Assert.Equal("Check your internet\nconnection", PopUp.messageText.Text);
		Assert.DoesNotContain("purchaseProduct", Log);
	}

	[Fact]
	public void AnAmountOtherThan10Or25Or50DoesNothing()
	{
		GoogleIAB.PlayerPays = true;
		LoadScene();

		// 20 matches no crate product, so no request is sent and no popup appears.
		InAppPurchasesManager.Singleton.PurchaseCrates(20);
		Frames(1);

		Assert.DoesNotContain("purchaseProduct", Log);
		Assert.Null(PopUp);
	}

	[Fact]
	public void OwnedCratesAreConsumedWhenTheInventoryIsQueried()
	{
		GoogleIAB.PlayerPays = true;
		LoadScene();
		InAppPurchasesManager.Singleton.PurchaseCrates(50);
		EngineLoop.Restart();

		int mark = Log.Length;
		// The owned 50-crate product is found by the inventory query at the next load and
		// consumed.
		LoadScene();
		Assert.Contains("GoogleIAB: consumeProduct test_50crates", LogSince(mark));
	}

	[Fact]
	public void CratesAreBoughtUsedGivenBackAndKeptAfterARestart()
	{
		CrateInventoryManager crates = CrateInventoryManager.Instance;
		int changes = 0;
		crates.OnCrateAmountChange += x => changes++;

		// Worked count: 10 - 1 + 3 + 1 = 13; it is saved, so a new InventoryManager after a
		// restart reads 13 under the purchased crates key.
		crates.CratesWerePurchased(10);
		crates.CrateWasUsed();
		crates.CrateWasntUsed(3);
		crates.SingleCrateWasPurchased();

		Assert.Equal(13, crates.AmountOfPurchasedCrates());
		Assert.True(crates.HasPurchasedCrates());
		Assert.Equal(5, changes);
		EngineLoop.Restart();
		Assert.Equal(13, new InventoryManager().AmountOfInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY));
	}

	[Fact]
	public void TheInventoryGivesNoMoreThanItHoldsAndNothingUnknown()
	{
		InventoryManager inventory = InventoryManager.Instance;
		inventory.AddInventoryItem("gems", 2);

		// Retrieving more than is held, retrieving an unknown id and adding zero all leave the
		// stock unchanged; the last two log errors.
		inventory.RetrieveInventoryItem("gems", 3);
		inventory.RetrieveInventoryItem("coins");
		inventory.AddInventoryItem("gems", 0);

		Assert.Equal(2, inventory.AmountOfInventoryItem("gems"));
		Assert.Equal(0, inventory.AmountOfInventoryItem("coins"));
		Assert.Contains("Tried to retrieve unexisting item id! coins", Log);
		Assert.Contains("Invalid parameter sent to AddInventoryItem. Should be > 0. Received: 0", Log);
	}

	[Fact]
	public void FreeCratesComeOnceAndOnlyInThePaidVersion()
	{
		// A first launch before the paid version gives nothing; after ads are removed it gives 5
		// crates once, and a repeat call adds none.
		CrateInventoryManager.Instance.AppWasLaunchedForTheFirstTime();
		Assert.Equal(0, CrateInventoryManager.Instance.AmountOfPurchasedCrates());

		GoogleIAB.PlayerPays = true;
		LoadScene();
		InAppPurchasesManager.Singleton.RemoveAd();
		Frames(1);
		CrateInventoryManager.Instance.AppWasLaunchedForTheFirstTime();
		CrateInventoryManager.Instance.AppWasLaunchedForTheFirstTime();

		Assert.Equal(5, CrateInventoryManager.Instance.AmountOfPurchasedCrates());
	}
}
