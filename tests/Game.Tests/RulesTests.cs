/*
 * Checks the game's rules with no running player: the tests call the script classes' static
 * parsers and helpers with the data folder's configuration and bot texts, or with inline XML, and
 * assert on the statics those calls fill. Most results land in static fields of
 * RocketConfigParams, PlayerController, MenuManager and AIGenerator, so each test parses or resets
 * before it reads them. The locale test restores the current culture in a finally block, so later
 * tests parse under the device's own culture.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The rules the jobs rest on that run without the player: configuration and profile parsing, the
// login name filter, the menu's back navigation and the request signing.
public class RulesTests
{
	/// <summary>
	/// Builds a server Store over the data folder copied next to the test assembly, passing null
	/// for the other three constructor arguments; only its text properties are read here.
	/// </summary>
	static GameServer.Store Data()
	{
		return new GameServer.Store(Path.Combine(AppContext.BaseDirectory, "data"), null, null, null);
	}

	/// <summary>
	/// A new Store is built on each call, so every test gets the configuration text exactly as the
	/// data folder holds it.
	/// </summary>
	static string Config()
	{
		return Data().ConfigText;
	}

	/// <summary>
	/// A complete profile reply: ship 302, weapon 202, rank 2, 400 scores, 75 coins, items 101 and
	/// 302, level 1 at 100 and level 2 at 40. Tests build broken or larger variants by string
	/// replacement, so the tag text must stay exactly as written for those Replace calls to match.
	/// </summary>
	const string Profile = "<playergameprofile><playerCountryCode>DE</playerCountryCode><playerShipType>302</playerShipType>"
		+ "<playerWeaponId>202</playerWeaponId><playerRank>2</playerRank><playerScores>400</playerScores><facebookid>no_fb_id</facebookid>"
		+ "<purchaseditems>101;302</purchaseditems><singleplayerlevels>1_100;2_40</singleplayerlevels><achievements>401</achievements>"
		+ "<avatar>502</avatar><coins>75</coins><experiencePoints>120</experiencePoints><newchallengeawards>no_new_awards</newchallengeawards>"
		+ "<notifyOnPlayersOnline>1</notifyOnPlayersOnline></playergameprofile>";

	[Fact]
	public void ConfigurationFillsTheGameSettings()
	{
		// The counts and version expected here are those of the data folder's configuration;
		// editing that file changes them.
		Assert.True(RocketConfigParams.initConfigs(Config()));
		Assert.Equal(6, RocketConfigParams.shipConfigsList.Count);
		Assert.Equal(174, RocketConfigParams.actualVersionVal);
		Assert.Equal(2, RocketConfigParams.perksVal.Length);
		Assert.True(RocketConfigParams.countriesList.ContainsKey("US"));
	}

	[Fact]
	public void DecimalsAreReadWithAPointWhateverTheDeviceLocale()
	{
		CultureInfo device = CultureInfo.CurrentCulture;
		// A culture that writes one half as 0,5 and uses a point for thousands: a parser that
		// followed the current culture would read 0.5 as 5, which these equalities catch.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Assert.True(RocketConfigParams.initConfigs(Config()));
			Assert.Equal(0.5f, RocketConfigParams.dragVal);
			Assert.Equal(1.6f, RocketConfigParams.cameraYCVal);
			// Bots are read under the same comma culture; wave 1's list is built from them, and
			// every bot's aiming delay must be exactly 1.5.
			AIGenerator.SetFromXML(Data().BotsText);
			AIGenerator.SetAIListForGame(1);
			Assert.All(AIGenerator.AIListForGameVal, bot => Assert.Equal(1.5f, bot.stopDelayForAiming));
		}
		finally
		{
			// Restored even when an assertion fails, so other tests in the same process parse
			// under the original culture.
			CultureInfo.CurrentCulture = device;
		}
	}

	[Fact]
	public void ConfigurationWithoutASectionOrWithABadNumberIsRefused()
	{
		string config = Config();
		// end points just past the closing tag, so Remove cuts the whole perks section, tags
		// included.
		int perks = config.IndexOf("<perks>"), end = config.IndexOf("</perks>") + "</perks>".Length;
		Assert.False(RocketConfigParams.initConfigs(config.Remove(perks, end - perks)));
		// Every thrust value becomes 99999; the parser must reject that value rather than store
		// it.
		Assert.False(RocketConfigParams.initConfigs(System.Text.RegularExpressions.Regex.Replace(config, "<thrust>[^<]*<", "<thrust>99999<")));
	}

	[Fact]
	public void ProfileIsReadWithPurchasesLevelsAndPerks()
	{
		// The configuration is parsed first, so the statics the profile is read against are filled
		// whichever test ran before.
		Assert.True(RocketConfigParams.initConfigs(Config()));
		PlayerProfile profile = new PlayerProfile();
		Assert.True(profile.Init(Profile));
		Assert.Equal(302, profile.shipId);
		Assert.Equal(75, profile.coinsVal);
		Assert.True(profile.isPurchased(302));
		// the shield perk (101) is bought; the energy reloader needs a higher rank
		Assert.True(profile.shield);
		Assert.False(profile.energyReloaderVal);
		// levelProgress is a static filled by Init: the entry 2_40 lands at index 1, so a level is
		// stored one below its number.
		Assert.Equal(40, PlayerController.levelProgress[1]);
		// A profile without its coins tag is refused as a whole.
		Assert.False(new PlayerProfile().Init(Profile.Replace("<coins>75</coins>", "")));
		// scores and coins grow past a 16-bit number
		Assert.True(profile.Init(Profile.Replace("<coins>75<", "<coins>40000<").Replace("<playerScores>400<", "<playerScores>40000<")));
		Assert.Equal(40000, profile.coinsVal);
		Assert.Equal(40000, profile.scoresVal);
	}

	[Fact]
	public void PlayerNameKeepsLettersDigitsUnderscoreAndHyphenUpperCasedAndCut()
	{
		// The space is dropped and the letters upper-cased.
		Assert.Equal("ACEPILOT", LoginManager.FilterPlayerName("ace pilot"));
		// Punctuation other than underscore and hyphen is dropped: jo_hn-doe!. becomes JO_HN-DOE.
		Assert.Equal("JO_HN-DOE", LoginManager.FilterPlayerName("jo_hn-doe!."));
		// 26 letters go in and only the first 20 are kept.
		Assert.Equal("ABCDEFGHIJKLMNOPQRST", LoginManager.FilterPlayerName("abcdefghijklmnopqrstuvwxyz"));
	}

	[Fact]
	public void BackLeadsToThePreviousScreenAndSkipsLoading()
	{
		// Statics left by other tests, such as the menu's back history, are cleared first, then
		// the engine is reset.
		GameSession.ResetStatics();
		Engine.Reset();
		// Scene 90 builds only what MenuManager uses here: a network controller with its banner,
		// and the spinner and label shown while loading.
		Engine.RegisterScene(90, () => {
			GameObject code = new GameObject("Code_enabler");
			NetworkController network = code.AddComponent<NetworkController>();
			network.banner = code.AddComponent<GoogleAds>();
			MenuManager menu = new GameObject("Menu").AddComponent<MenuManager>();
			menu.networkController = network;
			menu.loadingSpinner = new GameObject("spinner");
			menu.loadingLabel = new GameObject("label");
		});
		Engine.LoadLevel(90);
		MenuManager.GoToMenu(5);
		MenuManager.GoToMenu(6);
		MenuManager.GoToBack();
		Assert.Equal(5, MenuManager.menuStatusVal);
		MenuManager.GoToMenu(7);
		// Loading shows screen 1 but is not pushed on the back history, so after 9 the back steps
		// go 9, 7, 5.
		MenuManager.Loading();
		Assert.Equal(1, MenuManager.menuStatusVal);
		MenuManager.GoToMenu(9);
		MenuManager.GoToBack();
		Assert.Equal(7, MenuManager.menuStatusVal);
		MenuManager.GoToBack();
		Assert.Equal(5, MenuManager.menuStatusVal);
	}

	[Fact]
	public void RequestSignatureHashesTheStampWithTheKeyOfItsLastDigit()
	{
		// The expected value is the stamp, an underscore and 32 hex digits; a stamp whose last
		// character is not a digit, as stamp ends in p, makes G throw FormatException.
		Assert.Equal("5d41402abc4b2a76b9719d911017c5923_4687029a580a7f19f7e3946e46142325", SysPath.G("5d41402abc4b2a76b9719d911017c5923"));
		Assert.Throws<FormatException>(() => SysPath.G("stamp"));
	}
}
