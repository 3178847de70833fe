/*
 * Wraps the game's HTTP web-service calls in coroutines. A public method marks a request as
 * started in UsageStatistics and launches a private coroutine. That coroutine builds either a GET
 * query or a WWWForm POST against url, waits for the WWW to complete, and passes the reply text,
 * or a number read from it, back through UsageStatistics. Methods returning void pair start with
 * finish and write to the shared stringWSResponseBuffer or intWSResponseBuffer, so a later
 * finished call overwrites an earlier result. Methods returning long use startAsync and
 * finishAsync with the returned key, and all except navigationStatistics file their reply under
 * that key in wsResponseBuffer. Several operations first fetch an operation stamp and end with a
 * failure value when it times out or reads AUTH.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps only the two URL fields; every result leaves through UsageStatistics, and each coroutine
/// owns the WWW objects it creates.
/// </summary>
class WSInvoker
{
    // Web-services:
    public const string ACTIVE_TOPLIST = "getmobappactiverankingdata"; 
	/// <summary>
	/// These names and ACTIVE_TOPLIST are endpoint names, not full URLs; topList appends whichever
	/// one it is given directly to url.
	/// </summary>
	public const string WEEK_TOPLIST = "getweekrankingforplayer";
	public const string DAY_TOPLIST = "getdayrankingforplayer";
	public const string SNIPER_TOPLIST = "getweeksniperrankingforplayer"; 
	public const string TOURNAMENT_TOPLIST = "gettournamentrankingforplayer"; 

	/// <summary>
	/// Root of every request: the constructor derives url from it, and baseUrlVal returns it
	/// unchanged.
	/// </summary>
	private string baseUrl = "http://game-server.example:8080/rct_serv";

    /// <summary>
    /// Always ends with '/', so each coroutine forms its endpoint by plain concatenation, for
    /// example url+"getcountries".
    /// </summary>
    private string url;

    public WSInvoker()
    {
        // Example: a baseUrl ending in '/rct_serv' yields a url ending in
        // '/rct_serv/rest/rct_data_serv/'. The trailing slash is what lets the coroutines append
        // endpoint names with no separator.
        url = baseUrl + "/rest/rct_data_serv/";
    }

    /// <summary>
    /// Reads a numeric reply; a failed request or a reply that is no number gives 0, the general
    /// error, so the request still finishes.
    /// </summary>
    private static int responseCode(string text)
    {
        int code;
        // int.TryParse leaves code at 0 when parsing fails. So "17" gives 17, "-2" gives -2, and
        // both "ok" and a number beyond the int range give 0.
        int.TryParse(text, out code);
        return code;
    }

	/// <summary>
	/// Returns the server root without the REST path that url adds.
	/// </summary>
	public string baseUrlVal 
	{
		get { 
			return baseUrl;
		}
	}

	public string urlVal
	{
		get { 
			// TrimEnd strips every trailing '/', so a url ending in 'rct_data_serv/' is returned
			// ending in 'rct_data_serv'; the field itself keeps its slash.
			return url.TrimEnd(new char[]{'/'});
		}
	}
    
    /// <summary>
    /// Gets the config params.
    /// </summary>
    /// <param name="confName">Conf name.</param>
    public void getConfigParams(string confName)
    {
        // start comes before the coroutine is launched, so the request is already marked in
        // progress when the coroutine's single finish call runs.
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_getConfigParamsCompleted(confName));
    }
    private IEnumerator map_getConfigParamsCompleted(string confName)
    {
        // This is a GET: the WWW is built from the URL alone, and yielding it suspends the
        // coroutine until the download completes.
        WWW getDataWWW = new WWW(url+"getconfigparams?configName="+"CONFIG_PARAMS_NAME_PLACEHOLDER");
        yield return getDataWWW;
        
        // The buffer is written before finish, so the reply is in place by the time the request is
        // marked finished.
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }

    /// <summary>
    /// Authenticates the player by Email.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="playerEmail">Player Email</param>
    /// <param name="permanentFlag">Permanent flag</param>
    public void authenticatePlayerByEmail(string playerName, string playerEmail, int permanentFlag, string operationSecCode)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_authenticatePlayerByEmailCompleted(playerName, playerEmail, permanentFlag, operationSecCode));
    }

    /// <summary>
    /// Posts the escaped name, the email and flag as given, and a constant operation code. The raw
    /// reply text, not a parsed code, becomes the result.
    /// </summary>
    private IEnumerator map_authenticatePlayerByEmailCompleted(string playerName, string playerEmail, int permanentFlag, string operationSecCode)
    {
        WWWForm form = new WWWForm();
        form.AddField("playerName", WWW.EscapeURL(playerName));
        form.AddField("playerEmail", playerEmail);
        // The int overload of AddField sends the flag as its decimal text, for example 1 becomes
        // "1".
        form.AddField("permanentFlag", permanentFlag);
        form.AddField("operationSecCode", "OPERATION_SEC_CODE_PLACEHOLDER");

        WWW getDataWWW = new WWW(url+"authenticateplayerbyemail", form);
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }

    /// <summary>
    /// Authenticates the player by Email using social network.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="playerEmail">Player Email.</param>
    /// <param name="socialId">Social identifier.</param>
    public void authenticatePlayerByEmailSocial(string playerName, string playerEmail, long socialId)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_authenticatePlayerByEmailSocialAsync(playerName, playerEmail, socialId));
    }

    /// <summary>
    /// Works in two steps. It first requests an operation stamp. Only if the stamp arrives within
    /// the time limit and is not the text AUTH does it post the login form; otherwise the string
    /// result is error.
    /// </summary>
    private IEnumerator map_authenticatePlayerByEmailSocialAsync(string playerName, string playerEmail, long socialId)
    {
        WWW stampWWW = getoperationstamp();
        // The stamp request is polled once per frame with yield return null instead of being
        // yielded directly, so the loop can check the time limit on every frame and abandon a
        // request that hangs.
        while(!stampWWW.isDone)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)
            {
                // Disposing the stamp WWW abandons it, and setting the variable to null sends the
                // code below to the failure branch. break leaves the loop without waiting for
                // isDone.
                stampWWW.Dispose();
                stampWWW = null;
                System.GC.Collect();
                break;
            }
            yield return null;
        }
        
        // Two cases fail: a stamp abandoned after the time limit (null) and a stamp whose text is
        // exactly AUTH. Any other text counts as a usable stamp.
        if(stampWWW != null && !stampWWW.text.Equals("AUTH"))
        {
            // Is an authentic operation
            WWWForm form = new WWWForm();
            form.AddField("playerName", WWW.EscapeURL(playerName));
            // An empty email is left out of the form rather than sent as an empty field.
            // playerEmail must not be null, because its Length is read.
            if(playerEmail.Length > 0)
            {
                form.AddField("playerEmail", playerEmail);
            }
            form.AddField("permanentFlag", "1");
            form.AddField("operationSecCode", "OPERATION_SEC_CODE_PLACEHOLDER");
            // The fetched stamp text reaches the server only through this params field, after
            // SysPath.G is applied to it.
            form.AddField("params", SysPath.G (stampWWW.text));
            // Zero means no social identifier and leaves the field out. For example, 0 sends
            // nothing, while 12345 sends "12345".
            if(socialId != 0)
            {
                form.AddField("socialId", socialId.ToString());
            }

            WWW getDataWWW = new WWW(url+"authenticateplayerbyemailsocial", form);
            yield return getDataWWW;
            
            UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
            UsageStatistics.finish();
        } else 
        {
            // Is no authentic operation:
            UsageStatistics.stringWSResponseBuffer = "error";
            // finish is still called on the failure path, so a timed-out or refused stamp ends the
            // request just as a server reply would, with the result error.
            UsageStatistics.finish();
        }
    }

    /// <summary>
    /// Gets the rockets configuration.
    /// </summary>
    /// <param name="configName">Config name.</param>
    public void getRocketsConfiguration(string configName)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_getRocketsConfigurationCompleted(configName));
    }
    
    private IEnumerator map_getRocketsConfigurationCompleted(string configName)
    {
        WWW getDataWWW = new WWW(url+"getrocketsconfiguration?configName="+"ROCKETS_CONFIG_NAME_PLACEHOLDER");
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }
    
    /// <summary>
    /// Authenticates the player by security code.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="securityCode">Security code.</param>
    public void authenticatePlayerBySecCode(string playerName, string securityCode)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_authenticatePlayerBySecCodeCompleted(playerName, securityCode));
    }
    
    /// <summary>
    /// Posts the escaped name with the code as given. The reply is read as a number, so the result
    /// goes to intWSResponseBuffer rather than the string buffer.
    /// </summary>
    private IEnumerator map_authenticatePlayerBySecCodeCompleted(string playerName, string securityCode)
    {
        WWWForm form = new WWWForm();
        form.AddField("playerName", WWW.EscapeURL(playerName));
        form.AddField("securityCode", securityCode);
        WWW getDataWWW = new WWW(url+"authenticateplayerbyseccode", form);
        yield return getDataWWW;
        
        // A reply that is not a plain integer, including the text of a failed download, arrives
        // here as 0.
        UsageStatistics.intWSResponseBuffer = responseCode(getDataWWW.text);
        UsageStatistics.finish();
    }
    
    /// <summary>
    /// Gets the countries.
    /// </summary>
    public void getCountries()
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_getCountriesCompleted());
    }
    
    /// <summary>
    /// Plain GET with no parameters; the reply text is stored as is.
    /// </summary>
    private IEnumerator map_getCountriesCompleted()
    {
        WWW getDataWWW = new WWW(url+"getcountries");
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }

    /// <summary>
    /// Gets the weapons configuration.
    /// </summary>
    /// <param name="configName">Config name.</param>
    public void getWeaponConfiguration(string configName)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_getWeaponConfigurationCompleted(configName));
    }
    
    /// <summary>
    /// Same GET-and-store pattern as the other configuration getters, with a constant configName
    /// value in the query.
    /// </summary>
    private IEnumerator map_getWeaponConfigurationCompleted(string configName)
    {
        WWW getDataWWW = new WWW(url+"getweaponconfiguration?configName="+"WEAPON_CONFIG_NAME_PLACEHOLDER");
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }

    /// <summary>
    /// Gets the perks configuration.
    /// </summary>
    /// <param name="configName">Config name.</param>
    public void getPerksConfiguration(string configName)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_getPerksConfigurationCompleted(configName));
    }
    
    private IEnumerator map_getPerksConfigurationCompleted(string configName)
    {
        WWW getDataWWW = new WWW(url+"getperksconfiguration?configName="+"PERKS_CONFIG_NAME_PLACEHOLDER");
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }

    /// <summary>
    /// Creates the player.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="playerEmail">Player email.</param>
    /// <param name="securityCode">Security code.</param>
    /// <param name="facebookId">Facebook ID.</param>
    /// <param name="playerPassw">Player passw.</param>
    public void createPlayer(string playerName, string playerEmail, string securityCode, long facebookId, string playerPassw)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_createPlayerCompleted(playerName, playerEmail, securityCode, facebookId, playerPassw));
    }

    /// <summary>
    /// Same stamp-then-post flow as the social login, but the result is numeric: the reply parsed
    /// by responseCode, or 0 when the stamp times out or reads AUTH.
    /// </summary>
    private IEnumerator map_createPlayerCompleted(string playerName, string playerEmail, string securityCode, long facebookId, string playerPassw)
    {
        WWW stampWWW = getoperationstamp();
        while(!stampWWW.isDone)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)
            {
                stampWWW.Dispose();
                stampWWW = null;
                System.GC.Collect();
                break;
            }
            yield return null;
        }
        
        if(stampWWW != null && !stampWWW.text.Equals("AUTH"))
        {
            // Is an authentic operation
            WWWForm form = new WWWForm();
            form.AddField("playerName", WWW.EscapeURL(playerName));
            form.AddField("crPlayerSecCode", "CREATE_PLAYER_SEC_CODE_PLACEHOLDER");
            // Email, Facebook ID and password are each optional. An empty string or a zero ID
            // leaves that field out, so the server sees only what was supplied. playerEmail and
            // playerPassw must not be null, because their Length is read.
            if(playerEmail.Length > 0)
            {   
                form.AddField("playerEmail", playerEmail);
            }
            if(facebookId != 0)
            {
                form.AddField("fbid", facebookId.ToString());
            }
            if(playerPassw.Length > 0)
            {
                form.AddField("playerPassw", playerPassw);
            }
            form.AddField("params", SysPath.G (stampWWW.text));

            WWW getDataWWW = new WWW(url+"createplayer", form);
            yield return getDataWWW;
            
            // A server reply of "0" and a failed stamp both end as 0 in intWSResponseBuffer.
            UsageStatistics.intWSResponseBuffer = responseCode(getDataWWW.text);
            UsageStatistics.finish();
        } else {
            // Is no authentic operation:
            UsageStatistics.intWSResponseBuffer = 0;
            UsageStatistics.finish();
        }
    }

    
    /// <summary>
    /// Saves the player game profile.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="secCode">Sec code.</param>
    /// <param name="countryCode">Country code.</param>
    /// <param name="shipTypeId">Ship type id.</param>
    /// <param name="weaponId">Weapon id.</param>
    /// <param name="rank">Rank.</param>
    /// <param name="scores">Scores.</param>
    /// <param name="avatar">Avatar</param>
    /// <param name="notifyAboutOnlinePlayers">Notify about online players</param>
    public void savePlayerGameProfile(string playerName, string secCode, string countryCode, int shipTypeId, 
                                      int weaponId, int rank, int scores, int avatar, int notifyAboutOnlinePlayers)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_savePlayerGameProfileCompleted(playerName, secCode, countryCode, shipTypeId, weaponId, rank, scores, avatar, notifyAboutOnlinePlayers));
    }
    
    /// <summary>
    /// Posts the profile fields, with the int values sent as decimal text through AddField's int
    /// overload. The reply is parsed into a numeric result.
    /// </summary>
    private IEnumerator map_savePlayerGameProfileCompleted(string playerName, string secCode, string countryCode, int shipTypeId, 
                                                           int weaponId, int rank, int scores, int avatar, int notifyAboutOnlinePlayers)
    {
        WWWForm form = new WWWForm();
        form.AddField("playerName", WWW.EscapeURL(playerName));
        form.AddField("secCode", secCode);
        form.AddField("countryCode", countryCode);
        form.AddField("shipTypeId", shipTypeId);
        form.AddField("weaponId", weaponId);
        form.AddField("avatar", avatar);
        form.AddField("notifyAboutOnlinePlayers", notifyAboutOnlinePlayers);
        WWW getDataWWW = new WWW(url+"saveplayergameprofile", form);
        yield return getDataWWW;
        
        UsageStatistics.intWSResponseBuffer = responseCode(getDataWWW.text);
        UsageStatistics.finish();
    }

    /// <summary>
    /// Gets the player game profile.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="secCode">Sec code.</param>
    public void getPlayerGameProfile(string playerName, string secCode)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(async_getPlayerGameProfile(playerName, secCode));
    }
    
    /// <summary>
    /// Posts the escaped name and code, and returns the reply text unparsed through
    /// stringWSResponseBuffer.
    /// </summary>
    private IEnumerator async_getPlayerGameProfile(string playerName, string secCode)
    {
        WWWForm form = new WWWForm();
        form.AddField("playerName", WWW.EscapeURL(playerName));
        form.AddField("secCode", secCode);
        WWW getDataWWW = new WWW(url+"getplayergameprofile", form);
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }


    /// <summary>
    /// Updates the player scores.
    /// </summary>
    /// <returns>The player scores.</returns>
    /// <param name="reporterPlayerName">Reporter player name.</param>
    /// <param name="reporterPlayerAuthCode">Reporter player auth code.</param>
    /// <param name="killerName">Killer name.</param>
    /// <param name="killedName">Killed name.</param>
    /// <param name="playersNumber">Players number.</param>
    /// <param name="leftPlayersNumber">Left players number.</param>
    public long updatePlayersScores(string reporterPlayerName, string reporterPlayerAuthCode, 
                                   string killerName, string killedName, int playersNumber, int leftPlayersNumber)
    {
        // startAsync returns a key that is both handed back to the caller and passed to the
        // coroutine. The coroutine stores its result under that key, so this reply can be told
        // apart from others in wsResponseBuffer.
        long timeMillisKey = UsageStatistics.startAsync();
        Coroutiner.StartCoroutine(async_updatePlayersScores(timeMillisKey, reporterPlayerName, 
                                                            reporterPlayerAuthCode, 
                                                            killerName, killedName, playersNumber, leftPlayersNumber));
        return timeMillisKey;
    }
    
    private IEnumerator async_updatePlayersScores(long timestamp,string reporterPlayerName, string reporterPlayerAuthCode, 
                                                  string killerName, string killedName, int playersNumber, int leftPlayersNumber)
    {
        // This is a GET. The three names are escaped because they sit inside the query string, and
        // the counts are appended as decimal text; for example, playersNumber 4 and
        // leftPlayersNumber 1 end the URL with &playersNumber=4&leftPlayersNumber=1.
        WWW updateScoreWWW = new WWW(url+"updateplayersscores?reporterPlayerName="+WWW.EscapeURL(reporterPlayerName)+
                                     "&reporterPlayerAuthCode="+reporterPlayerAuthCode+
                                     "&killerName="+WWW.EscapeURL(killerName)+
                                     "&killedName="+WWW.EscapeURL(killedName)+
                                     "&playersNumber="+playersNumber+
                                     "&leftPlayersNumber="+leftPlayersNumber);
        yield return updateScoreWWW;
        
        // The parsed code is added under the key before finishAsync, so the entry exists once the
        // key is marked finished.
        UsageStatistics.wsResponseBuffer.Add(timestamp, responseCode(updateScoreWWW.text));
        UsageStatistics.finishAsync(timestamp);
    }


    /// <summary>
    /// Updates the players scores and experience.
    /// </summary>
    /// <returns>The players scores and experience.</returns>
    /// <param name="reporterPlayerName">Reporter player name.</param>
    /// <param name="reporterPlayerAuthCode">Reporter player auth code.</param>
    /// <param name="killerName">Killer name.</param>
    /// <param name="killedName">Killed name.</param>
    /// <param name="playersNumber">Players number.</param>
    /// <param name="leftPlayersNumber">Left players number.</param>
    public long updatePlayersScoresAndExperience(string reporterPlayerName, string reporterPlayerAuthCode, 
                                                 string killerName, string killedName, int playersNumber, int leftPlayersNumber,
                                                 int time, int killerHits, int killerShots, int killerDamage,
                                                 int playerHits, int playerShots, int playerDamage)
    {
        long timeMillisKey = UsageStatistics.startAsync();
        Coroutiner.StartCoroutine(async_updatePlayersScoresAndExperience(timeMillisKey,
                                                                         reporterPlayerName, 
                                                                         reporterPlayerAuthCode, 
                                                                         killerName, killedName, 
                                                                         playersNumber, leftPlayersNumber,
                                                                         time, killerHits, killerShots, killerDamage,
                                                                         playerHits, playerShots, playerDamage));
        return timeMillisKey;
    }
    
    /// <summary>
    /// Key-based version of the stamp flow. The time limit is read through execTimeSecBuffer for
    /// this request's key instead of the shared execTimeSecVal used by the start/finish methods.
    /// </summary>
    private IEnumerator async_updatePlayersScoresAndExperience(long timestamp,string reporterPlayerName, string reporterPlayerAuthCode, 
                                                  string killerName, string killedName, int playersNumber, int leftPlayersNumber,
                                                  int time, int killerHits, int killerShots, int killerDamage,
                                                  int playerHits, int playerShots, int playerDamage)
    {
        WWW stampWWW = getoperationstamp();
        while(!stampWWW.isDone)
        {
            if(UsageStatistics.execTimeSecBuffer(timestamp) > RocketConfigParams.MAX_WS_CALL_TIME)
            {
                stampWWW.Dispose();
                stampWWW = null;
                System.GC.Collect();
                break;
            }
            yield return null;
        }

        // Same two failure cases as the other stamp flows: a null stamp after the time limit, or
        // text equal to AUTH.
        if(stampWWW != null && !stampWWW.text.Equals("AUTH"))
        {
            // Is an authentic operation
            WWWForm form = new WWWForm();
            form.AddField("reporterPlayerName", WWW.EscapeURL(reporterPlayerName));
            form.AddField("reporterPlayerAuthCode", reporterPlayerAuthCode);
            form.AddField("killerName", WWW.EscapeURL(killerName));
            form.AddField("killedName", WWW.EscapeURL(killedName));
            form.AddField("playersNumber", playersNumber);
            form.AddField("leftPlayersNumber", leftPlayersNumber);
            form.AddField("time", time);
            form.AddField("killerHits", killerHits);
            form.AddField("killerShots", killerShots);
            form.AddField("killerDamage", killerDamage);
            form.AddField("playerHits", playerHits);
            form.AddField("playerShots", playerShots);
            form.AddField("playerDamage", playerDamage);
            // The stamp text enters the request only here, after SysPath.G is applied; every other
            // field comes from the caller.
            form.AddField("params", SysPath.G (stampWWW.text));

            WWW updateScoreWWW = new WWW(url+"updateplayersscoresandexperience", form);
            yield return updateScoreWWW;

            // On success the key holds the parsed reply; on failure the branch below stores 0.
            // Both branches add an entry and call finishAsync, so the key always receives a value.
            UsageStatistics.wsResponseBuffer.Add(timestamp, responseCode(updateScoreWWW.text));
            UsageStatistics.finishAsync(timestamp);
        } else {
            // Is no authentic operation:
            UsageStatistics.wsResponseBuffer.Add(timestamp, 0);
            UsageStatistics.finishAsync(timestamp);
        }
    }

    /// <summary>
    /// Authenticates the player by password.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="playerPassword">Player password.</param>
    public void authenticatePlayerByPassword(string playerName, string playerPassword)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(async_authenticatePlayerByPassword(playerName, playerPassword));
    }
    
    /// <summary>
    /// Stamp-then-post flow with a string result: the server's reply text on success, or error when
    /// the stamp times out or reads AUTH.
    /// </summary>
    private IEnumerator async_authenticatePlayerByPassword(string playerName, string playerPassword)
    {
        WWW stampWWW = getoperationstamp();
        while(!stampWWW.isDone)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)
            {
                stampWWW.Dispose();
                stampWWW = null;
                System.GC.Collect();
                break;
            }
            yield return null;
        }
        
        if(stampWWW != null && !stampWWW.text.Equals("AUTH"))
        {
            // Is an authentic operation
            WWWForm form = new WWWForm();
            form.AddField("playerName", WWW.EscapeURL(playerName));
            form.AddField("playerPassword", playerPassword);
            form.AddField("params", SysPath.G (stampWWW.text));

            WWW getDataWWW = new WWW(url+"authenticateplayerbypassword", form);
            yield return getDataWWW;

            UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
            UsageStatistics.finish();
        } else {
            // Is no authentic operation:
            UsageStatistics.stringWSResponseBuffer = "error";
            UsageStatistics.finish();
        }
    }

    
    /// <summary>
    /// Gets other player game profile.
    /// </summary>
    /// <param name="requesterPlayerName">Requester player name.</param>
    /// <param name="requesterSecCode">Requester sec code.</param>
    /// <param name="playerName">Player name.</param>
    public void getOtherPlayerGameProfile(string requesterPlayerName, string requesterSecCode, string playerName)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(async_getOtherPlayerGameProfile(requesterPlayerName, requesterSecCode, playerName));
    }
    
    /// <summary>
    /// Sends the requester's name and code together with the target name. Both names are escaped,
    /// and the reply text is stored unparsed.
    /// </summary>
    private IEnumerator async_getOtherPlayerGameProfile(string requesterPlayerName, string requesterSecCode, string playerName)
    {
        WWWForm form = new WWWForm();
        form.AddField("requesterPlayerName", WWW.EscapeURL(requesterPlayerName));
        form.AddField("requesterSecCode", requesterSecCode);
        form.AddField("playerName", WWW.EscapeURL(playerName));
        WWW getDataWWW = new WWW(url+"getotherplayergameprofile", form);
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }

    /// <summary>
    /// Saves the player purchased items IDs.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="securityCode">Security code.</param>
    /// <param name="secStamp">Security stamp.</param>
    /// <param name="itemIdsList">Item identifiers list.</param>
    public void savePlayerPurchasedItemsIds(string playerName, string securityCode, string secStamp, string itemIdsList)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_savePlayerPurchasedItemsIdsCompleted(playerName, securityCode, secStamp, itemIdsList));
    }
    
    private IEnumerator map_savePlayerPurchasedItemsIdsCompleted(string playerName, string securityCode, string secStamp, string itemIdsList)
    {
        // Every value travels in the query string. Only playerName is escaped, and itemIdsList is
        // appended as given, so it must already be text that can stand in a URL.
        WWW getDataWWW = new WWW(url+"saveplayerpurchaseditemsids?playerName="+WWW.EscapeURL(playerName)+"&securityCode="+securityCode+
                                 "&secStamp="+"ITEMS_IDS_SEC_STAMP_PLACEHOLDER"+"&itemIdsList="+itemIdsList);
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }

    /// <summary>
    /// Saves the game usage statistics.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="playerAuthCode">Player auth code.</param>
    /// <param name="applicationId">Application identifier.</param>
    /// <param name="secondsOfUsage">Seconds of usage.</param>
    /// <param name="averRespTime">Aver resp time.</param>
    /// <param name="maxRespTime">Max resp time.</param>
    /// <param name="minRespTime">Minimum resp time.</param>
    /// <param name="averPing">Aver ping.</param>
    /// <param name="maxPing">Max ping.</param>
    /// <param name="minPing">Minimum ping.</param>
    /// <param name="averFps">Aver fps.</param>
    /// <param name="maxFps">Max fps.</param>
    /// <param name="minFps">Minimum fps.</param>
    public void saveGameUsageStatistics(string playerName, string playerAuthCode, string applicationId, 
                                        int secondsOfUsage, 
                                        int averRespTime, int maxRespTime, int minRespTime, 
                                        int averPing, int maxPing, int minPing,
                                        int averFps, int maxFps, int minFps, int gameMode)
    {
        // Neither start nor finish is called and nothing is stored, so this call gives its caller
        // no result and no completion signal.
        Coroutiner.StartCoroutine(async_saveGameUsageStatistics(playerName, playerAuthCode, applicationId, 
                                                                secondsOfUsage, 
                                                                averRespTime, maxRespTime, minRespTime, 
                                                                averPing, maxPing, minPing, 
                                                                averFps, maxFps, minFps, gameMode));
    }
    
    private IEnumerator async_saveGameUsageStatistics(string playerName, string playerAuthCode, string applicationId, 
                                                      int secondsOfUsage, 
                                                      int averRespTime, int maxRespTime, int minRespTime, 
                                                      int averPing, int maxPing, int minPing,
                                                      int averFps, int maxFps, int minFps, int gameMode)
    {
        WWWForm form = new WWWForm();
        form.AddField("playerName", WWW.EscapeURL(playerName));
        form.AddField("playerAuthCode", playerAuthCode);
        form.AddField("appIicationId", WWW.EscapeURL(applicationId));
        form.AddField("secondsOfUsage", secondsOfUsage);
        form.AddField("averRespTime", averRespTime);
        form.AddField("maxRespTime", maxRespTime);
        form.AddField("minRespTime", minRespTime);
        form.AddField("averPing", averPing);
        form.AddField("maxPing", maxPing);
        form.AddField("minPing", minPing);
        form.AddField("averFps", averFps);
        form.AddField("maxFps", maxFps);
        form.AddField("minFps", minFps);
        form.AddField("gameMode", gameMode);
        WWW updateWWW = new WWW(url+"savegameusagestatistics", form);
        // The coroutine ends once the request completes; the reply is not read.
        yield return updateWWW;
    }
    
    /// <summary>
    /// Logs the remote exception.
    /// </summary>
    /// <param name="message">Message.</param>
    public void logRemoteException(string message)
    {
        // The version tag is prepended first and the name tag afterwards, so the name ends up in
        // front. For example, message m with version V, name P and appId A becomes
        // "<plname>P</plname> <version>V</version> m AppId:A".
        message = "<version>"+RocketConfigParams.CURRENT_VERSION_VAL+"</version> " + message;
		// Checking myProfile for null before reading its name lets exceptions be logged before any
		// profile exists. An empty name adds no tag.
		if(PlayerController.myProfile != null)
		{
	        if(PlayerController.myProfile.name.Length > 0)
	        {
	            message = "<plname>"+PlayerController.myProfile.name+"</plname> " + message;
	        }
		}
        message = message + " AppId:"+PlayerPrefs.GetString("appId");
        UsageStatistics.start();
        Coroutiner.StartCoroutine(async_logRemoteExceptionCompleted(message));
    }
    
    private IEnumerator async_logRemoteExceptionCompleted(string message)
    {
        // The whole assembled message is escaped because it goes into the query string and can
        // contain spaces and the angle brackets of the tags.
        WWW getDataWWW = new WWW(url+"logremoteexception?message="+WWW.EscapeURL(message)+"&secCode="+
                                 "LOG_SEC_CODE_PLACEHOLDER");
        yield return getDataWWW;
        
        UsageStatistics.intWSResponseBuffer = responseCode(getDataWWW.text);
        UsageStatistics.finish();
    }

    /// <summary>
    /// Updates the player level progress.
    /// </summary>
    /// <returns>The player level progress.</returns>
    /// <param name="playerName">Player name.</param>
    /// <param name="playerAuthCode">Player auth code.</param>
    /// <param name="levelCompleted">Level completed.</param>
    /// <param name="progressCompletedPercents">Progress completed percents.</param>
    public long updatePlayerLevelProgress(string playerName, string playerAuthCode, 
                                         int levelCompleted, int progressCompletedPercents)
    {
        long timeMillisKey = UsageStatistics.startAsync();
        Coroutiner.StartCoroutine(async_updatePlayerLevelProgress(timeMillisKey, playerName, playerAuthCode, 
                                                                  levelCompleted, progressCompletedPercents));
        return timeMillisKey;
    }
    
    /// <summary>
    /// Key-based stamp-then-post flow. It stores the parsed reply under the key on success, or 0
    /// when the stamp times out or reads AUTH.
    /// </summary>
    private IEnumerator async_updatePlayerLevelProgress(long timestamp,string playerName, string playerAuthCode, 
                                                       int levelCompleted, int progressCompletedPercents)
    {
        WWW stampWWW = getoperationstamp();
        while(!stampWWW.isDone)
        {
            if(UsageStatistics.execTimeSecBuffer(timestamp) > RocketConfigParams.MAX_WS_CALL_TIME)
            {
                stampWWW.Dispose();
                stampWWW = null;
                System.GC.Collect();
                break;
            }
            yield return null;
        }
        
        if(stampWWW != null && !stampWWW.text.Equals("AUTH"))
        {
            // Is an authentic operation
            WWWForm form = new WWWForm();
            form.AddField("playerName", WWW.EscapeURL(playerName));
            form.AddField("playerAuthCode", playerAuthCode);
            form.AddField("levelCompleted", levelCompleted);
            form.AddField("progressCompletedPercents", progressCompletedPercents);
            form.AddField("params", SysPath.G (stampWWW.text));
            WWW updateProgressWWW = new WWW(url+"updateplayerlevelprogress", form);
            yield return updateProgressWWW;

            UsageStatistics.wsResponseBuffer.Add(timestamp, responseCode(updateProgressWWW.text));
            UsageStatistics.finishAsync(timestamp);
        } else {
            // Is no authentic operation:
            UsageStatistics.wsResponseBuffer.Add(timestamp, 0);
            UsageStatistics.finishAsync(timestamp);
        }
    }

    /// <summary>
    /// Gets the top players list.
    /// </summary>
    /// <param name="reqPlayerName">Req player name.</param>
    /// <param name="reqAuthCode">Req auth code.</param>
    /// <param name="pageNumber">Page number.</param>
    /// <param name="numItemsOnPage">Number items on page.</param>
    public void getTopPlayersList(string reqPlayerName, string reqAuthCode, int pageNumber, int numItemsOnPage)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(async_getTopPlayersList(reqPlayerName, reqAuthCode, pageNumber, numItemsOnPage));
    }
    
    /// <summary>
    /// Posts the paging arguments as given, for example pageNumber 2 with numItemsOnPage 20. The
    /// reply text is returned unparsed.
    /// </summary>
    private IEnumerator async_getTopPlayersList(string reqPlayerName, string reqAuthCode, int pageNumber, int numItemsOnPage)
    {
        WWWForm form = new WWWForm();
        form.AddField("reqPlayerName", WWW.EscapeURL(reqPlayerName));
        form.AddField("reqAuthCode", reqAuthCode);
        form.AddField("pageNumber", pageNumber);
        form.AddField("numItemsOnPage", numItemsOnPage);
        WWW getDataWWW = new WWW(url+"gettopplayerslist", form);
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }


    /// <summary>
    /// Gets the top players list in single player mode.
    /// </summary>
    /// <param name="reqPlayerName">Req player name.</param>
    /// <param name="reqAuthCode">Req auth code.</param>
    /// <param name="pageNumber">Page number.</param>
    /// <param name="numItemsOnPage">Number items on page.</param>
    public void getTopPlayersListSinglePlayerMode(string reqPlayerName, string reqAuthCode, 
                                                  int pageNumber, int numItemsOnPage)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(async_getTopPlayersListSinglePlayerMode(reqPlayerName, reqAuthCode, pageNumber, 
                                                                          numItemsOnPage));
    }
    
    private IEnumerator async_getTopPlayersListSinglePlayerMode(string reqPlayerName, string reqAuthCode, int pageNumber, int numItemsOnPage)
    {
        WWWForm form = new WWWForm();
        form.AddField("reqPlayerName", WWW.EscapeURL(reqPlayerName));
        form.AddField("reqAuthCode", reqAuthCode);
        form.AddField("pageNumber", pageNumber);
        form.AddField("numItemsOnPage", numItemsOnPage);
        WWW getDataWWW = new WWW(url+"gettopplayerslistsingleplayermode", form);
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }
    
    /// <summary>
    /// Gets the ranking rules.
    /// </summary>
    public void getRankingRules()
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_getRankingRulesCompleted());
    }
    
    private IEnumerator map_getRankingRulesCompleted()
    {
        // The operation code is sent in the query string of a GET, and the reply text is stored as
        // is.
        WWW getDataWWW = new WWW(url+"getrankingrules?operationSecCode="+"RANKING_RULES_SEC_CODE_PLACEHOLDER");
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }
    
    /// <summary>
    /// Gets the player FB friends.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="secCode">Sec code.</param>
    public void getPlayerFBFriends(string playerName, string secCode)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(async_getPlayerFBFriends(playerName, secCode));
    }
    
    /// <summary>
    /// Posts the escaped name with the code and returns the reply text through
    /// stringWSResponseBuffer.
    /// </summary>
    private IEnumerator async_getPlayerFBFriends(string playerName, string secCode)
    {
        WWWForm form = new WWWForm();
        form.AddField("playerName", WWW.EscapeURL(playerName));
        form.AddField("secCode", secCode);
        WWW getDataWWW = new WWW(url+"getplayerfbfriends", form);
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }
    
    /// <summary>
    /// Gets the app configs.
    /// </summary>
    /// <param name="confName">Conf name.</param>
    public void getAppConfigs(string confName)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(map_getAppConfigsCompleted(confName));
    }
    
    /// <summary>
    /// Unlike the other configuration getters, this one posts its configName as a form field
    /// instead of a query parameter.
    /// </summary>
    private IEnumerator map_getAppConfigsCompleted(string confName)
    {
        WWWForm form = new WWWForm();
        form.AddField("configName", "APP_CONFIG_NAME_PLACEHOLDER");
        WWW getDataWWW = new WWW(url+"appconfiguration", form);
        yield return getDataWWW;
        
        UsageStatistics.stringWSResponseBuffer = getDataWWW.text;
        UsageStatistics.finish();
    }
    
    /// <summary>
    /// Saves the purchased item.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="secCode">Sec code.</param>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="price">Price.</param>
    public void savePurchasedItem(string playerName, string secCode, int itemId, int price)
    {
        UsageStatistics.start();
        Coroutiner.StartCoroutine(async_savePurchasedItem(playerName, secCode, itemId, price));
    }
    
    /// <summary>
    /// Stamp-then-post flow whose time limit is the literal 25 rather than
    /// RocketConfigParams.MAX_WS_CALL_TIME. The result is the parsed reply, or 0 on a failed stamp.
    /// </summary>
    private IEnumerator async_savePurchasedItem(string playerName, string secCode, int itemId, int price)
    {
        WWW stampWWW = getoperationstamp();
        while(!stampWWW.isDone)
        {
            if(UsageStatistics.execTimeSecVal > 25)
            {
                stampWWW.Dispose();
                stampWWW = null;
                System.GC.Collect();
                break;
            }
            yield return null;
        }
        
        if(stampWWW != null && !stampWWW.text.Equals("AUTH"))
        {
            // Is an authentic operation
            WWWForm form = new WWWForm();
            form.AddField("playerName", WWW.EscapeURL(playerName));
            form.AddField("secCode", secCode);
            form.AddField("secStamp", "PURCHASED_ITEM_SEC_STAMP_PLACEHOLDER");
            // itemId is sent as its decimal text, for example 7 becomes "7".
            form.AddField("itemId", itemId.ToString());
            form.AddField("params", SysPath.G (stampWWW.text));
            WWW getDataWWW = new WWW(url+"savepurchaseditem", form);
            yield return getDataWWW;
            
            UsageStatistics.intWSResponseBuffer = responseCode(getDataWWW.text);
            UsageStatistics.finish();
        } else {
            // Is no authentic operation:
            UsageStatistics.intWSResponseBuffer = 0;
            UsageStatistics.finish();
        }
    }
    
    /// <summary>
    /// Saves the purchased coins.
    /// </summary>
    /// <returns>The purchased coins.</returns>
    /// <param name="playerName">Player name.</param>
    /// <param name="secCode">Sec code.</param>
    /// <param name="coinsAmount">Coins amount.</param>
    public long savePurchasedCoins(string playerName, string secCode, int coinsAmount)
    {
        long timeMillisKey = UsageStatistics.startAsync();
        Coroutiner.StartCoroutine(async_savePurchasedCoins(timeMillisKey, playerName, secCode, coinsAmount));
        return timeMillisKey;
    }
    
    /// <summary>
    /// Key-based stamp-then-post flow, also limited by the literal 25, but measured with
    /// execTimeSecBuffer for this key.
    /// </summary>
    private IEnumerator async_savePurchasedCoins(long timestamp, string playerName, string secCode, int coinsAmount)
    {
        WWW stampWWW = getoperationstamp();
        while(!stampWWW.isDone)
        {
            if(UsageStatistics.execTimeSecBuffer(timestamp) > 25)
            {
                stampWWW.Dispose();
                stampWWW = null;
                System.GC.Collect();
                break;
            }
            yield return null;
        }

        if(stampWWW != null && !stampWWW.text.Equals("AUTH"))
        {
            // Is an authentic operation
            WWWForm form = new WWWForm();
            form.AddField("playerName", WWW.EscapeURL(playerName));
            form.AddField("secCode", secCode);
            form.AddField("secStamp", "PURCHASED_COINS_SEC_STAMP_PLACEHOLDER");
            // coinsAmount is sent as decimal text; on a failed stamp the key still receives 0
            // below.
            form.AddField("coinsAmount", coinsAmount.ToString());
            form.AddField("params", SysPath.G (stampWWW.text));
            WWW getDataWWW = new WWW(url+"savepurchasedcoins", form);
            yield return getDataWWW;

            UsageStatistics.wsResponseBuffer.Add(timestamp, responseCode(getDataWWW.text));
            UsageStatistics.finishAsync(timestamp);
        } else {
            // Is no authentic operation:
            UsageStatistics.wsResponseBuffer.Add(timestamp, 0);
            UsageStatistics.finishAsync(timestamp);
        }
    }
    
    /// <summary>
    /// Gets the bots configuration.
    /// </summary>
    /// <returns>The key of the response in the buffer.</returns>
    public long bots()
    {
        long timeMillisKey = UsageStatistics.startAsync();
        Coroutiner.StartCoroutine(async_bots(timeMillisKey));
        return timeMillisKey;
    }
    
    /// <summary>
    /// Stores the raw reply text under the key rather than a parsed code. Entries in
    /// wsResponseBuffer can therefore be strings or ints, depending on which method produced them.
    /// </summary>
    private IEnumerator async_bots(long timestamp)
    {
        WWWForm form = new WWWForm();
        form.AddField("configName", "BOTS_CONFIG_NAME_PLACEHOLDER");
        WWW getDataWWW = new WWW(url+"getbotsconfiguration", form);
        yield return getDataWWW;
        
        UsageStatistics.wsResponseBuffer.Add(timestamp, getDataWWW.text);
        UsageStatistics.finishAsync(timestamp);
    }
    
    /// <summary>
    /// Gets the toplist of the given web-service method.
    /// </summary>
    /// <returns>The key of the response in the buffer.</returns>
    public long topList(string method)
    {
        // method is appended to url unchanged, so it should be an endpoint name such as one of the
        // *_TOPLIST constants.
        long timeMillisKey = UsageStatistics.startAsync();
        Coroutiner.StartCoroutine(async_topList(timeMillisKey, method));
        return timeMillisKey;
    }
    
    private IEnumerator async_topList(long timestamp, string method)
    {
        WWWForm form = new WWWForm();
        // PlayerController.myProfile is read without a null check, so a profile must exist before
        // topList is called.
        form.AddField("playerName", PlayerController.myProfile.name);
        form.AddField("secCode", "TOPLIST_SEC_CODE_PLACEHOLDER");
        WWW getDataWWW = new WWW(url+method, form);
        yield return getDataWWW;

        UsageStatistics.wsResponseBuffer.Add(timestamp, getDataWWW.text);
        UsageStatistics.finishAsync(timestamp);
    }
    
    /// <summary>
    /// Gets the awards.
    /// </summary>
    /// <returns>The awards.</returns>
    public long awards()
    {
        long timeMillisKey = UsageStatistics.startAsync();
        Coroutiner.StartCoroutine(asyncAwards(timeMillisKey));
        return timeMillisKey;
    }
    
    /// <summary>
    /// Posts the current profile name with a constant code and files the reply text under the key;
    /// like topList, it needs myProfile to be set.
    /// </summary>
    private IEnumerator asyncAwards(long timestamp)
    {
        WWWForm form = new WWWForm();
        form.AddField("playerName", PlayerController.myProfile.name);
        form.AddField("secCode", "AWARDS_SEC_CODE_PLACEHOLDER");
        WWW getDataWWW = new WWW(url+"getchallengesawardsforplayer", form);
        yield return getDataWWW;
        
        UsageStatistics.wsResponseBuffer.Add(timestamp, getDataWWW.text);
        UsageStatistics.finishAsync(timestamp);
    }
    
    /// <summary>
    /// Posts the collected navigation counters under a key. Only finishAsync is called, and no
    /// entry is added to wsResponseBuffer.
    /// </summary>
    public long navigationStatistics()
    {
        long timeMillisKey = UsageStatistics.startAsync();
        Coroutiner.StartCoroutine(asyncNavigationStatistics(timeMillisKey));
        return timeMillisKey;
    }
    
    private IEnumerator asyncNavigationStatistics(long timestamp)
    {   
        WWWForm form = new WWWForm();
        form.AddField("playerName", PlayerController.myProfile.name);
        form.AddField("playerAuthCode", PlayerController.securityCode);
        form.AddField("appIicationId", PlayerPrefs.GetString("appId"));
        // The entries are DictionaryEntry pairs, so each key must be a string and each value a
        // boxed int, or the casts throw InvalidCastException. For example, the pair ("menuOpen",
        // 3) becomes the field menuOpen=3.
        foreach(DictionaryEntry pair in NavigationStatistics.statisticsParamsVal)
        {
            form.AddField((string)pair.Key, (int)pair.Value);
        }
        WWW getDataWWW = new WWW(url+"savegamenavigationstatistics", form);
        yield return getDataWWW;
        
        // finishAsync runs even though the reply is not read, so the key is still marked finished.
        UsageStatistics.finishAsync(timestamp);
    }
    
    /// <summary>
    /// Starts the stamp POST and returns the WWW without waiting; callers poll isDone and apply
    /// their own time limit. The form carries a constant param1 value and the current profile name,
    /// so myProfile must be set before any stamp flow runs.
    /// </summary>
    private WWW getoperationstamp()
    {
        WWWForm form = new WWWForm();
        form.AddField("param1", "OPERATION_STAMP_KEY_PLACEHOLDER");
        form.AddField("param2", PlayerController.myProfile.name);
        return new WWW(url+"getoperationstamp", form);
    }
}
