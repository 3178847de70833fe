/*
 * Holds the game's tunable settings in static fields with built-in defaults, each read through a
 * read-only property, and replaces them from a server XML response. initConfigs cuts the response
 * into sections with RocketCommonUtils.getContentOfTag and passes them to initConfig. initConfig
 * parses the scalar values, builds the ship, country, region and achievement tables and the
 * weapon, perk, avatar and rank arrays, and gathers ship, weapon and perk ids into
 * initBillingPluginParams. Until a successful load, scalar reads return the defaults and most
 * collections are null. Two lazy properties load Android Java plugin classes and share a cached
 * current activity.
 */
using UnityEngine;

public class RocketConfigParams : MonoBehaviour 
{	
    public const string GOOGLE_API_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";	

	/// <summary>
	/// initConfig parses the value under this tag into actualVersion. That server value is kept
	/// apart from the compiled-in CURRENT_VERSION_VAL below.
	/// </summary>
	public const string ACTUAL_VERSION = "mobileAppAndroidVersion";
	
	public const int CURRENT_VERSION_VAL = 174;
	public const string CURRENT_VERSION_DISPLAYED = "1.3.15";

	/// <summary>
	/// Each setting below follows one pattern: a const with the XML tag name, a private static
	/// default used until initConfig runs, and a read-only Val property. initConfig looks the tag
	/// up by the const's value, so changing that value changes which tag the server must send.
	/// </summary>
	public const string THRUST_PAR_NAME = "thrust";	
	/// <summary>
	/// Integer settings are parsed with Int16.Parse and widened to int, so the server value must
	/// fit in -32768..32767. A value such as 40000 throws, and initConfig then returns false.
	/// </summary>
	private static int thrust = 1200;	
	public static int thrustVal {
		get {
			return RocketConfigParams.thrust;
		}	
	}
	public const string ROTATION_SPEED_PAR_NAME = "rotationSpeed";	
	private static int rotationSpeed = 250;	
	public static int rotationSpeedVal {
		get {
			return RocketConfigParams.rotationSpeed;
		}	
	}
	public const string SPAWN_DELAY_PAR_NAME = "spawnDelay";	
	private static int spawnDelay = 3;	
	public static int spawnDelayVal {
		get {
			return RocketConfigParams.spawnDelay;
		}	
	}
	public const string MASS_PAR_NAME = "mass";	
	/// <summary>
	/// Float and double settings are parsed with the invariant culture. The server must write a '.'
	/// decimal point, as in 0.5, whatever the device locale.
	/// </summary>
	private static float mass = 1;	
	public static float massVal {
		get {
			return RocketConfigParams.mass;
		}	
	}
	public const string DRAG_PAR_NAME = "drag";	
	private static float drag = 0.5f;	
	public static float dragVal {
		get {
			return RocketConfigParams.drag;
		}	
	}
	public const string ANGULAR_DRAG_PAR_NAME = "angularDrag";	
	private static float angularDrag = 0.5f;	
	public static float angularDragVal {
		get {
			return RocketConfigParams.angularDrag;
		}	
	}
	public const string CAGE_LIMIT_PAR_NAME = "cageLimit";	
	private static int cageLimit = 5;	
	public static int cageLimitVal {
		get {
			return RocketConfigParams.cageLimit;
		}	
	}
	public const string HIT_POINTS_PAR_NAME = "hitPoints"; //amount of hits for destroy ship
	private static int hitPoints = 3; 
	public static int hitPointsVal {
		get {
			return RocketConfigParams.hitPoints;
		}	
	}
	public const string RELOAD_TIME_PAR_NAME = "reloadTime"; //reload time for bullets
	private static int reloadTime = 2; 
	public static int reloadTimeVal {
		get {
			return RocketConfigParams.reloadTime;
		}	
	}
	public const string DAMPING_PAR_NAME = "damping";
	private static int damping = 5;	
	public static int dampingVal {
		get {
			return RocketConfigParams.damping;
		}	
	}
	public const string CAMERA_Y_POSITION_PAR_NAME = "cameraYPosition";
	private static int cameraYPosition =  40;	
	public static int cameraYPositionVal {
		get {
			return RocketConfigParams.cameraYPosition;
		}	
	}
	public const string CAMERA_Y_POSITION_MAX_PAR_NAME = "cameraYPositionMax";
	private static int cameraYPositionMax =  70;	
	public static int cameraYPositionMaxVal {
		get {
			return RocketConfigParams.cameraYPositionMax;
		}	
	}
	public const string CAMERA_Y_C_PAR_NAME = "cameraYC";
	private static float cameraYC = 1.6f;	
	public static float cameraYCVal {
		get {
			return RocketConfigParams.cameraYC;
		}	
	}
	public const string INTERPOLATION_POSITION_TIME_PAR_NAME = "interpolationPositionTime";
	private static int interpolationPositionTime = 5;	
	public static int interpolationPositionTimeVal {
		get {
			return RocketConfigParams.interpolationPositionTime;
		}	
	}
	public const string INTERPOLATION_ROTATION_TIME_PAR_NAME = "interpolationRotationTime";
	private static int interpolationRotationTime = 5;	
	public static int interpolationRotationTimeVal {
		get {
			return RocketConfigParams.interpolationRotationTime;
		}	
	}
	public const string INTERPOLATION_BACK_TIME = "interpolationBackTime";
	private static double interpolationBackTime = 0.1;
	public static double interpolationBackTimeVal {
		get {
			return RocketConfigParams.interpolationBackTime;
		}	
	}
	public const string EXTRAPOLATION_LIMIT = "extrapolationLimit";
	private static double extrapolationLimit = 0.5;
	public static double extrapolationLimitVal {
		get {
			return RocketConfigParams.extrapolationLimit;
		}	
	}
	public const string BEAM_VELOCITY_PAR_NAME = "beamVelocity";
	private static int beamVelocity = 100;	
	public static int beamVelocityVal {
		get {
			return RocketConfigParams.beamVelocity;
		}	
	}
	public const string FIELD_SIZE_PAR_NAME = "fieldSize";
	private static int fieldSize = 500;	
	public static int fieldSizeVal {
		get {
			return RocketConfigParams.fieldSize;
		}	
	}
	public const string FIELD_OF_VIEW_PAR_NAME = "fieldOfView";
	private static float fieldOfView = 51.8640f;	
	public static float fieldOfViewVal {
		get {
			return RocketConfigParams.fieldOfView;
		}	
	}
	public const string FUSE_TIMER_PAR_NAME = "fuseTimer";
	private static float fuseTimer = 0.7f;	
	public static float fuseTimerVal {
		get {
			return RocketConfigParams.fuseTimer;
		}	
	}
	public const string FUSE_TIMER_LONG = "fuseTimerLong";
	private static float fuseTimerLong = 1.0f;	
	public static float fuseTimerLongVal {
		get {
			return RocketConfigParams.fuseTimerLong;
		}	
	}
	
	public const string PING_LIMIT_PAR_NAME = "pingLimit"; //in ms
	private static int pingLimit = 180;
	public static int pingLimitVal {
		get {
			return RocketConfigParams.pingLimit;
		}	
	}
	public const string MAX_PING_EXCESSES_PAR_NAME = "maxPingExcesses"; //amount of ping excesses for initiating leaving the game
	private static int maxPingExcesses = 5;
	public static int maxPingExcessesVal {
		get {
			return RocketConfigParams.maxPingExcesses;
		}	
	}
	public const string CHECK_PING_INTERVAL_PAR_NAME = "checkPingInterval";
	private static float checkPingInterval = 2;
	public static float checkPingIntervalVal {
		get {
			return RocketConfigParams.checkPingInterval;
		}	
	}	
	public const string SEND_RATE_PAR_NAME = "sendRate";
	private static int sendRate = 20;
	public static int sendRateVal {
		get {
			return RocketConfigParams.sendRate;
		}	
	}		
	public const string SEND_RATE_ON_SERIALIZE_PAR_NAME = "sendRateOnSerialize";
	private static int sendRateOnSerialize = 10;
	public static int sendRateOnSerializeVal {
		get {
			return RocketConfigParams.sendRateOnSerialize;
		}	
	}		
	private static byte maxNumPlayersInGame = 4;
	public static byte maxNumPlayersInGameVal {
		get {
			return RocketConfigParams.maxNumPlayersInGame;
		}	
	}
	public const string BILLING = "billing";
	/// <summary>
	/// bool.Parse accepts only true or false, in any letter case and with surrounding whitespace
	/// allowed. A value such as 1 or yes makes the whole initConfig call fail.
	/// </summary>
	private static bool billing = false;
	public static bool billingVal {
		get {
			return RocketConfigParams.billing;
		}	
	}
	public const string SHOP_IMGS = "shopImgs";
	/// <summary>
	/// String settings like this one are overwritten with whatever getContentOfTag returns, with no
	/// check. If it yields null for an absent tag, that null is stored and the load still succeeds.
	/// </summary>
	private static string shopImgs = "http://m.shooter.example/shop_img/";
	public static string shopImgsVal {
		get {
			return RocketConfigParams.shopImgs;
		}	
	}
	
	/// <summary>
	/// These collections are replaced during initConfig and are null before it first reaches them.
	/// achievements alone starts as an empty Hashtable, so achievementsVal can be enumerated before
	/// any load.
	/// </summary>
	private static System.Collections.Hashtable shipConfigs = null;
	private static System.Collections.Hashtable countries = null;
	private static WeaponProfile[] weapons = null;
	private static PerkProfile[] perks = null;
	private static System.Collections.Hashtable achievements = new System.Collections.Hashtable();
	private static AvatarProfile[] avatars = null;
	private static System.Collections.Hashtable regions = null;
	
	/// <summary>
	/// Keys are the boxed ShipProfile.idVal values. A Hashtable lookup only matches a key of the
	/// same numeric type, because a boxed short and a boxed int with equal value are not equal.
	/// </summary>
	public static System.Collections.Hashtable shipConfigsList {
		get {
			return RocketConfigParams.shipConfigs;
		}	
	}	
	
	/// <summary>
	/// Maps country code text to country name text, as read from the countries section.
	/// </summary>
	public static System.Collections.Hashtable countriesList {
		get {
			return RocketConfigParams.countries;
		}	
	}
	
	public static WeaponProfile[] weaponsVal {
		get {
			return RocketConfigParams.weapons;
		}	
	}
	
	public static PerkProfile[] perksVal {
		get {
			return RocketConfigParams.perks;
		}	
	}
	
	public static System.Collections.Hashtable achievementsVal {
		get {
			return RocketConfigParams.achievements;
		}	
	}
		
	/// <summary>
	/// Has 100 slots filled in entry order until the first absent avatarN. Every slot after that is
	/// null, so callers must stop or skip at null rather than rely on Length.
	/// </summary>
	public static AvatarProfile[] avatarsVal {
		get {
			return RocketConfigParams.avatars;
		}	
	}	
	/// <summary>
	/// Maps each listed CloudRegionCode to a display label. initConfig builds it from a fixed list,
	/// not from the XML.
	/// </summary>
	public static System.Collections.Hashtable regionsList {
		get {
			return RocketConfigParams.regions;
		}	
	}
	public const string SITE_URL = "siteUrl";
	private static string siteUrl = "http://m.shooter.example";
	public static string siteUrlVal {
		get {
			return RocketConfigParams.siteUrl;
		}	
	}
	private static string fullSiteUrl = "http://shooter.example";
	public static string fullSiteUrlVal {
		get {
			return RocketConfigParams.fullSiteUrl;
		}	
	}
	public const string GOOGLE_PLAY_URL = "googlePlayUrl";
	private static string googlePlayUrl = "https://play.google.com/store/apps/details?id=com.example.game";
	public static string googlePlayUrlVal {
		get {
			return RocketConfigParams.googlePlayUrl;
		}	
	}

	private static string googlePlayNativeLink = "market://details?id=com.example.game";
	public static string googlePlayNativeLinkVal {
		get {
			return RocketConfigParams.googlePlayNativeLink;
		}	
	}

	public const string SOC_APP_URL = "socAppUrl";
	private static string socAppUrl = "https://config.example/unity_config_ws/facebookplugin.action";
	public static string socAppUrlVal {
		get {
			return RocketConfigParams.socAppUrl;
		}	
	}	
	
	/// <summary>
	/// actualVersion has no initializer, so this reads 0 until initConfig parses the ACTUAL_VERSION
	/// tag.
	/// </summary>
	public static int actualVersionVal {
		get {
			return RocketConfigParams.actualVersion;
		}	
	}	
	
	public const string MAX_NUM_OF_PLAYERS_IN_GAME_PAR_NAME = "maxNumOfPlayersInGame";	
	
	public const string SPEC_MESSAGE = "specMessage";	
	private static string specMessage;	
	public static string specMessageVal {
		get {
			return RocketConfigParams.specMessage;
		}	
	}
	
	public const string SPEC_MESSAGE_TIME = "specMessageTime";	
	private static string specMessageTime;	
	public static string specMessageTimeVal {
		get {
			return RocketConfigParams.specMessageTime;
		}	
	}
	
	public const string SINGLE_PLAYER_BONUS_INFO = "singlePlayerBonusInfo";
	private static string singlePlayerBonusInfo;	
	public static string singlePlayerBonusInfoVal {
		get {
			return RocketConfigParams.singlePlayerBonusInfo;
		}	
	}
	
	/// <summary>
	/// Indexed directly by rank number. Slot 0 is never written and stays 0, and slots 1..5 hold
	/// the min score of rank1..rank5. A rank absent from the XML leaves its slot at 0; the array
	/// itself is null until loaded.
	/// </summary>
	private static int[] scoresToRank;	
	public static int[] scoresToRankVal {
		get {
			return RocketConfigParams.scoresToRank;
		}	
	}
	
	/// <summary>
	/// Raw text of the rockets section, public and writable. initConfig sets it as soon as all
	/// eight sections are non-null and before parsing, so it changes even when parsing later fails.
	/// </summary>
	public static string rocketsXml;	

	/// <summary>
	/// Semicolon-separated ids in the order ships, weapons, perks, with the trailing ';' removed.
	/// On a first load with ships 1 and 2 and weapon 10, it ends as 1;2;10.
	/// </summary>
	private static string initBillingPluginParams;	
	public static string initBillingPluginParamsVal {
		get {
			return RocketConfigParams.initBillingPluginParams;
		}	
	}
	
	/// <summary>
	/// Has no initializer, so it reads 0 until initConfig parses the aiStartDelay tag.
	/// aiStartDelayWithPlayers below behaves the same way.
	/// </summary>
	private static float aiStartDelay;	
	public static float aiStartDelayVal {
		get {
			return RocketConfigParams.aiStartDelay;
		}	
	}	

	private static float aiStartDelayWithPlayers;	
	public static float aiStartDelayWithPlayersVal {
		get {
			return RocketConfigParams.aiStartDelayWithPlayers;
		}	
	}	

	/// <summary>
	/// This setting and those down to maxBonusRespawnTime have no tag constant. initConfig looks
	/// them up by literal tag names equal to the field names.
	/// </summary>
	private static int playerLives = 2;
	public static int playerLivesVal {
		get {
			return RocketConfigParams.playerLives;
		}	
	}
	
	private static int pollShowInterval = 10;
	public static int pollShowIntervalVal {
		get {
			return RocketConfigParams.pollShowInterval;
		}	
	}
	
	private static int rateLinkShowInterval = 6;
	public static int rateLinkShowIntervalVal {
		get {
			return RocketConfigParams.rateLinkShowInterval;
		}	
	}	
	
	private static int bonusLimit = 3;
	public static int bonusLimitVal {
		get {
			return RocketConfigParams.bonusLimit;
		}	
	}		
	
	private static int minBonusRespawnTime = 60;
	public static int minBonusRespawnTimeVal {
		get {
			return RocketConfigParams.minBonusRespawnTime;
		}	
	}				
	
	private static int maxBonusRespawnTime = 120;
	public static int maxBonusRespawnTimeVal {
		get {
			return RocketConfigParams.maxBonusRespawnTime;
		}	
	}						
	
	/// <summary>
	/// Holds the whole response passed to initConfigs. It is stored before any section is
	/// extracted, so it changes even when loading fails.
	/// </summary>
	private static string configsXML;	
	public static string configsXMLVal {
		get
		{
			return RocketConfigParams.configsXML;
		}
	}	
	
	private static int actualVersion;
	
	/// <summary>
	/// Stores the full response, extracts the eight section strings and returns initConfig's
	/// result. An exception while extracting is logged and turned into false, so callers only need
	/// the returned bool.
	/// </summary>
	public static bool initConfigs(string xml) {
		try {
			configsXML = xml;
			string configXML = RocketCommonUtils.getContentOfTag(xml, "rocketConfig");
			string rocketsConfXml = RocketCommonUtils.getContentOfTag(xml, "rockets");
			string countriesListXml = RocketCommonUtils.getContentOfTag(xml, "countries");
			string weaponsXml = RocketCommonUtils.getContentOfTag(xml, "weaponlist");
			string perksXml = RocketCommonUtils.getContentOfTag(xml, "perks");
			string rankingRulesXml = RocketCommonUtils.getContentOfTag(xml, "scores");
			string achievementsXml = RocketCommonUtils.getContentOfTag(xml, "achievements");
			// These tag names, including playeravtatars, must match the server XML exactly. A
			// section that getContentOfTag returns as null makes initConfig return false at once.
			string avatarsXml = RocketCommonUtils.getContentOfTag(xml, "playeravtatars");
			return initConfig(configXML, rocketsConfXml, countriesListXml, weaponsXml, perksXml, rankingRulesXml, achievementsXml, avatarsXml);
		}
		catch (System.Exception e) {
			Debug.LogError("Exception while parsing config response : " + e.ToString());
			return false;
		}		
	}
	
	/// <summary>
	/// Loads in a fixed order: scalar settings, ships, countries, regions, weapons, perks,
	/// achievements, avatars, the billing id list, then rank thresholds. Returns true only if every
	/// step completes; any exception is logged and gives false.
	/// </summary>
	public static bool initConfig(string configXML, string rocketsConfXml, string countriesListXml, string weaponsXml, string perksXml, string rankingRulesXml, string achievementsXml, string avatarsXml) {
		// All eight sections are checked for null before anything is assigned. A null argument
		// therefore returns false and leaves every setting as it was.
		if (configXML == null) {
			return false;
		}
		if (rocketsConfXml == null) {
			return false;
		}
		if (countriesListXml == null) {
			return false;
		}
		if (weaponsXml == null) {
			return false;
		}		
		if (perksXml == null) {
			return false;
		}	
		if (rankingRulesXml == null) {
			return false;
		}
		if (achievementsXml == null) {
			return false;
		}
		if (avatarsXml == null) {
			return false;
		}		
		rocketsXml = rocketsConfXml;
		
		// Fields are assigned one by one with no rollback. When a parse throws part-way, values
		// set before the failing tag keep their new values and the rest keep their old ones.
		try {
			// If getContentOfTag returns null, Int16.Parse throws ArgumentNullException, and
			// non-numeric text throws FormatException. Both end in the catch at the bottom.
			RocketConfigParams.thrust = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.THRUST_PAR_NAME));
			RocketConfigParams.rotationSpeed = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.ROTATION_SPEED_PAR_NAME));			
			RocketConfigParams.spawnDelay = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SPAWN_DELAY_PAR_NAME));
			RocketConfigParams.mass = float.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.MASS_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);
			RocketConfigParams.drag = float.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.DRAG_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);
			RocketConfigParams.angularDrag = float.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.ANGULAR_DRAG_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);
			RocketConfigParams.cageLimit = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.CAGE_LIMIT_PAR_NAME));
			RocketConfigParams.hitPoints = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.HIT_POINTS_PAR_NAME));			
			RocketConfigParams.reloadTime = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.RELOAD_TIME_PAR_NAME));			
			RocketConfigParams.damping = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.DAMPING_PAR_NAME));			
			RocketConfigParams.cameraYPosition = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.CAMERA_Y_POSITION_PAR_NAME));												
			RocketConfigParams.cameraYPositionMax = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.CAMERA_Y_POSITION_MAX_PAR_NAME));												
			RocketConfigParams.cameraYC = float.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.CAMERA_Y_C_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);												
			RocketConfigParams.interpolationPositionTime = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.INTERPOLATION_POSITION_TIME_PAR_NAME));												
			RocketConfigParams.interpolationRotationTime = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.INTERPOLATION_ROTATION_TIME_PAR_NAME));												
			RocketConfigParams.extrapolationLimit = double.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.EXTRAPOLATION_LIMIT), System.Globalization.CultureInfo.InvariantCulture);												
			RocketConfigParams.beamVelocity = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.BEAM_VELOCITY_PAR_NAME));												
			RocketConfigParams.fieldSize = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.FIELD_SIZE_PAR_NAME));												
			RocketConfigParams.fieldOfView = float.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.FIELD_OF_VIEW_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);												
			RocketConfigParams.fuseTimer = float.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.FUSE_TIMER_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);
			RocketConfigParams.fuseTimerLong = float.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.FUSE_TIMER_LONG), System.Globalization.CultureInfo.InvariantCulture);
			RocketConfigParams.pingLimit = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.PING_LIMIT_PAR_NAME));			
			RocketConfigParams.maxPingExcesses = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.MAX_PING_EXCESSES_PAR_NAME));			
			RocketConfigParams.checkPingInterval = float.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.CHECK_PING_INTERVAL_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);			
			RocketConfigParams.sendRate = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SEND_RATE_PAR_NAME));			
			RocketConfigParams.sendRateOnSerialize = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SEND_RATE_ON_SERIALIZE_PAR_NAME));			
			RocketConfigParams.billing = bool.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.BILLING));					
			// URLs and messages are stored as raw text without parsing, so their content cannot
			// make the load fail.
			RocketConfigParams.siteUrl = RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SITE_URL);
			RocketConfigParams.fullSiteUrl = RocketCommonUtils.getContentOfTag(configXML, "fullSiteUrl");
			RocketConfigParams.googlePlayUrl = RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.GOOGLE_PLAY_URL);
			RocketConfigParams.googlePlayNativeLink = RocketCommonUtils.getContentOfTag(configXML, "googlePlayNativeLink");
			RocketConfigParams.socAppUrl = RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SOC_APP_URL);
			RocketConfigParams.specMessage = RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SPEC_MESSAGE);
			RocketConfigParams.specMessageTime = RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SPEC_MESSAGE_TIME);
			RocketConfigParams.shopImgs = RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SHOP_IMGS);
			// Uses Int16.Parse like the other integers, so the server's version number must stay
			// within 32767.
			RocketConfigParams.actualVersion = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.ACTUAL_VERSION));						
			RocketConfigParams.singlePlayerBonusInfo = RocketCommonUtils.getContentOfTag(configXML, RocketConfigParams.SINGLE_PLAYER_BONUS_INFO);
			RocketConfigParams.aiStartDelay = float.Parse(RocketCommonUtils.getContentOfTag(configXML, "aiStartDelay"), System.Globalization.CultureInfo.InvariantCulture);
			RocketConfigParams.aiStartDelayWithPlayers = float.Parse(RocketCommonUtils.getContentOfTag(configXML, "aiStartDelayWithPlayers"), System.Globalization.CultureInfo.InvariantCulture);
			RocketConfigParams.playerLives = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, "playerLives"));	
			RocketConfigParams.pollShowInterval = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, "pollShowInterval"));	
			RocketConfigParams.rateLinkShowInterval = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, "rateLinkShowInterval"));	
			
			RocketConfigParams.bonusLimit = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, "bonusLimit"));	
			RocketConfigParams.minBonusRespawnTime = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, "minBonusRespawnTime"));	
			RocketConfigParams.maxBonusRespawnTime = System.Int16.Parse(RocketCommonUtils.getContentOfTag(configXML, "maxBonusRespawnTime"));	
			
			// A fresh table replaces the previous one on each call, so ships from an earlier load
			// are dropped.
			RocketConfigParams.shipConfigs = new System.Collections.Hashtable();
			// Reads rocketentry1 to rocketentry6 and stops at the first one returned as null, so
			// at most six ships load. For example, entries 1, 2 and 4 load only ships 1 and 2.
			for (int i=1; i<=6; i++) {
				string entryname = "rocketentry"+i;
				string rocketconfxml = RocketCommonUtils.getContentOfTag(rocketsConfXml, entryname);
				if (rocketconfxml != null) {
					ShipProfile shipConfig = new ShipProfile();
					shipConfig.idVal = System.Int16.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, "id"));
					shipConfig.nameVal = RocketCommonUtils.getContentOfTag(rocketconfxml, "name");
					shipConfig.shipTypeVal = RocketCommonUtils.getContentOfTag(rocketconfxml, "shipType");
					shipConfig.thrustVal = System.Int16.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, RocketConfigParams.THRUST_PAR_NAME));
					shipConfig.rotationSpeedVal = System.Int16.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, RocketConfigParams.ROTATION_SPEED_PAR_NAME));			
					shipConfig.massVal = float.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, RocketConfigParams.MASS_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);
					shipConfig.dragVal = float.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, RocketConfigParams.DRAG_PAR_NAME), System.Globalization.CultureInfo.InvariantCulture);
					shipConfig.rankVal = System.Int16.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, "rank"));												
					shipConfig.cageLimitVal = System.Int16.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, RocketConfigParams.CAGE_LIMIT_PAR_NAME));
					shipConfig.hitPointsVal = System.Int16.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, RocketConfigParams.HIT_POINTS_PAR_NAME));
					shipConfig.priceVal = System.Int16.Parse(RocketCommonUtils.getContentOfTag(rocketconfxml, "price_coins"));	
					// Ships are keyed by their id, not by entry number. A repeated id makes
					// Hashtable.Add throw ArgumentException, which fails the whole load.
					RocketConfigParams.shipConfigs.Add(shipConfig.idVal, shipConfig);							
					// Concatenating onto a null string yields just the appended text, so the first
					// id needs no special case.
					RocketConfigParams.initBillingPluginParams += shipConfig.idVal + ";";
				}
				else {					
					break;
				}
			}
	
			
			RocketConfigParams.countries = new System.Collections.Hashtable();
			// Unlike the ships loop, a missing countryN is skipped rather than ending the loop, so
			// gaps are allowed. Only country0 to country14 are read, giving at most 15 countries.
			for (int i=0; i<15; i++) {
				string countryentry = "country"+i;
				string countryxml = RocketCommonUtils.getContentOfTag(countriesListXml, countryentry);
				if (countryxml != null) {
					string countryCode = RocketCommonUtils.getContentOfTag(countryxml, "countryCode");
					string countryName = RocketCommonUtils.getContentOfTag(countryxml, "countryName");
					// A repeated country code makes Add throw ArgumentException, and a null code
					// makes it throw ArgumentNullException. Either one fails the load.
					RocketConfigParams.countries.Add(countryCode, countryName);
				}
			}
			
			// Rebuilt from this fixed list of six regions on every pass that gets this far,
			// independent of the XML.
			RocketConfigParams.regions = new System.Collections.Hashtable();
			RocketConfigParams.regions.Add(CloudRegionCode.none, "AUTO");			
			RocketConfigParams.regions.Add(CloudRegionCode.us, "USA");
			RocketConfigParams.regions.Add(CloudRegionCode.eu, "EUROPE");			
			RocketConfigParams.regions.Add(CloudRegionCode.asia, "ASIA");
			RocketConfigParams.regions.Add(CloudRegionCode.jp, "JAPAN");
			RocketConfigParams.regions.Add(CloudRegionCode.au, "AUSTRALIA");			
			
			// Three fixed slots: weaponentryN goes to index N-1. A missing entry leaves a null
			// slot without stopping the loop, so nulls can appear anywhere in the array.
			RocketConfigParams.weapons = new WeaponProfile[3];
			for (int i=1; i<=3; i++) {
				string weaponentry = "weaponentry"+i;
				string weaponxml = RocketCommonUtils.getContentOfTag(weaponsXml, weaponentry);
				if (weaponxml != null) {
					WeaponProfile weaponProfile = new WeaponProfile(System.Int16.Parse(RocketCommonUtils.getContentOfTag(weaponxml, "id")), 
																					RocketCommonUtils.getContentOfTag(weaponxml, "name"), 
																					System.Int16.Parse(RocketCommonUtils.getContentOfTag(weaponxml, "minrank")), 
																					System.Int16.Parse(RocketCommonUtils.getContentOfTag(weaponxml, "price_coins")),
																					RocketCommonUtils.getContentOfTag(weaponxml, "description"));
					RocketConfigParams.weapons[i-1] = weaponProfile;
					// Weapon ids follow the ship ids in the billing list.
					RocketConfigParams.initBillingPluginParams += weaponProfile.idVal + ";";
				}
			}

			// Same scheme as weapons with two slots: perkentry1 and perkentry2 go to indices 0 and
			// 1, and either may be null.
			RocketConfigParams.perks = new PerkProfile[2];
			for (int i=1; i<=2; i++) {
				string perkentry = "perkentry"+i;
				string perkxml = RocketCommonUtils.getContentOfTag(perksXml, perkentry);
				if (perkxml != null) {
					PerkProfile perkProfile = new PerkProfile(System.Int16.Parse(RocketCommonUtils.getContentOfTag(perkxml, "id")), 
																					RocketCommonUtils.getContentOfTag(perkxml, "name"), 
																					System.Int16.Parse(RocketCommonUtils.getContentOfTag(perkxml, "minrank")), 
																					System.Int16.Parse(RocketCommonUtils.getContentOfTag(perkxml, "price_coins")),
																					RocketCommonUtils.getContentOfTag(perkxml, "description"));
					RocketConfigParams.perks[i-1] = perkProfile;
					RocketConfigParams.initBillingPluginParams += perkProfile.idVal + ";";
				}
			}							
			
			// Reads achievement1 upward, stops at the first gap and loads at most 100 entries,
			// keyed by id. A repeated id throws and fails the load.
			RocketConfigParams.achievements = new System.Collections.Hashtable();
			for (int i=1; i<=100; i++) {
				string achievemententry = "achievement"+i;
				string achievementxml = RocketCommonUtils.getContentOfTag(achievementsXml, achievemententry);
				if (achievementxml != null) {
					AchievementProfile achievementProfile = new AchievementProfile(System.Int16.Parse(RocketCommonUtils.getContentOfTag(achievementxml, "id")), 
																					RocketCommonUtils.getContentOfTag(achievementxml, "name"), 
																					RocketCommonUtils.getContentOfTag(achievementxml, "achdescription"), 
																					RocketCommonUtils.getContentOfTag(achievementxml, "icon"), 
																					System.Int16.Parse(RocketCommonUtils.getContentOfTag(achievementxml, "points")), 
																					System.Int16.Parse(RocketCommonUtils.getContentOfTag(achievementxml, "listorder")),
																					System.Int16.Parse(RocketCommonUtils.getContentOfTag(achievementxml, "awardcoins")),
																					RocketCommonUtils.getContentOfTag(achievementxml, "state"));
					RocketConfigParams.achievements.Add(achievementProfile.idVal, achievementProfile);
				}
				else {					
					break;
				}
			}
			
			// Avatars fill slots in entry order and stop at the first gap, leaving the remaining
			// slots null.
			RocketConfigParams.avatars = new AvatarProfile[100];
			for (int i=1; i<=100; i++) {
				string avatarentry = "avatar"+i;
				string avatarxml = RocketCommonUtils.getContentOfTag(avatarsXml, avatarentry);
				if (avatarxml != null) {
					// expoints is parsed as Int32, so unlike the other numbers it may exceed
					// 32767.
					AvatarProfile avatarProfile = new AvatarProfile(System.Int16.Parse(RocketCommonUtils.getContentOfTag(avatarxml, "id")), 
																					RocketCommonUtils.getContentOfTag(avatarxml, "name"), 
																					RocketCommonUtils.getContentOfTag(avatarxml, "url"), 
																					System.Int32.Parse(RocketCommonUtils.getContentOfTag(avatarxml, "expoints")));
					RocketConfigParams.avatars[i-1] = avatarProfile;
				}
				else {					
					break;
				}
			}			
			
			// Removes the trailing ';' left by the last appended id. If no ship, weapon or perk
			// was loaded and the field was still null, TrimEnd throws and the load returns false.
			RocketConfigParams.initBillingPluginParams = RocketConfigParams.initBillingPluginParams.TrimEnd(';');
			
			RocketConfigParams.scoresToRank = new int[6];
			for (int i=1; i<=5; i++) {
				string rankentry = "rank"+i;
				string rankxml = RocketCommonUtils.getContentOfTag(rankingRulesXml, rankentry);
				if (rankxml != null) {
					// For example, a rank3 entry with min 500 sets scoresToRank[3] = 500. A rank
					// entry whose min is absent or not numeric fails the load.
					RocketConfigParams.scoresToRank[i] = System.Int16.Parse(RocketCommonUtils.getContentOfTag(rankxml, "min"));
				}
			}
			Debug.Log(">>>class RocketConfigParams - Finished config params initialization.");
			return true;
		}
		catch (System.Exception e) {
			Debug.LogError("Exception while parsing config response : " + e.ToString());
			return false;
		}	
	}			
	
	/// <summary>
	/// Set by whichever of PluginConnect or PluginConnectTest first loads its class, and
	/// overwritten when the other one loads. It stays null until one of them is read.
	/// </summary>
	public static AndroidJavaObject currentActivity;
	
	public static AndroidJavaClass pluginConnect;
	/// <summary>
	/// Loads the Java class through Unity's Android bridge on first access and caches it, along
	/// with UnityPlayer's currentActivity. Later reads return the cached class and leave
	/// currentActivity untouched.
	/// </summary>
	public static AndroidJavaClass PluginConnect {
	    get {
	        if (pluginConnect == null) {
				print("Loading CustomPlugin");
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");    			
          		pluginConnect = new AndroidJavaClass("com.kts.andruniintegrbil.plugin.GoogPlayPluginConnect");
      	  }
	
	      return pluginConnect;
	    }
	}
	
	public static AndroidJavaClass pluginConnectTest;
	/// <summary>
	/// Same lazy pattern as PluginConnect, with its own cached class but the shared
	/// currentActivity.
	/// </summary>
	public static AndroidJavaClass PluginConnectTest {
	    get {
	        if (pluginConnectTest == null) {
				print("Loading CustomPlugin");
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");    			
          		pluginConnectTest = new AndroidJavaClass("com.kts.andruniintegrbil.GoogBillingUIClass");
      	  }
	
	      return pluginConnectTest;
	    }
	}	
	
	public const int MAX_WS_CALL_TIME = 25;
}
