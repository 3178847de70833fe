/*
 * Checks the tournament, award and Facebook screens in two ways: through the menus against the
 * data the service ships, and by invoking the private load callbacks TopListLoaded and
 * AwardsManager.Loaded with hand-written replies. Each callback takes a result flag, a message and
 * the reply text. After that the tests read the console screen and the private statics that size
 * the lists. Feed is the exact line the player prints when it posts the first achievement to
 * Facebook.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// Tournaments, awards and Facebook sharing (J11, J12, J19), and the list rules they rest on.
public class TournamentTests
{
	const string Feed = "> facebook feed: First enemy destroyed / Battlefield space / You destroyed your first enemy. Don't stop and improve your results!"
		+ " / http://game-server.example:8080/site/player.html?name=ACE";

	[Fact]
	public void RankingListsShowTheServersRowsAndANameOpensHisPage()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		string weekly = game.Run("click TOURNAMENTS\nclick Weekly\nuntil Invite friends 5");
		Assert.Contains("label: Weekly tournament - ", weekly);
		// A row prints position, an optional label such as an avatar, the name as a button,
		// another optional label, and the scores; the optional groups let the pattern match with
		// or without them.
		Assert.Matches(@"label: top3\nlabel: 1\n(label: .*\n)?button: STARHAWK\n(label: .*\n)?label: 420\n", weekly);
		Assert.Matches(@"label: top10\nlabel: 5\n(label: .*\n)?button: COMET\n(label: .*\n)?label: 60\n", weekly);
		// A name button opens that player's page on the game site.
		Assert.Contains("> open url http://game-server.example:8080/site/player.html?name=ORION-X", game.Run("click ORION-X"));
		Assert.Contains("label: 71%", game.Run("click BACK\nclick Sniper\nuntil Invite friends 5"));
		// nobody has scored today on a fresh server
		string daily = game.Run("click BACK\nclick Daily\nuntil Invite friends 5");
		Assert.Contains("label: Daily tournament - ", daily);
		Assert.Contains("label: No statistics", daily);
		Assert.Contains("label: Hunters tournament - ", game.Run("click BACK\nclick Tournament\nuntil Invite friends 5"));
	}

	[Fact]
	public void MyAwardsListsTheChallengeAwardsThenTheAchievements()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		Assert.Contains("label: No awards", game.Run("click TOURNAMENTS\nclick My Awards\nuntil Invite friends 5"));
		GameServer.Player ace = game.Store.Players["ACE"];
		// The award and the achievement are added on the server, and the player is relaunched
		// before the list is read again.
		ace.Awards.Add(new GameServer.Award { Id = 410, Date = "2025-03-08", Scores = 120 });
		ace.Achievements.Add(401);
		game.Restart();
		string awards = game.Run("until EXIT 10\nclick TOURNAMENTS\nclick My Awards\nuntil Invite friends 5");
		// Challenge awards come first from 1, and the achievements carry the numbering on at 2.
		Assert.Matches(@"label: 1\n(label: .*\n)?label: Daily hunter\nlabel: 120\nlabel: 2025-03-08\n", awards);
		Assert.Matches(@"label: 2\n(label: .*\n)?label: First enemy destroyed\n", awards);
		Assert.DoesNotContain("No awards", awards);
		// a reply that lacks one of its numbered awards shows the others
		typeof(AwardsManager).GetMethod("Loaded", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { true, "",
			"<challengesawards><numofawards>2</numofawards><awards><awards1><id>410</id><date>2025-03-09</date><scores>50</scores></awards1></awards></challengesawards>" });
		// The reply claimed 2 awards but held only awards1; that one is drawn with its new date
		// and scores, and no exception is logged.
		string partial = game.Run("wait 0.1");
		Assert.Matches(@"label: 2\n(label: .*\n)?label: Daily hunter\nlabel: 50\nlabel: 2025-03-09\n", partial);
		Assert.DoesNotContain("> exception", partial);
	}

	[Fact]
	public void InviteAndPublishGoToFacebookAndComeBack()
	{
		using GameSession game = new GameSession(true, "FB_USER_ID=1234567");
		game.Login("ace");
		// The invite goes out as a Facebook request and the weekly list is still on screen
		// afterwards.
		string invite = game.Run("click TOURNAMENTS\nclick Weekly\nuntil Invite friends 5\nclick Invite friends\nwait 0.1");
		Assert.Contains("> facebook request: Invite your friends! / Join multiplayer space battle online!", invite);
		Assert.Contains("button: STARHAWK", game.Run("screen"));
		// a training battle ends after the server gave the player his first achievement
		game.Run("click BACK\nclick BACK\nclick TRAINING\nclick Hex\nclick Next\nclick OK\nclick Wave 1\nwait 1");
		// The achievement appears on the server during the battle, so the battle's end finds it
		// new and offers to publish it.
		game.Store.Players["ACE"].Achievements.Add(401);
		game.Run("key escape\nclick YES\nuntil Win tournaments 10\nclick OK");
		// Publish prints the feed line and keeps the achievement window until OK, which leads on
		// to the wave list.
		Assert.Contains(Feed, game.Run("until New achievement 5\nclick Publish\nwait 0.1"));
		Assert.Contains("window: New achievement!", game.Run("screen"));
		Assert.Contains("window: Wave level", game.Run("click OK"));
	}

	static string ShowRanking(GameSession game, bool result, string reply)
	{
		// Calls the private callback with an empty message, then waits a tenth of a second so the
		// screen is drawn again.
		typeof(TopListManager).GetMethod("TopListLoaded", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { result, "", reply });
		return game.Run("wait 0.1");
	}

	static object Static(System.Type type, string name)
	{
		// A renamed field makes GetField return null, and this line then throws.
		return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	[Fact]
	public void TitleTellsTheTimeLeftAndRowsShowChangeAndGaps()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		// Three rows: positions 1, 2 and 57, with a position change of +2, none and -3.
		string reply = "<rankingdata><rankingtitle>Weekly</rankingtitle><params><tournamentDaysRemain>2</tournamentDaysRemain>"
			+ "<tournamentHoursRemain>5</tournamentHoursRemain><tournamentMinutesRemain>30</tournamentMinutesRemain></params>"
			+ "<playerslist><numofplayers>3</numofplayers>"
			+ "<playerdata1><plname>NOVA_7</plname><scores>420</scores><rank>3</rank><avatarid>502</avatarid><position>1</position><poschange>2</poschange></playerdata1>"
			+ "<playerdata2><plname>VEGA</plname><scores>380</scores><rank>3</rank><avatarid>502</avatarid><position>2</position></playerdata2>"
			+ "<playerdata3><plname>ACE</plname><scores>12</scores><rank>1</rank><avatarid>501</avatarid><position>57</position><poschange>-3</poschange></playerdata3>"
			+ "</playerslist></rankingdata>";
		string screen = ShowRanking(game, true, reply);
		Assert.Contains("label: Weekly - 2 day(s) 5 hour(s) remains", screen);
		// A positive poschange draws up and a signed +2.
		Assert.Matches(@"label: 1\nlabel: up\nlabel: \+2\n", screen);
		// no change (the tag is absent) draws no arrow and no number
		Assert.Matches(@"label: 2\n(label: 502.jpg\n)?button: VEGA\n", screen);
		// positions 3 to 56 are missing: a placeholder row comes before 57
		Assert.Matches(@"label: --\nlabel: -----------------------\nlabel: --\n(label: .*\n)?label: 57\nlabel: down\nlabel: -3\n", screen);
		// the gap row counts in the list's height
		Assert.Equal(4 * (int)Static(typeof(TopListGUI), "rowHeight"), ((UnityEngine.Rect)Static(typeof(TopListGUI), "scrollRect")).height);
		// a reply that lacks one of its numbered rows shows the others
		string partial = ShowRanking(game, true, reply.Replace("<numofplayers>3<", "<numofplayers>4<"));
		// numofplayers says 4 but only three rows exist; those three are still drawn.
		Assert.Contains("button: VEGA", partial);
		Assert.DoesNotContain("> exception", partial);
		// With 0 days left the title switches to hours and minutes: 5 hours 30 minutes.
		Assert.Contains("label: Weekly - 5 hour(s) 30 minute(s) remains", ShowRanking(game, true, reply.Replace("DaysRemain>2<", "DaysRemain>0<")));
		// A bare challenge_not_active text in place of XML gives the not-active title and an empty
		// list.
		string inactive = ShowRanking(game, true, "challenge_not_active");
		Assert.Contains("label: Challenge not active", inactive);
		Assert.Contains("label: No statistics", inactive);
	}

	[Fact]
	public void RefusedRequestsShowEmptyLists()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		// The award exists while the player does, so the first visit to My Awards loads a list
		// that is not empty.
		game.Store.Players["ACE"].Awards.Add(new GameServer.Award { Id = 410, Date = "2025-03-08", Scores = 120 });
		game.Run("click TOURNAMENTS\nclick My Awards\nuntil Invite friends 5\nclick BACK\nclick BACK");
		// the server no longer knows the player: the rankings answer user_does_not_exist, the awards 4
		game.Store.Players.Remove("ACE");
		string weekly = game.Run("click TOURNAMENTS\nclick Weekly\nuntil Invite friends 5");
		Assert.Contains("label: No statistics", weekly);
		Assert.DoesNotContain("STARHAWK", weekly);
		Assert.Contains("label: No awards", game.Run("click BACK\nclick My Awards\nuntil Invite friends 5"));
		// the list's height follows the failed load, which has no rows
		Assert.Equal(0, ((UnityEngine.Rect)Static(typeof(AwardsGUI), "scrollRect")).height);
		// an image that fails to download is not kept, so it is asked for again
		ImageLoader.LoadImage("http://game-server.example:8080/rct_serv/none.png", "none");
		// The service has no such image; after the failed download nothing is cached under its
		// key.
		game.Run("wait 0.1");
		Assert.False(ImageLoader.textures.ContainsKey("none"));
	}
}
