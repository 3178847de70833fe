// Stand-in of the game's web service (not the real server): the players, the rules and every answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace GameServer
{
	public class Player
	{
		public string Name, Email = "", Password = "", Code = "", Country = "US", Week = "", Day = "";
		public long FbId;
		public int Ship, Gun, Avatar, Notify, Rank = 1, Scores, Xp, Coins, Kills, Wins, Accuracy;
		public int WeekScores, WeekKills, DayScores, DayKills;
		public bool Saved;
		public List<int> Items = new List<int>(), Achievements = new List<int>();
		public SortedDictionary<int, int> Waves = new SortedDictionary<int, int>();
		public List<Award> Awards = new List<Award>();
	}

	public class Award
	{
		public int Id, Scores;
		public string Date;
		public bool Delivered;
	}

	public class Store
	{
		const string StampKey = "OPERATION_STAMP_KEY_PLACEHOLDER", CreateKey = "CREATE_PLAYER_SEC_CODE_PLACEHOLDER";
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

		public readonly string ConfigText, BotsText;
		public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
		readonly int[] minScores = new int[6];
		readonly Dictionary<int, (int rank, int price)> items = new Dictionary<int, (int, int)>();
		readonly Dictionary<int, int> awardCoins = new Dictionary<int, int>();
		readonly HashSet<int> avatars = new HashSet<int>();
		readonly HashSet<string> countries = new HashSet<string>(), botNames = new HashSet<string>();
		readonly Dictionary<string, int> rules = new Dictionary<string, int>(), lastPos = new Dictionary<string, int>();
		readonly XElement newPlayer;
		readonly string statePath;

		public Store(string dataDir, string androidVersion, string billing, string statePath)
		{
			string cfg = Served(Path.Combine(dataDir, "appconfiguration.xml"));
			if (short.TryParse(androidVersion, out short v))
				cfg = Regex.Replace(cfg, "<mobileAppAndroidVersion>[^<]*<", "<mobileAppAndroidVersion>" + v + "<");
			if (string.Equals(billing, "off", StringComparison.OrdinalIgnoreCase))
				cfg = Regex.Replace(cfg, "<billing>[^<]*<", "<billing>false<");
			ConfigText = cfg;
			BotsText = Served(Path.Combine(dataDir, "bots.xml"));

			XElement c = XElement.Parse(cfg);
			foreach (XElement e in c.Element("scores").Elements())
				minScores[int.Parse(e.Name.LocalName.Substring(4))] = (int)e.Element("min");
			foreach (XElement e in c.Element("rockets").Elements())
				items[(int)e.Element("id")] = ((int)e.Element("rank"), (int)e.Element("price_coins"));
			foreach (XElement e in c.Element("weaponlist").Elements().Concat(c.Element("perks").Elements()))
				items[(int)e.Element("id")] = ((int)e.Element("minrank"), (int)e.Element("price_coins"));
			foreach (XElement e in c.Element("achievements").Elements())
				awardCoins[(int)e.Element("id")] = (int)e.Element("awardcoins");
			foreach (XElement e in c.Element("playeravtatars").Elements())
				avatars.Add((int)e.Element("id"));
			foreach (XElement e in c.Element("countries").Elements())
				countries.Add((string)e.Element("countryCode"));
			foreach (XElement e in XElement.Parse(BotsText).Descendants("name"))
				botNames.Add(e.Value);

			XElement s = XElement.Load(Path.Combine(dataDir, "server.xml"));
			newPlayer = s.Element("newplayer");
			foreach (XAttribute a in s.Element("rules").Attributes())
				rules[a.Name.LocalName] = (int)a;
			foreach (XElement e in s.Element("players").Elements())
			{
				Player p = NewPlayer((string)e.Attribute("name"), (string)e.Attribute("email"), 0);
				p.Country = (string)e.Attribute("country");
				p.Scores = (int)e.Attribute("scores");
				p.Xp = (int)e.Attribute("xp");
				p.WeekScores = (int)e.Attribute("weekScores");
				p.WeekKills = (int)e.Attribute("weekKills");
				p.Kills = p.WeekKills;
				p.Accuracy = (int)e.Attribute("accuracy");
				p.Avatar = (int)e.Attribute("avatar");
				p.Ship = (int)e.Attribute("ship");
				p.Gun = (int)e.Attribute("gun");
				p.Rank = RankOf(p.Scores);
				p.Saved = true;
				Players[p.Name] = p;
			}

			this.statePath = string.IsNullOrEmpty(statePath) ? null : statePath;
			if (this.statePath != null && File.Exists(this.statePath))
				foreach (Player p in JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(this.statePath), json))
					Players[p.Name] = p;
		}

		// a data file as answered: without its heading comment and surrounding whitespace
		static string Served(string path) => Regex.Replace(File.ReadAllText(path), @"^\s*<!--.*?-->", "").Trim();

		public void Save()
		{
			if (statePath != null)
				File.WriteAllText(statePath, JsonSerializer.Serialize(Players.Values.ToList(), json));
		}

		Player NewPlayer(string name, string email, long fbId)
		{
			Player p = new Player { Name = name, Email = email ?? "", FbId = fbId };
			p.Coins = (int)newPlayer.Attribute("coins");
			p.Scores = (int)newPlayer.Attribute("scores");
			p.Xp = (int)newPlayer.Attribute("xp");
			p.Country = (string)newPlayer.Attribute("country");
			p.Ship = (int)newPlayer.Attribute("ship");
			p.Gun = (int)newPlayer.Attribute("gun");
			p.Avatar = (int)newPlayer.Attribute("avatar");
			p.Rank = RankOf(p.Scores);
			p.Week = WeekKey;
			p.Day = DayKey;
			return p;
		}

		// the content of the first <tag>, as the client's tag reader finds it
		public static string Tag(string xml, string tag)
		{
			int i = xml.IndexOf("<" + tag + ">", StringComparison.Ordinal);
			if (i < 0)
				return null;
			i += tag.Length + 2;
			int j = xml.IndexOf("</" + tag + ">", i, StringComparison.Ordinal);
			return j < 0 ? xml.Substring(i) : xml.Substring(i, j - i);
		}

		static string Hex(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
		static string WeekOf(DateTime d) => ISOWeek.GetYear(d) + "-" + ISOWeek.GetWeekOfYear(d);
		static string WeekKey => WeekOf(DateTime.UtcNow);
		static string DayKey => DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		static int Int(string s) => int.TryParse(s, out int v) ? v : 0;
		static long Long(string s) => long.TryParse(s, out long v) ? v : 0;
		static int Cap(int v) => Math.Clamp(v, 0, short.MaxValue);

		int RankOf(int scores)
		{
			int r = 1;
			for (int i = 2; i <= 5; i++)
				if (scores >= minScores[i])
					r = i;
			return r;
		}

		void Roll(Player p)
		{
			if (p.Week != WeekKey) { p.Week = WeekKey; p.WeekScores = p.WeekKills = p.Accuracy = 0; }
			if (p.Day != DayKey) { p.Day = DayKey; p.DayScores = p.DayKills = 0; }
		}

		Player Find(string name) => name != null && Players.TryGetValue(name, out Player p) ? p : null;

		// a non-empty code must be the one issued; the battle reports may come without one
		static bool CodeOk(Player p, string code, bool emptyOk) => code == p.Code && code != "" || emptyOk && string.IsNullOrEmpty(code);

		// answers one request; f gives a form or query field (null when absent)
		public string Handle(string op, Func<string, string> f)
		{
			Func<string, string> n = k => WebUtility.UrlDecode(f(k) ?? "");
			Player p = Find(n(op switch
			{
				"updateplayersscoresandexperience" or "updateplayersscores" => "reporterPlayerName",
				"gettopplayerslist" or "gettopplayerslistsingleplayermode" => "reqPlayerName",
				"getotherplayergameprofile" => "requesterPlayerName",
				_ => "playerName",
			}));
			switch (op)
			{
			case "getoperationstamp":
				return f("param1") == StampKey ? Hex(16) + RandomNumberGenerator.GetInt32(10) : "AUTH";
			case "appconfiguration":
				return ConfigText;
			case "getconfigparams": return Section("rocketConfig");
			case "getrocketsconfiguration": return Section("rockets");
			case "getcountries": return Section("countries");
			case "getweaponconfiguration": return Section("weaponlist");
			case "getperksconfiguration": return Section("perks");
			case "getrankingrules": return Section("scores");
			case "getbotsconfiguration":
				return BotsText;
			case "createplayer":
				return CreatePlayer(n("playerName"), f("playerEmail"), Long(f("fbid")), f("playerPassw"), f("crPlayerSecCode"));
			case "authenticateplayerbyseccode":
				if (n("playerName") == "" || string.IsNullOrEmpty(f("securityCode")))
					return "4";
				return p == null ? "2" : f("securityCode") == p.Code ? "1" : "3";
			case "authenticateplayerbyemailsocial":
				if (p == null)
					return "user_does_not_exist";
				long sid = Long(f("socialId"));
				bool mail = string.Equals(f("playerEmail") ?? "", p.Email, StringComparison.OrdinalIgnoreCase);
				if (sid != 0 && sid == p.FbId || mail && (sid == 0 || p.FbId == 0))
				{
					if (sid != 0 && p.FbId == 0 && !Players.Values.Any(o => o.FbId == sid))
						p.FbId = sid;
					return NewCode(p);
				}
				return "user_passw_auth_failed";
			case "authenticateplayerbyemail":
				return p != null && string.Equals(f("playerEmail") ?? "", p.Email, StringComparison.OrdinalIgnoreCase) ? NewCode(p) : "user_passw_auth_failed";
			case "authenticateplayerbypassword":
				if (p == null)
					return "user_does_not_exist";
				return p.Password != "" && f("playerPassword") == p.Password ? NewCode(p) : "user_passw_auth_failed";
			case "saveplayergameprofile":
				if (p == null)
					return "4";
				if (!CodeOk(p, f("secCode"), false))
					return "2";
				int ship = Int(f("shipTypeId")), gun = Int(f("weaponId")), avatar = Int(f("avatar"));
				string country = f("countryCode") ?? "";
				if (!items.ContainsKey(ship) || ship / 100 != 3 || !items.ContainsKey(gun) || gun / 100 != 2 || !avatars.Contains(avatar) || !countries.Contains(country))
					return "0";
				(p.Ship, p.Gun, p.Avatar, p.Country, p.Notify) = (ship, gun, avatar, country, Int(f("notifyAboutOnlinePlayers")) != 0 ? 1 : 0);
				if (p.Saved)
					return "1";
				p.Saved = true;
				return "3";
			case "getplayergameprofile":
				if (p == null)
					return "no_data";
				if (!CodeOk(p, f("secCode"), false))
					return "not_authorized";
				return p.Saved ? Profile(p, true) : "no_data";
			case "getotherplayergameprofile":
				if (p == null || !CodeOk(p, f("requesterSecCode"), false))
					return "not_authorized";
				Player other = Find(n("playerName"));
				return other != null && other.Saved ? Profile(other, false) : "no_data";
			case "updateplayersscoresandexperience":
			case "updateplayersscores":
				if (n("reporterPlayerName") == "" || n("killedName") == "")
					return "5";
				if (p == null)
					return "4";
				if (!CodeOk(p, f("reporterPlayerAuthCode"), true))
					return "3";
				Battle(p, n("killerName"), n("killedName"), f);
				return "1";
			case "updateplayerlevelprogress":
				if (p == null)
					return "4";
				if (!CodeOk(p, f("playerAuthCode"), true))
					return "2";
				Wave(p, Int(f("levelCompleted")), Math.Clamp(Int(f("progressCompletedPercents")), 0, 100));
				return "1";
			case "savepurchaseditem":
				if (p == null)
					return "4";
				if (!CodeOk(p, f("secCode"), false))
					return "2";
				int id = Int(f("itemId"));
				if (!items.TryGetValue(id, out var item))
					return "0";
				if (p.Items.Contains(id) || item.rank <= p.Rank)
					return "7";
				if (p.Coins < item.price)
					return "8";
				p.Coins -= item.price;
				p.Items.Add(id);
				return "1";
			case "savepurchasedcoins":
				if (p == null)
					return "4";
				// only a paid purchase adds coins, and billing here never records one
				return CodeOk(p, f("secCode"), false) ? "0" : "2";
			case "saveplayerpurchaseditemsids":
				return p == null || !CodeOk(p, f("securityCode"), false) ? "0" : Purchased(p);
			case "getplayerfbfriends":
				return p == null || p.FbId == 0 ? "no_fb_identity_in_game" : "no_fb_friends_installed_fbapp";
			case "getmobappactiverankingdata":
			case "getweekrankingforplayer":
			case "getdayrankingforplayer":
			case "getweeksniperrankingforplayer":
			case "gettournamentrankingforplayer":
				return p == null ? "user_does_not_exist" : Ranking(op, p, 1, 10);
			case "gettopplayerslist":
			case "gettopplayerslistsingleplayermode":
				if (p == null || !CodeOk(p, f("reqAuthCode"), false))
					return "AUTH";
				return Ranking(op, p, Math.Max(1, Int(f("pageNumber"))), Math.Clamp(Int(f("numItemsOnPage")), 1, 100));
			case "getchallengesawardsforplayer":
				return p == null ? "4" : Awards(p);
			case "savegameusagestatistics":
			case "savegamenavigationstatistics":
			case "logremoteexception":
				return "1";
			}
			return null;
		}

		string Section(string tag) => "<" + tag + ">" + Tag(ConfigText, tag) + "</" + tag + ">";

		string NewCode(Player p) => p.Code = Hex(16);

		string CreatePlayer(string name, string email, long fbId, string password, string secCode)
		{
			if (secCode != CreateKey)
				return "6";
			if (name.Trim() == "" || name.Length > 50)
				return "3";
			if (Players.ContainsKey(name) || botNames.Contains(name))
				return "2";
			if (fbId != 0 && Players.Values.Any(o => o.FbId == fbId))
				return "7";
			if (password != null && password.Length > 50)
				return "4";
			Player p = NewPlayer(name, email, fbId);
			p.Password = password ?? "";
			Players[name] = p;
			return "1";
		}

		void Battle(Player p, string killer, string killed, Func<string, string> f)
		{
			Roll(p);
			int shots = Int(f(killer == p.Name ? "killerShots" : "playerShots")), hits = Int(f(killer == p.Name ? "killerHits" : "playerHits"));
			if ((killer == p.Name || killed == p.Name) && shots >= 5)
				p.Accuracy = Math.Max(p.Accuracy, Math.Min(100, hits * 100 / shots));
			int scores = 0;
			if (killer == p.Name && killed != p.Name)
			{
				p.Kills++; p.WeekKills++; p.DayKills++;
				scores += rules["killScores"];
				p.Xp += rules["killXp"];
				p.Coins += rules["killCoins"];
			}
			if (killed == p.Name)
				scores -= rules["deathScores"];
			else if (Int(f("leftPlayersNumber")) <= 1 && Int(f("playersNumber")) > 1)
			{
				p.Wins++;
				scores += rules["winScores"];
				p.Xp += rules["winXp"];
				p.Coins += rules["winCoins"];
			}
			int before = p.Scores;
			p.Scores = Cap(p.Scores + scores);
			p.WeekScores = Math.Max(0, p.WeekScores + p.Scores - before);
			p.DayScores = Math.Max(0, p.DayScores + p.Scores - before);
			Progress(p);
		}

		void Wave(Player p, int level, int percent)
		{
			if (level < 1 || level > 100)
				return;
			p.Waves.TryGetValue(level, out int old);
			p.Waves[level] = Math.Max(old, percent);
			if (old == 0 && percent > 0)
			{
				p.Xp += rules["waveXp"];
				p.Coins += rules["waveCoins"];
			}
			Progress(p);
		}

		// rank, achievements and challenge awards after a change of the figures
		void Progress(Player p)
		{
			p.Rank = RankOf(p.Scores);
			Achieve(p, 401, p.Kills >= 1);
			Achieve(p, 402, p.Kills >= 10);
			Achieve(p, 403, p.Waves.TryGetValue(3, out int w3) && w3 > 0);
			Achieve(p, 404, p.Wins >= 1);
			Achieve(p, 405, p.Rank >= 3);
			if (p.DayKills >= 5 && !p.Awards.Any(a => a.Id == 410 && a.Date == DayKey))
				Grant(p, 410, p.DayScores);
			var week = Rows("getweekrankingforplayer").ToList();
			if (week.Count > 1 && week[0].p == p && week[0].v > week[1].v && !p.Awards.Any(a => a.Id == 411 && WeekOf(DateTime.ParseExact(a.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture)) == WeekKey))
				Grant(p, 411, p.WeekScores);
			p.Coins = Cap(p.Coins);
		}

		void Achieve(Player p, int id, bool earned)
		{
			if (earned && !p.Achievements.Contains(id))
			{
				p.Achievements.Add(id);
				p.Coins += awardCoins[id];
			}
		}

		void Grant(Player p, int id, int scores)
		{
			p.Awards.Add(new Award { Id = id, Date = DayKey, Scores = scores });
			p.Coins += awardCoins[id];
		}

		static string Purchased(Player p) => p.Items.Count == 0 ? "no_purchased_items" : string.Join(";", p.Items);

		// the profile as PlayerProfile.Init reads it; the new challenge awards go out once
		string Profile(Player p, bool own)
		{
			StringBuilder s = new StringBuilder("<playergameprofile>");
			void T(string tag, object v) => s.Append('<').Append(tag).Append('>').Append(v).Append("</").Append(tag).Append('>');
			T("playerCountryCode", p.Country);
			T("playerShipType", p.Ship);
			T("playerWeaponId", p.Gun);
			T("playerRank", p.Rank);
			T("playerScores", p.Scores);
			T("facebookid", p.FbId == 0 ? "no_fb_id" : p.FbId);
			T("purchaseditems", Purchased(p));
			int last = p.Waves.Count == 0 ? 0 : Math.Min(100, p.Waves.Keys.Max());
			T("singleplayerlevels", last == 0 ? "no_data" : string.Join(";", Enumerable.Range(1, last).Select(l => l + "_" + p.Waves.GetValueOrDefault(l))));
			T("achievements", p.Achievements.Count == 0 ? "no_data" : string.Join(";", p.Achievements));
			T("avatar", p.Avatar);
			T("coins", p.Coins);
			T("experiencePoints", p.Xp);
			List<Award> fresh = own ? p.Awards.Where(a => !a.Delivered).ToList() : new List<Award>();
			fresh.ForEach(a => a.Delivered = true);
			T("newchallengeawards", fresh.Count == 0 ? "no_new_awards" : "<numofawards>" + fresh.Count + "</numofawards>" + string.Concat(fresh.Select((a, i) => "<awards" + i + "><id>" + a.Id + "</id></awards" + i + ">")));
			T("notifyOnPlayersOnline", p.Notify);
			return s.Append("</playergameprofile>").ToString();
		}

		// the players of a list with the value they are ranked by, best first
		IEnumerable<(Player p, int v)> Rows(string op)
		{
			foreach (Player p in Players.Values)
				Roll(p);
			Func<Player, int> value = op switch
			{
				"getweekrankingforplayer" => p => p.WeekScores,
				"getdayrankingforplayer" => p => p.DayScores,
				"getweeksniperrankingforplayer" => p => p.Accuracy,
				"gettournamentrankingforplayer" => p => p.WeekKills,
				"gettopplayerslistsingleplayermode" => p => p.Waves.Count(w => w.Value > 0),
				_ => p => p.Scores,
			};
			return Players.Values.Select(p => (p, v: value(p))).Where(r => r.p.Saved && r.v > 0).OrderByDescending(r => r.v).ThenBy(r => r.p.Name, StringComparer.Ordinal);
		}

		string Ranking(string op, Player me, int page, int size)
		{
			DateTime now = DateTime.UtcNow;
			string title = op switch
			{
				"getweekrankingforplayer" => "Weekly tournament",
				"getdayrankingforplayer" => "Daily tournament",
				"getweeksniperrankingforplayer" => "Weekly snipers",
				"gettournamentrankingforplayer" => "Hunters tournament",
				"gettopplayerslistsingleplayermode" => "Training",
				_ => "Top pilots",
			};
			StringBuilder s = new StringBuilder("<rankingdata><rankingtitle>" + title + "</rankingtitle>");
			if (op == "getweekrankingforplayer" || op == "gettournamentrankingforplayer" || op == "getdayrankingforplayer")
			{
				// the day ends at midnight UTC, the week on Monday 00:00 UTC
				int days = op == "getdayrankingforplayer" ? 1 : (8 - (int)now.DayOfWeek) % 7;
				TimeSpan left = now.Date.AddDays(days == 0 ? 7 : days) - now;
				s.Append("<params><tournamentDaysRemain>" + left.Days + "</tournamentDaysRemain><tournamentHoursRemain>" + left.Hours
					+ "</tournamentHoursRemain><tournamentMinutesRemain>" + left.Minutes + "</tournamentMinutesRemain></params>");
			}
			var all = Rows(op).Select((r, i) => (r.p, r.v, pos: i + 1)).ToList();
			var shown = all.Skip((page - 1) * size).Take(size).ToList();
			var mine = all.FirstOrDefault(r => r.p == me);
			if (mine.p != null && !shown.Contains(mine))
				shown.Add(mine);
			if (shown.Count == 0)
				return s.Append("<playerslist>no_data</playerslist></rankingdata>").ToString();
			s.Append("<playerslist><numofplayers>" + shown.Count + "</numofplayers>");
			int i = 0;
			foreach (var r in shown)
			{
				string key = op + "|" + r.p.Name, shownValue = op == "getweeksniperrankingforplayer" ? r.v + "%" : r.v.ToString();
				int change = lastPos.TryGetValue(key, out int before) ? before - r.pos : 0;
				lastPos[key] = r.pos;
				i++;
				s.Append("<playerdata" + i + "><plname>" + r.p.Name + "</plname><scores>" + shownValue + "</scores><weekscores>" + shownValue + "</weekscores><rank>" + r.p.Rank
					+ "</rank><avatarid>" + r.p.Avatar + "</avatarid><position>" + r.pos + "</position><poschange>" + change + "</poschange></playerdata" + i + ">");
			}
			return s.Append("</playerslist></rankingdata>").ToString();
		}

		string Awards(Player p)
		{
			if (p.Awards.Count == 0)
				return "<challengesawards>no_awards_data_for_player</challengesawards>";
			return "<challengesawards><numofawards>" + p.Awards.Count + "</numofawards><awards>"
				+ string.Concat(p.Awards.Select((a, i) => "<awards" + i + "><id>" + a.Id + "</id><date>" + a.Date + "</date><scores>" + Cap(a.Scores) + "</scores></awards" + i + ">"))
				+ "</awards></challengesawards>";
		}
	}
}
