/*
 * Exercises the item screens and purchases: owned counts and ticks, the purchase history and buy
 * window, a store that reports an unpaid purchase, and one that pays. Counts live in PlayerPrefs
 * under ITEM_HAVE, ITEM_HAVE_FREE and ITEM_USE keys with the item number appended. Setting
 * LoginDate to today keeps the login bonus from adding free items.
 */
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ItemTests : TestBase
{
	[Fact]
	public void ItemsShowTheirCountsAndTickOnlyWhenOwned()
	{
		PlayerPrefs.SetInt("ITEM_HAVE2", 4);
		PlayerPrefs.SetString("LoginDate", System.DateTime.Now.ToString("yyyyMMdd"));
		Title();
		// Item 1 is not owned, so clicking it leaves ITEM_USE1 at 0; item 2 is owned, so its click
		// sets ITEM_USE2 to 1 and a second click clears it.
		Play("click Title ClickItemOn\nclick Items ClickItem1\nclick Items ClickItem2");
		Assert.Equal(("毒キノコ✖0", "(無料:0/課金:0)"), (Label("Item1Label"), Label("Item1Count")));
		Assert.Equal(("葉っぱ✖4", "(無料:0/課金:4)"), (Label("Item2Label"), Label("Item2Count")));
		Assert.False(Shown("Check1"));
		Assert.True(Shown("Check2"));
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("ITEM_USE1"), PlayerPrefs.GetInt("ITEM_USE2")));
		Host.Click("Items", "ClickItem2");
		Assert.Equal(0, PlayerPrefs.GetInt("ITEM_USE2"));

		Host.Click("Items", "SetItemHistoryOn");
		Assert.Equal("購入分:4 無料配布分:0", Label("History2"));
		Host.Click("Items", "OpenBuyWindowItem2");
		Assert.True(Shown("BuyButton2"));
		Assert.False(Shown("BuyButton1"));
		Assert.StartsWith("葉っぱ 30個セット", Label("BuyExplain"));
	}

	[Fact]
	public void TheStoreAnswersUnpaidWithTheSignInFailedWindow()
	{
		Title();
		// With the default store, the purchase ends in the sign-in failure window after 30 frames,
		// and no items are added.
		Play("click Title ClickItemOn\nclick Items OpenBuyWindowItem1\nclick Store BuyConsumable\nclick Items SetLoadingOn\nframes 30");
		Assert.True(Shown("SigninFailWindow"));
		Assert.False(Shown("LoadingWindow"));
		Assert.Equal(0, PlayerPrefs.GetInt("ITEM_HAVE1"));
	}

	/// <summary>A store that takes the payment: for this test alone.</summary>
	class PaidStore : IStoreController
	{
		public IStoreListener listener;
		public ProductCollection products { get; set; }
		/// <summary>
		/// Any purchase goes straight to the listener's ProcessPurchase, so it completes at once.
		/// </summary>
		public void InitiatePurchase(Product product) => listener.ProcessPurchase(new PurchaseEventArgs(product));
	}

	[Fact]
	public void APaidPackAddsThirtyAndTheCompleteWindowShowsTheCounts()
	{
		// Purchaser keeps its store controller in a private static field, which is read and
		// replaced here through reflection.
		var stored = typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static);
		Title();
		// The field is read after one frame has run, and its product list is handed to the paying
		// store.
		Host.Frames(1);
		var unpaid = (IStoreController)stored.GetValue(null);
		var purchaser = Get<Purchaser>("Store");
		stored.SetValue(null, new PaidStore { listener = purchaser, products = unpaid.products });
		// The saved controller is put back in finally, so later tests see the unpaid store again.
		try
		{
			Play("click Title ClickItemOn\nclick Items OpenBuyWindowItem1\nclick Store BuyConsumable\nclick Items SetLoadingOn\nframes 30");
			// The pack adds 30 bought items, and the label also counts the one free item from the
			// day's login bonus: 1 + 30 = 31.
			Assert.True(Shown("BuyCompleteWindow"));
			Assert.Equal(30, PlayerPrefs.GetInt("ITEM_HAVE1"));
			Assert.Equal("毒キノコ✖31(無料:1/課金:30)", Label("CompleteCount"));
			Play("click BuyCompleteWindow ClosedWin\nclick Items SetItemBuyOff");
			Assert.Equal("毒キノコ✖31", Label("Item1Label"));
		}
		finally { stored.SetValue(null, unpaid); }
	}
}
