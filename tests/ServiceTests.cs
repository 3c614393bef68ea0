// The gold screen, social events, promo codes, purchases, offerwalls and share rewards,
// through the game's screens, the SDK stand-ins and the stub server. (The time event: MainScreenTests.)
using System;
using Xunit;
using static Play;

public class ServiceTests
{
	/// <summary>
	/// The popup is a clone under Main/Parent_Layer, while the prefab itself stays under Main.
	/// </summary>
	const string Coupon = "Main/Parent_Layer/PromoCode_Global_Prefab(Clone)";
	const string GoldScreen = "Base/GoldAndEvent";

	/// <summary>Types CODE into a new promo code popup and uses it; returns the screen, then closes what is left.</summary>
	static string UseCode(GameHost host, string code)
	{
		// The screen is read before the close, and the close destroys the clone, so each call
		// works on a fresh copy.
		string screen = host.Do("tap Main OnPromoCode", "type " + Coupon + "/LabelCoupon " + code, "tap " + Coupon + " OnCouponUse", "wait 1", "show");
		host.Do("tap " + Coupon + " OnClose", "wait 1");
		return screen;
	}

	[Fact]
	public void PromoCodePaysGoldOnceThenAnswersUsed()
	{
		GameHost host = Launch();
		int gold = Gold();
		Assert.Contains("toast: Coupon reward: 100", UseCode(host, "GOLD-0100-FREE"));
		Assert.Equal(gold + 100, Gold());
		// The same code typed without dashes is answered as already used and pays nothing.
		Assert.Contains("toast: This coupon has already been used.", UseCode(host, "GOLD0100FREE"));
		Assert.Equal(gold + 100, Gold());
		Assert.Null(GameHost.Find(Coupon)); // each popup is a copy of the prefab, destroyed on close
		Assert.NotNull(GameHost.Find("Main/PromoCode_Global_Prefab"));
	}

	[Fact]
	public void PromoCodeErrorsEachHaveTheirToast()
	{
		GameHost host = Launch();
		int gold = Gold();
		Assert.Contains("toast: This coupon code is not valid.", UseCode(host, "NOPE-0000-0000"));
		// Two codes of the LUCK kind are accepted, and the third of that kind is refused.
		UseCode(host, "LUCK-0001-GOLD");
		UseCode(host, "LUCK-0002-GOLD");
		Assert.Contains("toast: You cannot use any more coupons of this kind.", UseCode(host, "LUCK-0003-GOLD"));
		// An empty code gives no toast at all.
		Assert.DoesNotContain("toast:", UseCode(host, ""));
		// GAME_OFFLINE makes the use fail with the no-network toast. Play.Start clears this
		// variable for later tests. The +100 here comes from the two accepted LUCK codes only.
		Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
		Assert.Contains("toast: No network connection.", UseCode(host, "GOLD-0100-FREE"));
		Assert.Equal(gold + 100, Gold());
	}

	[Fact]
	public void GoldScreenVideosPayEightGoldUpToFive()
	{
		GameHost host = Launch();
		int gold = Gold();
		// Each video pays 8 gold and moves the count label up, shown as x/5.
		host.Do("tap Main OnEvent", "wait 1", "tap " + GoldScreen + "/ObjectVideoButton OnVideoView", "wait 1");
		Assert.Equal(gold + 8, Gold());
		Assert.Contains("label " + GoldScreen + "/LabelGold: " + (gold + 8), host.Show());
		Assert.Contains("LabelVideoCount: 1/5", host.Show());
		// Four more videos reach 5/5, which is 40 gold in all. A sixth is refused and the complete
		// mark shows.
		for (int i = 0; i < 4; i++)
			host.Do("tap " + GoldScreen + "/ObjectVideoButton OnVideoView", "wait 1");
		Assert.Contains("LabelVideoCount: 5/5", host.Show());
		Assert.StartsWith("refused", host.Run("tap " + GoldScreen + "/ObjectVideoButton OnVideoView"));
		Assert.True(Shown(GoldScreen + "/ObjectVideoComplete"));
		Assert.Equal(gold + 40, Gold());
	}

	[Fact]
	public void SocialEventsPayOnceAndShowComplete()
	{
		GameHost host = Launch();
		int gold = Gold();
		// The first social event pays 10 and posts. The other four pay 5 each and open their
		// links, so the total is 10 + 4 × 5 = 30.
		host.Do("tap Main OnEvent", "wait 1", "tap " + GoldScreen + "/SocialEventItems/0/ObjectJoin OnJoin", "wait 1");
		Assert.Contains("post: ", host.Show());
		for (int i = 1; i < 5; i++)
			host.Do("tap " + GoldScreen + "/SocialEventItems/" + i + "/ObjectJoin OnJoin", "wait 1");
		string screen = host.Show();
		Assert.Contains("url: https://twitter.example/gamestudio", screen);
		Assert.Contains("url: https://story.kakao.example/ch/gamestudio", screen);
		Assert.Equal(gold + 10 + 4 * 5, Gold());
		// Joining an event that was already paid is refused.
		Assert.StartsWith("refused", host.Run("tap " + GoldScreen + "/SocialEventItems/0/ObjectJoin OnJoin"));
		Assert.True(Shown(GoldScreen + "/SocialEventItems/4/ObjectComplete"));
	}

	[Fact]
	public void PurchaseStaysUnpaid()
	{
		GameHost host = Launch();
		int gold = Gold();
		// With TestStorePays left false, the store does not pay. Gold and the bought ids stay
		// unchanged, and ads stay on.
		host.Do("tap Main OnEvent", "wait 1", "tap " + GoldScreen + "/InappItems/0 OnBuy", "wait 3");
		Assert.Equal(gold, Gold());
		Assert.False(User.GetBuyInappId("robot_re_gold100_en_1000"));
		Assert.True(BecomeAdPlugin.Instance.isUseBecomeAd());
	}

	[Fact]
	public void PaidPurchaseGrantsThePremiumPackage()
	{
		GameHost host = Room();
		int gold = Gold();
		// TestStorePays is static and shared by every test, so finally resets it even if Do
		// throws.
		AndroidInAppPurchaseManager.TestStorePays = true;
		try
		{
			host.Do("tap Room/Premium/PremiumPackage/ObjectBuyBefore OnBuy", "wait 3");
		}
		finally
		{
			AndroidInAppPurchaseManager.TestStorePays = false;
		}
		// The package gives 1000 gold, hair_7 and body_7, records its id and turns ads off.
		Assert.Equal(gold + 1000, Gold());
		Assert.True(User.IsBuyItem("hair_7") && User.IsBuyItem("body_7"));
		Assert.True(User.GetBuyInappId("robot_re_premiumpck_en_10000"));
		Assert.False(BecomeAdPlugin.Instance.isUseBecomeAd());
		Assert.Equal(new[] { "Premium" }, GameHost.OpenLayers());	// the share popup waits for the offer to close
		host.Do("tap Room/Premium OnClose", "wait 1");
		Assert.Contains("layers: TwitterShare", host.Show());
	}

	[Fact]
	public void OfferwallPaysPointsAndGivesTheAccessoryOnTheThirdUse()
	{
		GameHost host = Launch();
		// The offerwall reports 7 points per use, and the game reads them after the pause and
		// resume.
		Environment.SetEnvironmentVariable("GAME_OFFERWALL_POINTS", "7");
		host.Do("tap Main OnAlbum", "wait 2");
		int gold = Gold();
		for (int i = 1; i <= 3; i++)
		{
			Assert.DoesNotContain("TwitterShare", host.Show());
			// Each GoldFree button, followed by a pause and resume, credits 7, so three uses give
			// 21.
			host.Do("tap Album/TopBar OnGoldFree" + i, "wait 1", "pause", "resume", "wait 1");
			Assert.Contains("You got 7 hearts from the free charge!", host.Show());
			host.Do("tap Base/MessageBox OnClose", "wait 1");
		}
		Assert.Equal(gold + 21, Gold());
		// The third use gives accessory 4 but not accessory 5, and its share popup then opens.
		Assert.True(User.IsBuyItem("acc_4"));
		Assert.False(User.IsBuyItem("acc_5"));
		Assert.Contains("layers: TwitterShare", host.Show());
	}

	[Fact]
	public void ShareOfABoughtOutfitPaysFiveGoldOnce()
	{
		GameHost host = Room();
		// Buying the hair opens the share popup within the 4 s wait.
		host.Do("tap Room/Premium OnClose", "tap Room OnMoveRepairShop", "wait 2", "tap Room/RepairContent/CostumeItems/0/hair OnBuy",
			"wait 1", "tap Base/ItemBuy OnBuy", "wait 4");
		int gold = Gold();
		// The first share posts and pays 5 gold.
		host.Do("tap Base/TwitterShare OnTwitter", "wait 2");
		string screen = host.Show();
		Assert.Contains("post: ", screen);
		Assert.Contains("Shared! 5 hearts were added.", screen);
		Assert.Equal(gold + 5, Gold());
		// A second share of the same item is refused, posts nothing and leaves gold unchanged.
		host.Do("tap Base/MessageBox OnClose", "tap Base/TwitterShare OnTwitter", "wait 1");
		screen = host.Show();
		Assert.Contains("You already got the reward for this share.", screen);
		Assert.DoesNotContain("post: ", screen);
		Assert.Equal(gold + 5, Gold());
	}
}
