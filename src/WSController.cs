/*
 * Wraps each web-service call in a coroutine. It starts the request through WSInvoker and yields
 * once per frame until UsageStatistics reports completion or the elapsed time passes a limit. It
 * then maps the reply to a success flag and message and hands them, with any payload, to
 * dispatcher.wscHandler. Methods up to SavePurchasedItem poll one global status and response
 * buffer; SavePurchasedCoins and later methods key their status and reply by the timestamp the
 * invoker returns, and remove those entries afterwards. The single instance keeps the player's
 * securityCode, which successful password and email logins replace and secured calls send.
 */
using UnityEngine;

public sealed class WSController 
{
	/// <summary>
	/// Sent only by CreatePlayer, in place of the player's session code.
	/// </summary>
	private const string APP_SECURITY_CODE = "YOUR_APP_SECURITY_CODE";
	/// <summary>
	/// SavePlayerGameProfile reports success with this message for code 3, and the purchase methods
	/// reuse it.
	/// </summary>
	public const string MESSAGE_FIRST_START = "Player profile was created on first attempt to save data";
	
	/// <summary>
	/// Starts the requests; their progress and replies are read back from UsageStatistics, not from
	/// this object.
	/// </summary>
	private WSInvoker wsInvoker;
	
	/// <summary>
	/// Null until loaded from the PlayerPrefs key "securityCode" or set by a successful login; this
	/// class reads that key but never writes it.
	/// </summary>
	private string securityCode;
	/// <summary>
	/// Shared by every coroutine that uses them. Each method clears them just before its switch and
	/// passes them on at once. SavePurchasedCoins and later methods declare locals of the same
	/// names instead.
	/// </summary>
	private bool result;
	private string message;
	
	/// <summary>
	/// Private, so the static field below holds the only instance; it runs once, when that field is
	/// initialised.
	/// </summary>
	WSController() 
	{
	    wsInvoker = new WSInvoker();
	    	
	    if(PlayerPrefs.HasKey("securityCode"))  
	    {
			securityCode = PlayerPrefs.GetString("securityCode");
	    }	
	}
	
    private static readonly WSController instance = new WSController();
    public static WSController Instance
    {
        get { return instance; }
    }	
	
	/// <summary>
	/// Codes outside 0–4 and 999 leave result false and message empty. Only unknown errors and
	/// timeouts are sent to logRemoteException.
	/// </summary>
	public System.Collections.IEnumerator AuthenticatePlayerBySecCode(Dispatcher dispatcher, string playerName)
	{
    	wsInvoker.authenticatePlayerBySecCode(playerName, securityCode);
    	
        // reqCompletedVal and execTimeSecVal are single global values in UsageStatistics, read the
        // same way by every method up to SavePurchasedItem.
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
                
                // 999 lies outside the server's codes, so the switch's timeout case runs.
                UsageStatistics.intWSResponseBuffer = 999;
                
                break;
            }
            
            yield return null;
        }
        
        // Cleared before the switch so an unmatched code reports failure with an empty message.
        result = false;
        message = string.Empty;
        
		switch(UsageStatistics.intWSResponseBuffer)
		{
			case 0:
				message = "General(unknown) error *";
				wsInvoker.logRemoteException("authenticatePlayerBySecCode: "+message);
			break;
			
			case 1:
				result = true; message = "User authenticated successfully"; 
			break;				

			case 2:
				message = "No user with such login name";				
			break;
			
			case 3:
				message = "You'r logged in from another device";				
			break;
			
			case 4:
				message = "Empty playerName or securityCode passed";				
			break;
						
			case 999:
				message = "Timeout";
				wsInvoker.logRemoteException("authenticatePlayerBySecCode timeout");
			break;
		}
		
		// Integer-coded calls pass null as the payload.
		dispatcher.wscHandler(result, message, null);
	}
	
	/// <summary>
	/// A timeout writes "timeout" into the string buffer. Any reply outside the five known tokens
	/// counts as success and becomes the new security code. A reply of "k7x" sets securityCode to
	/// "k7x" and is also passed on as the payload.
	/// </summary>
	public System.Collections.IEnumerator AuthenticatePlayerByPassword(Dispatcher dispatcher, string playerName, string playerPassword)
	{
    	wsInvoker.authenticatePlayerByPassword(playerName, playerPassword);
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
               
                UsageStatistics.stringWSResponseBuffer = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
        
        string response = UsageStatistics.stringWSResponseBuffer;
        
		switch(response)
		{
			case "user_passw_auth_failed":
				message = "Wrong account"; 
			break;	
			
			case "user_does_not_exist":
				message = "User does not exist! Please create a new user!"; 
			break;				


			case "error":
				message = "Application error*"; 
				wsInvoker.logRemoteException("authenticatePlayerByPassword:"+message);
			break;
			
			case "params":
				message = "Input params are missing or does not meet spec"; 
			break;
			
			case "timeout":
				message = "Timeout"; 
				wsInvoker.logRemoteException("authenticatePlayerByPassword timeout");
			break;
			
			default:
				result = true; securityCode = response; message = "User authenticated successfully"; 
			break;			
		}
		
		dispatcher.wscHandler(result, message, response);
	}	
	
	/// <summary>
	/// Any reply but the three tokens is taken as the profile data and passed through as the
	/// payload with result true. "no_data" means no saved profile and fails.
	/// </summary>
	public System.Collections.IEnumerator GetPlayerGameProfile(Dispatcher dispatcher, string playerName)
	{
    	wsInvoker.getPlayerGameProfile(playerName, securityCode);
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
               
                UsageStatistics.stringWSResponseBuffer = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
        
        string xmlData = UsageStatistics.stringWSResponseBuffer;
        
		switch(xmlData)
		{
			case "no_data":
				message = "No profile yet"; 
			break;
			
			case "not_authorized":
				message = "Not authorized"; 
			break;
			
			case "timeout":
				message = "Timeout"; 
				wsInvoker.logRemoteException("getPlayerGameProfile timeout");
			break;
			
			default:
				message = "OK"; 
				result = true; 
			break;			
		}	
		
		dispatcher.wscHandler(result, message, xmlData);
	}
	
	/// <summary>
	/// Sends the current securityCode with every profile field. Codes 1 and 3 both succeed; 3
	/// carries MESSAGE_FIRST_START, marking a newly created profile.
	/// </summary>
	public System.Collections.IEnumerator SavePlayerGameProfile(Dispatcher dispatcher, PlayerProfile profile)
	{
    	wsInvoker.savePlayerGameProfile(profile.name, securityCode, profile.countryCode, profile.shipId, profile.gunId, profile.rank, profile.scores, profile.avatarId, profile.notifyOnPlayersOnline);
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
                
                UsageStatistics.intWSResponseBuffer = 999;
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
        
		switch(UsageStatistics.intWSResponseBuffer)
		{
			case 0:
				message = "General(unknown) error *";
				wsInvoker.logRemoteException("savePlayerGameProfile: "+message);
			break;
			
			case 1:
				result = true; message = "Player settings saved successfully"; 
			break;				

			case 2:
				message = "Not authorized"; 
			break;
			
			case 3:
				result = true; message = MESSAGE_FIRST_START; 
			break;		
			
			case 4:
				message = "No player with such name"; 
			break;

			case 999:
				message = "Timeout";
				wsInvoker.logRemoteException("savePlayerGameProfile timeout");
			break;
		}
		
		dispatcher.wscHandler(result, message, null);
	}
	
	/// <summary>
	/// Sends the app code and LoginManager.passwordVal, not the player's securityCode. Codes 1–7
	/// and 999 are mapped, and unknown errors log the player's name and email remotely.
	/// </summary>
	public System.Collections.IEnumerator CreatePlayer(Dispatcher dispatcher, PlayerProfile profile)
	{
    	wsInvoker.createPlayer(profile.name, profile.email, APP_SECURITY_CODE, profile.facebookId, LoginManager.passwordVal);
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
                
                UsageStatistics.intWSResponseBuffer = 999;
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
        
		switch(UsageStatistics.intWSResponseBuffer)
		{
			case 0:
				message = "General(unknown) error*"; 
				wsInvoker.logRemoteException("createPlayer("+profile.name+", "+profile.email+"): "+message);
			break;
			
			case 1:
				result = true; message = "User was created successfully"; 
			break;				

			case 2:
				message = "User with such name already exists"; 
			break;
			
			case 3:
				message = "User name cannot be empty or longer than <50> symbols"; 
			break;
			
			case 4:
				message = "User password cannot be empty or longer than <50> symbols"; 
			break;		
			
			case 5:
				message = "DB operation exception*"; 
			break;		

			case 6:
				message = "Security code invalid"; 
			break;			
			
			case 7:
				message = "You FB id already used in the game for other player name. If you want to create new user - go to back and login without facebook."; 
			break;			
			
			case 999:
				message = "Timeout";
				wsInvoker.logRemoteException("createPlayer timeout");
			break;
		}
		
		dispatcher.wscHandler(result, message, null);
	}
	
	/// <summary>
	/// Forwards permanentFlag and the fixed source "splash". As with password login, an unlisted
	/// reply becomes the new security code.
	/// </summary>
	public System.Collections.IEnumerator AuthenticatePlayerByEmail(Dispatcher dispatcher, PlayerProfile profile, int permanentFlag)
	{
    	wsInvoker.authenticatePlayerByEmail(profile.name, profile.email, permanentFlag, "splash");
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
               
                UsageStatistics.stringWSResponseBuffer = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
        
        string response = UsageStatistics.stringWSResponseBuffer;
        
		switch(response)
		{
			case "user_passw_auth_failed":
				message = "Wrong account"; 
			break;			

			case "error":
				message = "Application error*"; 
				wsInvoker.logRemoteException("authenticatePlayerByEmail:"+message);
			break;
			
			case "params":
				message = "Input params are missing or does not meet spec"; 
			break;
			
			case "timeout":
				message = "Timeout"; 
				wsInvoker.logRemoteException("authenticatePlayerByEmail timeout");
			break;
			
			default:
				result = true; securityCode = response; message = "User authenticated successfully"; 
			break;			
		}
		
		dispatcher.wscHandler(result, message, response);
	}	
	
	/// <summary>
	/// Same mapping as password login, with profile.facebookId sent. Here "user_passw_auth_failed"
	/// is worded as a name already taken or not matching the Facebook account.
	/// </summary>
	public System.Collections.IEnumerator AuthenticatePlayerByEmailSocial(Dispatcher dispatcher, PlayerProfile profile)
	{
    	wsInvoker.authenticatePlayerByEmailSocial(profile.name, profile.email, profile.facebookId);
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
               
                UsageStatistics.stringWSResponseBuffer = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
        
        string response = UsageStatistics.stringWSResponseBuffer;
        
		switch(response)
		{
			case "user_passw_auth_failed":
				message = "This name is already busy or doesn't match your FB account. Please use other name or name you already created."; 
			break;
			
			case "user_does_not_exist":
				message = "User does not exist! Please create a new user!"; 
			break;			
			
			case "error":
				message = "Application error*"; 
				wsInvoker.logRemoteException("authenticatePlayerByEmailSocial:"+message);
			break;
			
			case "params":
				message = "Input params are missing or does not meet spec"; 
			break;
			
			case "timeout":
				message = "Timeout"; 
				wsInvoker.logRemoteException("authenticatePlayerByEmailSocial timeout");
			break;
			
			default:
				result = true; securityCode = response; message = "User authenticated successfully"; 
			break;			
		}
		
		dispatcher.wscHandler(result, message, response);
	}		
	
	/// <summary>
	/// The two no-friends tokens fail; any other reply is returned as the friend-list payload.
	/// </summary>
	public System.Collections.IEnumerator GetPlayerFBFriends(Dispatcher dispatcher, string playerName)
	{
    	wsInvoker.getPlayerFBFriends(playerName, securityCode);
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
               
                UsageStatistics.stringWSResponseBuffer = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
        
        string xmlData = UsageStatistics.stringWSResponseBuffer;
        
		switch(xmlData)
		{
			case "no_fb_friends_installed_fbapp":
				message = "Invite you friends!"; 
			break;
			
			case "no_fb_identity_in_game":
				message = "Player has no FB identity."; 
			break;

			case "timeout":
				message = "Timeout";
				wsInvoker.logRemoteException("getPlayerFBFriends timeout");
			break;
			
			default:
				message = "OK"; 
				result = true; 
			break;			
		}	
		
		dispatcher.wscHandler(result, message, xmlData);
	}		

    /// <summary>
    /// Only a timeout fails; every other reply counts as saved, and the payload is null.
    /// </summary>
    public System.Collections.IEnumerator SaveGameUsageStatistics(Dispatcher dispatcher, string playerName, string playerAuthCode, string applicationId, int secondsOfUsage, int averRespTime, int maxRespTime, int minRespTime, int averPing, int maxPing, int minPing, int averFps, int maxFps, int minFps, int gameMode)
    {
    	wsInvoker.saveGameUsageStatistics(playerName, playerAuthCode, applicationId, secondsOfUsage, averRespTime, maxRespTime, minRespTime, averPing, maxPing, minPing, averFps, maxFps, minFps, gameMode);
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.resetReqStatus();
               
                UsageStatistics.stringWSResponseBuffer = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
		
		switch(UsageStatistics.stringWSResponseBuffer)
		{
			case "timeout":
				message = "Timeout";
				wsInvoker.logRemoteException("getPlayerFBFriends timeout");
			break;
			
			default:
				message = "OK"; 
				result = true; 
			break;			
		}			
		
		dispatcher.wscHandler(result, message, null);    	
    }
    
    /// <summary>
    /// The time limit here is a fixed 25 seconds, not RocketConfigParams.MAX_WS_CALL_TIME. Code 3
    /// gives MESSAGE_FIRST_START but, unlike SavePlayerGameProfile, leaves result false. Codes 7
    /// and 8 report an owned item or too few coins.
    /// </summary>
    public System.Collections.IEnumerator SavePurchasedItem(Dispatcher dispatcher, string playerName, string secCode, int itemId, int price)
    {
    	wsInvoker.savePurchasedItem(playerName, secCode, itemId, price);
    	
        while(!UsageStatistics.reqCompletedVal)
        {
            if(UsageStatistics.execTimeSecVal > 25)  
            {
                UsageStatistics.resetReqStatus();
                
                UsageStatistics.intWSResponseBuffer = 999;
                
                break;
            }
            
            yield return null;
        }
        
        result = false;
        message = string.Empty;
        
        int response = UsageStatistics.intWSResponseBuffer;
        
		switch(response)
		{
			case 0:
				message = "General(unknown) error*";
				wsInvoker.logRemoteException("savePurchasedItem: "+message);
			break;
			
			case 1:
				result = true; message = "Player settings saved successfully"; 
			break;				

			case 2:
				message = "Not authorized"; 
			break;
			
			case 3:
				message = MESSAGE_FIRST_START; 
			break;		
			
			case 4:
				message = "No player with such name"; 
			break;
			
			case 7:
				message = "Player already has such item"; 
			break;
			
			case 8:
				message = "Not enough coins for purchase"; 
			break;
			
			case 999:
				message = "Timeout";
				wsInvoker.logRemoteException("savePurchasedItem timeout");
			break;
		}
		
		dispatcher.wscHandler(result, message, null);    	
    }
    
    /// <summary>
    /// Polls this request's own entries in reqCompletedBuffer and wsResponseBuffer, keyed by the
    /// returned timestamp, so it shares no status with other calls. The bool cast needs the entry
    /// to exist when polling starts. The reply is read, then both entries are removed; result and
    /// message here are locals that hide the fields.
    /// </summary>
    public System.Collections.IEnumerator SavePurchasedCoins(Dispatcher dispatcher, string playerName, string secCode, int coinsAmount)
    {
    	long timestamp =  wsInvoker.savePurchasedCoins(playerName, secCode, coinsAmount);
    	
        while(!(bool)UsageStatistics.reqCompletedBuffer[timestamp])
        {
            if(UsageStatistics.execTimeSecBuffer(timestamp) > 25)  
            {
                // Writes 999 into this request's own slot, with the same fixed 25-second limit as
                // SavePurchasedItem.
                UsageStatistics.wsResponseBuffer[timestamp] = 999;
                
                break;
            }
            
            yield return null;
        }
        
        bool result = false;
        string message = string.Empty;
        
        int response = (int)UsageStatistics.wsResponseBuffer[timestamp];
        
        // Removing both entries keeps the tables from growing with each request; the reply has to
        // be copied out first.
        UsageStatistics.wsResponseBuffer.Remove(timestamp);
        UsageStatistics.reqCompletedBuffer.Remove(timestamp);        
        
		switch(response)
		{
			case 0:
				message = "General(unknown) error*";
			break;
			
			case 1:
				result = true; message = "Player settings saved successfully"; 
			break;				

			case 2:
				message = "Not authorized"; 
			break;
			
			case 3:
				message = MESSAGE_FIRST_START; 
			break;		
			
			case 4:
				message = "No player with such name"; 
			break;
			
			case 7:
				message = "Player already has such item"; 
			break;
			
			case 999:
				message = "Timeout";
			break;
		}
		
		// Every failure here is logged remotely, once, after the switch, not just unknown errors
		// and timeouts.
		if(!result)
		{
			wsInvoker.logRemoteException("savePurchasedCoins: "+message);
		}
		
		// The payload is the requested amount as text, so 500 coins gives "500".
		dispatcher.wscHandler(result, message, ""+coinsAmount);    	
    }
    
    /// <summary>
    /// Same keyed pattern with a string reply: only "timeout" fails, and any other reply is passed
    /// on as the payload.
    /// </summary>
    public System.Collections.IEnumerator Bots(Dispatcher dispatcher)
    {
    	long timestamp =  wsInvoker.bots();
    	
        while(!(bool)UsageStatistics.reqCompletedBuffer[timestamp])
        {
            if(UsageStatistics.execTimeSecBuffer(timestamp) > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.wsResponseBuffer[timestamp] = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        bool result = false;
        string message = string.Empty;
        
        // The cast needs a string here, while SavePurchasedCoins stores integers in the same table
        // under its own keys.
        string xml = (string)UsageStatistics.wsResponseBuffer[timestamp];
        
        UsageStatistics.wsResponseBuffer.Remove(timestamp);
        UsageStatistics.reqCompletedBuffer.Remove(timestamp);  
        
		switch(xml)
		{
			case "timeout":
				message = "Timeout";
				wsInvoker.logRemoteException("Bots timeout");
			break;		
			
			default:
				result = true; message = "OK";
			break;
		}
		
		dispatcher.wscHandler(result, message, xml);    	
    } 
    
    /// <summary>
    /// method goes to the invoker unchanged. "ERROR", "AUTH", "user_does_not_exist" and "no_data"
    /// fail; any other reply is returned as the list with result true.
    /// </summary>
    public System.Collections.IEnumerator TopList(Dispatcher dispatcher, string method)
    {
    	long timestamp =  wsInvoker.topList(method);
    	
        while(!(bool)UsageStatistics.reqCompletedBuffer[timestamp])
        {
            if(UsageStatistics.execTimeSecBuffer(timestamp) > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.wsResponseBuffer[timestamp] = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        bool result = false;
        string message = string.Empty;
        
        string xml = (string)UsageStatistics.wsResponseBuffer[timestamp];
        
        UsageStatistics.wsResponseBuffer.Remove(timestamp);
        UsageStatistics.reqCompletedBuffer.Remove(timestamp);  
        
		switch(xml)
		{
			case "timeout":
				message = "Timeout";
				wsInvoker.logRemoteException("topList timeout");
			break;	
			
			case "ERROR":
				message = "General(unknown) error";
				wsInvoker.logRemoteException("topList General(unknown) error");
			break;
			
			case "AUTH":
				message = "Authorization with provided security code failed";
			break;	
			
			case "user_does_not_exist":
				message = "No player with such name found";
			break;

			case "no_data":
				message = "no rating data for player with such ID";
			break;
						
			default:
				result = true; message = "OK";
			break;
		}
		
		dispatcher.wscHandler(result, message, xml);    	
    }     
    
    /// <summary>
    /// The numeric codes come back as strings here, so "0" and "4" are matched as text. Any
    /// unlisted reply is returned as the awards data.
    /// </summary>
    public System.Collections.IEnumerator Awards(Dispatcher dispatcher)
    {
    	long timestamp =  wsInvoker.awards();
    	
        while(!(bool)UsageStatistics.reqCompletedBuffer[timestamp])
        {
            if(UsageStatistics.execTimeSecBuffer(timestamp) > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.wsResponseBuffer[timestamp] = "timeout";
                
                break;
            }
            
            yield return null;
        }
        
        bool result = false;
        string message = string.Empty;
        
        string xml = (string)UsageStatistics.wsResponseBuffer[timestamp];
        
        UsageStatistics.wsResponseBuffer.Remove(timestamp);
        UsageStatistics.reqCompletedBuffer.Remove(timestamp);  
        
		switch(xml)
		{
			case "timeout":
				message = "Timeout";
				wsInvoker.logRemoteException("awards timeout");
			break;	
			
			case "0":
				message = "General(unknown) error";
				wsInvoker.logRemoteException("awards General(unknown) error");
			break;
			
			case "4":
				message = "No player with such name";
			break;	

			case "no_awards_data_for_player":
				message = "Player has no challenges awards";
			break;
						
			default:
				result = true; message = "OK";
			break;
		}
		
		dispatcher.wscHandler(result, message, xml);    	
    } 
    
    /// <summary>
    /// Takes no dispatcher and reports nothing. It waits for completion or timeout, then removes
    /// the request's entries, so the reply, or the timeout value written below, is discarded.
    /// </summary>
    public System.Collections.IEnumerator NavigationStatistics()
    {
    	long timestamp =  wsInvoker.navigationStatistics();
    	
        while(!(bool)UsageStatistics.reqCompletedBuffer[timestamp])
        {
            if(UsageStatistics.execTimeSecBuffer(timestamp) > RocketConfigParams.MAX_WS_CALL_TIME)  
            {
                UsageStatistics.wsResponseBuffer[timestamp] = "timeout";

                break;
            }
            
            yield return null;
        }
        
        UsageStatistics.wsResponseBuffer.Remove(timestamp);
        UsageStatistics.reqCompletedBuffer.Remove(timestamp);  
    } 
}
