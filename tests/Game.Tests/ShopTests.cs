/*
 * Plays the settings, hangar and coin shop screens through GameSession and checks each change on
 * both sides: in the client's state (PlayerPrefs, the Photon region, the hangar labels) and in the
 * Store's stored player. Several tests then change the stored player or stop the server, so that
 * client and server disagree, and assert which side wins.
 */
using UnityEngine;
using Xunit;

// Settings, hangar and purchases (J7 to J10).
public class ShopTests
{
	[Fact]
	public void SettingsAreStoredAndSavedOnTheServer()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		// Music is turned off and Notify me on; each change goes to the prefs and to the server.
		game.Run("click SETTINGS\nclick Music\nclick Notify me");
		Assert.Contains("Country - DE", game.Run("click Country\nclick Germany"));
		Assert.Contains("Region - EUROPE", game.Run("click Region\nclick EUROPE"));
		Assert.Equal("off", PlayerPrefs.GetString("music"));
		Assert.Equal((int)CloudRegionCode.eu, PlayerPrefs.GetInt("region"));
		// Choosing a region reconnects Photon to it.
		Assert.Equal(CloudRegionCode.eu, PhotonNetwork.region);
		Assert.True(PhotonNetwork.connected);
		Assert.Equal(1, game.Store.Players["ACE"].Notify);
		Assert.Equal("DE", game.Store.Players["ACE"].Country);
		// a save that gets no answer ends at once as a failure
		game.StopServer();
		// With the server gone, the second Notify me click fails within 0.1 s, and the failure is
		// logged rather than shown.
		Assert.Contains("> log: updatePlayerGameProfile: General(unknown) error", game.Run("click Notify me\nwait 0.1"));
	}

	[Fact]
	public void HangarShowsWhatUnlocksALockedItemAndSavesTheSelectedOne()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		game.Run("click HANGAR\nclick WEAPON");
		// The second weapon needs rank 2 or 250 coins; the new player has neither, so SELECT is
		// not offered.
		string locked = game.Run("click rightArrow");
		Assert.Contains("You need to reach rank 2 or buy", locked);
		Assert.Contains("button: BUY (250 coins)", locked);
		Assert.DoesNotContain("SELECT", locked);
		// rank 2 unlocks it without a purchase
		game.Store.Players["ACE"].Scores = 400;
		game.Store.Players["ACE"].Rank = 2;
		game.Restart();
		game.Run("until EXIT 10\nclick HANGAR\nclick WEAPON\nclick rightArrow\nclick SELECT\nuntil SHIP 5");
		Assert.Equal(202, game.Store.Players["ACE"].Gun);
	}

	[Fact]
	public void BuyingWithCoinsOwnsTheItemAndLowersTheBalance()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		// The first BUY click matches the price button BUY (150, the second the confirmation's
		// BUY.
		game.Run("click HANGAR\nclick SHIP\nclick rightArrow\nclick BUY (150\nclick BUY");
		string hornet = game.Run("click rightArrow");
		// 200 coins less the 150 price leaves the 50 shown on the coins button.
		Assert.Contains("button: 50 COINS", hornet);
		Assert.Contains("button: SELECT", hornet);
		Assert.Contains(302, game.Store.Players["ACE"].Items);
		Assert.Equal(50, game.Store.Players["ACE"].Coins);
	}

	[Fact]
	public void BoughtPerkWorksInTheNextBattle()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		// The 200-coin perk spends the whole starting balance; waiting for 0 COINS confirms the
		// purchase before the two escapes leave the hangar.
		game.Run("click HANGAR\nclick PERKS\nclick BUY (200\nclick BUY\nuntil 0 COINS 5\nkey escape\nkey escape");
		game.Run("click TRAINING MODE\nclick Square\nclick Next\nclick OK\nclick Wave 1\nwait 3\ntouch ShieldBtn");
		Assert.Equal(0, game.Console.ExitCode);
	}

	[Fact]
	public void TooFewCoinsOfferTheShopAndTheServerRefusalIsShown()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		game.Run("click HANGAR\nclick SHIP\nclick rightArrow\nclick rightArrow\nclick rightArrow\nclick rightArrow\nclick rightArrow");
		// 1000 coins is more than the 200 held, so the window offers Add coins and no plain BUY.
		string dear = game.Run("click BUY (1000");
		Assert.Contains("button: Add coins", dear);
		Assert.DoesNotContain("button: BUY\n", dear);
		// the client thinks it can pay, the server knows better
		game.Store.Players["ACE"].Coins = 100;
		// The client still shows 200 coins and offers BUY for the 150 ship; the server, holding
		// 100, refuses, and the item is not added.
		string refused = game.Run("key escape\nclick SHIP\nclick rightArrow\nclick BUY (150\nclick BUY\nuntil OK 5");
		Assert.Contains("Not enough coins for purchase", refused);
		Assert.DoesNotContain(302, game.Store.Players["ACE"].Items);
	}

	[Fact]
	public void BillingNeverPaysAndTheSyncKeepsTheBalance()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		string shop = game.Run("click COINS");
		Assert.Contains("My current balance: 200 coins", shop);
		// the sync takes the server's balance, which can pass a 16-bit number
		game.Store.Players["ACE"].Coins = 40000;
		// The purchase is never paid; the sync that follows takes the server's 40000 as the
		// balance.
		string synced = game.Run("click Add 100 coins\nuntil synchronized 5");
		Assert.Contains("> billing: coins_100 not paid", synced);
		Assert.Contains("button: 40000 COINS", game.Run("click OK"));
		Assert.Equal(40000, game.Store.Players["ACE"].Coins);
	}

	[Fact]
	public void WithBillingOffTheShopIsNotOpen()
	{
		using GameSession game = new GameSession(true, "SERVER_BILLING=off");
		// With billing off, COINS opens the coming-soon message instead of the coin list.
		game.Login("ace");
		Assert.Contains("You can buy it soon!", game.Run("click COINS"));
	}
}
