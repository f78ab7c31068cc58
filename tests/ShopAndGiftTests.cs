/*
 * Enters the Shop or Gift screen with saved prefs and checks car browsing and buying, store
 * purchases, the tip, video and ad rewards, and the ways back to Start. Enter waits nine frames
 * because a menu button loads its screen only once its animation has run, which takes more than
 * three frames.
 */
using UnityEngine;
using Xunit;
using static Player;

public class ShopAndGiftTests
{
	private static void Enter(string button, params (string key, int value)[] saved)
	{
		Launch(saved);
		Type(button, "frames 9");
	}

	[Fact]
	public void ShopBrowsesTheCarsAndSelectsOwnedOnes()
	{
		Enter("click DoShop", ("UNLOCK0", 1), ("UNLOCK1", 0), ("UNLOCK2", 1), ("UNLOCK3", 0), ("UNLOCK4", 0), ("CAR", 4));
		Assert.True(Shown("carImage4"));
		Assert.Equal("GO!", Text("unlockStat"));
		Assert.True(Shown("leftBtn"));
		Assert.False(Shown("rightBtn"));

		// Stats going down from car 3: owned cars 0 and 2 read GO!, car 1 costs 600 and car 3
		// costs 1800.
		string[] stats = { "GO!", "600", "GO!", "1800" };
		for (int car = 3; car >= 0; car--)
		{
			Type("click DoDecreaseCar");
			Assert.Equal(stats[car], Text("unlockStat"));
			Assert.True(Shown("carImage" + car));
			Assert.False(Shown("carImage" + (car + 1)));
		}
		Assert.False(Shown("leftBtn"));
		Assert.Equal(0, Pref("CAR"));

		Type("click DoIncreaseCar", "click DoIncreaseCar", "click DoIncreaseCar", "click DoIncreaseCar");
		Assert.Equal("REMOVE ADS", Text("unlockStat"));
		Assert.False(Shown("rightBtn"));
		// CAR follows the last owned car browsed: stepping from 1 to 4 passes only car 2 as owned,
		// so CAR ends at 2.
		Assert.Equal(2, Pref("CAR"));
	}

	[Fact]
	public void ShopSellsACarForCoinsOnlyWhenThereAreEnough()
	{
		Enter("click DoShop", ("SCORE", 700));
		Assert.Equal("700", Text("moneyText"));
		Type("click DoIncreaseCar", "click DoChooseCar", "frames 5");
		Assert.True(Shown("dialogUnlock"));
		Type("click DoUnlock");
		Assert.False(Shown("dialogUnlock"));
		// Car 1 costs 600, so 700 leaves 100, and buying the car also selects it.
		Assert.Equal(100, Pref("SCORE"));
		Assert.Equal("100", Text("moneyText"));
		Assert.Equal(1, Pref("UNLOCK1"));
		Assert.Equal(1, Pref("CAR"));
		Assert.Equal("GO!", Text("unlockStat"));

		Type("click DoIncreaseCar", "click DoChooseCar", "frames 5");
		// With 100 coins, car 2 cannot be bought, and closing the dialog spends nothing.
		Assert.True(Shown("dialogNotUnlock"));
		Type("click CloseDialog");
		Assert.False(Shown("dialogNotUnlock"));
		Assert.Equal(0, Pref("UNLOCK2"));
		Assert.Equal(100, Pref("SCORE"));
	}

	[Fact]
	public void ShopDrivesAnOwnedCarOnTheChosenStage()
	{
		Enter("click DoShop", ("UNLOCK0", 1), ("UNLOCK2", 1), ("CAR", 0));
		// Choosing a car that is already owned saves it and loads the race at once.
		Type("click DoIncreaseCar", "click DoIncreaseCar", "click DoChooseCar", "frames 2");
		Assert.Equal(2, Pref("CAR"));
		Assert.Equal("Race0", Host.SceneName);
		Assert.True(Shown("car2"));
	}

	[Fact]
	public void ShopCarFourNeedsTheRemoveAdsPurchase()
	{
		Enter("click DoShop", ("SCORE", 5000));
		Type("click DoIncreaseCar", "click DoIncreaseCar", "click DoIncreaseCar", "click DoIncreaseCar", "click DoChooseCar", "frames 5");
		// Even 5000 coins do not buy car 4 while the store purchase is unpaid.
		Assert.Equal(1, Lines("Store: removeads not paid"));
		Assert.False(Shown("dialogUnlock"));
		Assert.Equal(0, Pref("UNLOCK4"));
		Assert.Equal("REMOVE ADS", Text("unlockStat"));

		// Once the store records removeads, the next choose click grants REMOVEADS and car 4 and
		// hides the banner, with no coins spent.
		UM_InAppPurchaseManager.instance.RecordBought("removeads");
		Type("click DoChooseCar", "frames 1");
		Assert.Equal(1, Pref("REMOVEADS"));
		Assert.Equal(1, Pref("UNLOCK4"));
		Assert.Equal("GO!", Text("unlockStat"));
		Assert.Equal(1, Lines("Banner 1 hidden"));
		Assert.Equal(5000, Pref("SCORE"));
	}

	[Fact]
	public void ShopShowsTheBannerAndHomeAndEscapeGoBack()
	{
		Launch();
		Type("click DoPlay", "frames 10", "click DoShop", "frames 2");
		Assert.Equal(2, Lines("Banner 1 shown"));
		Type("click DoHome", "frames 1");
		Assert.Equal("Start", Host.SceneName);
		// Escape in the shop returns to Start.
		Type("click DoShop", "frames 9", "hold Escape", "frames 1");
		Assert.Equal("Start", Host.SceneName);
	}

	[Fact]
	public void GiftShowsPricesOrPurchasedTheBalanceAndTheTipOnce()
	{
		// The saved pack flags set each status: an unbought pack shows its price, and TWO = 1
		// shows Purchased.
		Enter("click DoMore", ("ONE", 0), ("TWO", 1), ("THREE", 0), ("SCORE", 40));
		Assert.Equal("$0.99", Text("status1"));
		Assert.Equal("Purchased", Text("status2"));
		Assert.Equal("$2.99", Text("status3"));
		Assert.Equal("40", Text("money"));
		Assert.True(Shown("tip"));
		Type("click DoHideTip");
		Assert.False(Shown("tip"));

		// Once the tip has been closed, it stays hidden on later visits.
		Type("click DoHome", "frames 1", "click DoMore", "frames 10");
		Assert.False(Shown("tip"));
	}

	[Fact]
	public void GiftVideosPayFifteenEachAndAnAdClickTen()
	{
		Enter("click DoMore", ("SCORE", 40));
		// 40 + 10 for the ad tap + 15 for the video = 65, and a second video brings the total to
		// 80.
		Type("tapad", "click DoVideoAds", "frames 1");
		Assert.Equal("65", Text("money"));
		Assert.True(Playing("sound"));
		Type("click DoVideoAds", "frames 1");
		Assert.Equal(80, Pref("SCORE"));
	}

	[Fact]
	public void GiftCoinPacksPayOnceOnlyWhenBought()
	{
		Enter("click DoMore", ("SCORE", 40));
		// An unpaid pack prints a not-paid line and pays nothing.
		Type("click Purchase 2", "frames 1");
		Assert.Equal(1, Lines("Store: two not paid"));
		Assert.Equal("$1.99", Text("status2"));
		Assert.Equal(40, Pref("SCORE"));

		UM_InAppPurchaseManager.instance.RecordBought("two");
		Type("frames 5");
		// After RecordBought the pack pays 1500 within five frames (40 + 1500 = 1540). Clicking it
		// again neither reaches the store nor pays a second time.
		Assert.Equal(1540, Pref("SCORE"));
		Assert.Equal("Purchased", Text("status2"));
		Type("click Purchase 2", "frames 1");
		Assert.Equal(1, Lines("Store: two not paid"));
		Assert.DoesNotContain("Store: two bought", Printed.ToString());
		Assert.Equal(1540, Pref("SCORE"));
	}

	[Fact]
	public void GiftHomeAndEscapeGoBack()
	{
		Enter("click DoMore");
		Type("click DoHome", "frames 1");
		Assert.Equal("Start", Host.SceneName);
		Type("click DoMore", "frames 9", "hold Escape", "frames 1");
		Assert.Equal("Start", Host.SceneName);
	}
}
