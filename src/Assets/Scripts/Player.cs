/*
 * Keeps one player's profile: identifiers, currency balances, session and purchase counters,
 * tutorial flags, ad opt-ins and counters, daily roulette state and several scheduled times. Most
 * changes are written through to ZPlayerPrefs under keys prefixed "player_". initPlayer must run
 * once after construction. For a new player it writes a full set of defaults; otherwise it reads
 * each key back, and where a key is absent it substitutes a default and records a Crashlytics
 * custom exception. After that, the set, increment and currency methods update the field and its
 * stored key together, and many also push the value to GameManager's Firebase and Unity Analytics
 * submitters. Dates are stored as "yyyyMMddHHmmss" strings and parsed back with the same pattern,
 * and setLastConnectionDate zeroes the per-day counters once a connection falls after the previous
 * connection's calendar day.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Has no base type; the private fields are the live state. Storage is touched only by the methods
/// that write ZPlayerPrefs, so a plain field assignment, as initPlayer uses while reading saved
/// values, changes memory but not the saved copy.
/// </summary>
public class Player
{
	//Attributes for the player
	//	- Player ID
	//	- Social ID (Game Center, FB)
	//	- Hard currency balance
	//	- Soft currency balance

	//		Analytics
	//	- Number of sessions played
	//	- Number of boards played in career
	//	- Number of boards played today
	//	- Session since last (first) inapp
	//	- Number of inapps
	//	- Number of packs unlocked
	//	- Number of powerups used
	//	- Last In App Purchase Date

	//	- State of tutorial for each of the game modes and main menu

	//	- Opted-in static ads
	//		- Static ads watched
	//		- Static ads clicked
	//	- Opted-in video ads
	//		- Video ads watched
	//		- Video ads clicked
	//		- Video ads watched today [hard currency, powerups, hidden word, continue]

	//	- Roulette daily current day
	//	- Roulette daily last day

	//  - Rate us pop-up completed
	//  - Next time for random rate us pop-up

	//	- Last connection date
	//	- Next time for special sale
	//	- Next time for special powerups sale
	//	- Next time for daily special present
	//  - Next time for single item sale

	private string playerID 								= string.Empty;
	/// <summary>
	/// Social identifiers are loaded as a pair: if either key is missing on load, both are reset to
	/// empty and stored again.
	/// </summary>
	private string gameCenterID 							= string.Empty;
	private string fbID 									= string.Empty;
	/// <summary>
	/// No method here bounds this value, so removeHardCurrency or addHardCurrency with a negative
	/// amount can take it below zero unless the caller checks the balance first.
	/// </summary>
	private int hardCurrencyBalance 						= 0;
	/// <summary>
	/// On a load with no stored key, this is rebuilt from the progression totals in initPlayer
	/// rather than starting at zero.
	/// </summary>
	private int softCurrencyBalance 						= 0;

	/// <summary>
	/// Set to 1 for a new player and incremented once on every load of a saved player, so it counts
	/// loads of the profile.
	/// </summary>
	private int numOfSession 								= 0;
	private int numOfBoardsPlayed 							= 0;
	/// <summary>
	/// Daily counter: setLastConnectionDate sets it back to 0 when a connection lands on a later
	/// day than the stored last connection.
	/// </summary>
	private int numOfBoardsPlayedToday 						= 0;
	/// <summary>
	/// -1 means the player has never paid; 0 means a purchase happened this session; each later
	/// load adds 1 while the value is above -1.
	/// </summary>
	private int sessionSincePaid 							= -1;
	/// <summary>
	/// initPlayer reads this before the sessionSincePaid and lastPurchaseDate fallbacks, because
	/// both fallbacks branch on whether it is above zero.
	/// </summary>
	private int numOfPurchases								= 0;
	private int numOfPacksUnlocked 							= 0;
	private int numOfPowerUpsUsed 							= 0;
	/// <summary>
	/// DateTime.MinValue stands for "never purchased"; incrementNumberOfPurchases replaces it with
	/// the current UTC time.
	/// </summary>
	private DateTime lastPurchaseDate                       = DateTime.MinValue;

	/// <summary>
	/// Each tutorial flag is true once that tutorial is done; storage holds 1 for true and 0 for
	/// false, and on load only an exact 1 reads as true.
	/// </summary>
	private bool tutorialMainMenuCompleted 					= false;
	private bool tutorialMainMenuQuestsCompleted            = false;
	private bool tutorialMainMenuAdsCompleted               = false;
	private bool tutorialMainMenuQuickPlayCompleted         = false;
	private bool tutorialBoardArcadeCompleted 				= false;
	private bool tutorialBoardDoubleLettersCompleted 		= false;
	private bool tutorialBoardHolesCompleted 				= false;
	private bool tutorialBoardGhostCompleted 				= false;
	private bool tutorialBoardHiddenLettersCompleted        = false;
	private bool tutorialBoardHiddenWordCompleted 			= false;
	private bool tutorialBoardNormal1Completed 				= false;
	private bool tutorialBoardNormal2Completed 				= false;
	private bool tutorialBoardNormal3Completed 				= false;
	private bool tutorialBoardPowerUpsCompleted 			= false;
	private bool tutorialBoardRushCompleted 				= false;
	private bool tutorialBoardShuffleCompleted 				= false;
	private bool tutorialBoardStaplersCompleted 			= false;

	/// <summary>
	/// Opt-in flags start true; the only methods that clear them are setAvoidStaticAds and
	/// setAvoidVideoAds, and no method in this class sets them back to true once stored as 0.
	/// </summary>
	private bool staticAds         				            = true;
	/// <summary>
	/// Lifetime ad counters: they grow through the increment methods by the amount passed and are
	/// never reset after load.
	/// </summary>
	private int staticAdsWatched           					= 0;
	private int staticAdsClicked           					= 0;
	private bool videoAds         				            = true;
	private int videoAdsWatched            					= 0;
	private int videoAdsClicked            					= 0;
	/// <summary>
	/// Per-day video ad counters, one per reward kind. Callers can set or increment them, and
	/// setLastConnectionDate zeroes all four together on a new day.
	/// </summary>
	private int videoAdsHardCurrencyShownToday              = 0;
	private int videoAdsPowerUpShownToday                   = 0;
	private int videoAdsHiddenWordShownToday                = 0;
	private int videoAdsContinueShownToday                  = 0;

	/// <summary>
	/// Day index for the daily roulette, changed only through setRouletteDailyDay and
	/// incrementRouletteDailyDay.
	/// </summary>
	private int rouletteDailyDay          					= 0;
	/// <summary>
	/// Time of the last roulette day, stored as a formatted string; MinValue serves as the empty
	/// value.
	/// </summary>
	private DateTime rouletteDailyLastDay                   = DateTime.MinValue;

	/// <summary>
	/// Stored as 1 or 0 by setRateUsPopUpCompleted.
	/// </summary>
	private bool rateUsPopUpCompleted                       = false;

	/// <summary>
	/// MinValue by default; this class only stores and returns it and never compares it with the
	/// clock.
	/// </summary>
	private DateTime nextTimeForRateUsPopUp                 = DateTime.MinValue;

	/// <summary>
	/// Baseline for the daily reset: setLastConnectionDate compares a new connection against the
	/// end of this value's calendar day.
	/// </summary>
	private DateTime lastConnectionDate                   	= DateTime.MinValue;
	/// <summary>
	/// Scheduled times for the sales and present default to MinValue; this class only stores them,
	/// and callers decide what they mean.
	/// </summary>
	private DateTime nextTimeForSpecialSale                 = DateTime.MinValue;
	private DateTime nextTimeForSpecialPowerUpsSale         = DateTime.MinValue;
	private DateTime nextTimeForSpecialPresent              = DateTime.MinValue;
	private DateTime nextTimeForSingleItemSale              = DateTime.MinValue;
	/// <summary>
	/// Kept in memory only, never written to ZPlayerPrefs, and set back to false at the end of
	/// every initPlayer call.
	/// </summary>
	private bool singleItemSaleShown                        = false;

	/// <summary>
	/// Sets the same defaults as the field initializers and writes nothing to storage. initPlayer
	/// must be called afterwards to create or load the saved profile.
	/// </summary>
	public Player()
	{
		//Initialize player
		playerID 											= string.Empty;
		gameCenterID 										= string.Empty;
		hardCurrencyBalance 								= 0;
		softCurrencyBalance 								= 0;

		numOfSession 										= 0;
		numOfBoardsPlayed 									= 0;
		numOfBoardsPlayedToday 								= 0;
		sessionSincePaid 									= -1;
		numOfPurchases										= 0;
		numOfPacksUnlocked 									= 0;
		numOfPowerUpsUsed 									= 0;
		lastPurchaseDate                                    = DateTime.MinValue;

		//Initialize tutorials
		tutorialMainMenuCompleted 							= false;
		tutorialMainMenuQuestsCompleted                     = false;
		tutorialMainMenuAdsCompleted                        = false;
		tutorialMainMenuQuickPlayCompleted                  = false;
		tutorialBoardArcadeCompleted 						= false;
		tutorialBoardDoubleLettersCompleted 				= false;
		tutorialBoardHolesCompleted 						= false;
		tutorialBoardGhostCompleted 						= false;
		tutorialBoardHiddenLettersCompleted                 = false;
		tutorialBoardHiddenWordCompleted 					= false;
		tutorialBoardNormal1Completed 						= false;
		tutorialBoardNormal2Completed 						= false;
		tutorialBoardNormal3Completed 						= false;
		tutorialBoardPowerUpsCompleted 						= false;
		tutorialBoardRushCompleted 							= false;
		tutorialBoardShuffleCompleted 						= false;
		tutorialBoardStaplersCompleted 						= false;

		//Initialize ads
		staticAds         				                    = true;
		staticAdsWatched           							= 0;
		staticAdsClicked           							= 0;
		videoAds         				                    = true;
		videoAdsWatched            							= 0;
		videoAdsClicked            							= 0;
		videoAdsHardCurrencyShownToday                      = 0;
		videoAdsPowerUpShownToday                           = 0;
		videoAdsHiddenWordShownToday                        = 0;
		videoAdsContinueShownToday                          = 0;

		//Initialize daily reward
		rouletteDailyDay          							= 0;
		rouletteDailyLastDay                                = DateTime.MinValue;

		//Initialize rate us PopUp
		rateUsPopUpCompleted                                = false;
		nextTimeForRateUsPopUp                              = DateTime.MinValue;

		//Initialize timers
		lastConnectionDate                                  = DateTime.MinValue;
		nextTimeForSpecialSale                              = DateTime.MinValue;
	    nextTimeForSpecialPowerUpsSale                      = DateTime.MinValue;
	    nextTimeForSpecialPresent                           = DateTime.MinValue;
		nextTimeForSingleItemSale                           = DateTime.MinValue;
		singleItemSaleShown                                 = false;
	}

	//We want to harvest player data from caller and if needed from saved data
	//Inputs required are completed with saved data if needed
	//Not all the player data is updated
	public void initPlayer(bool newPlayer)
	{
		// New-player path: every value goes through a setter or a direct ZPlayerPrefs write, so
		// every key the load path checks with HasKey exists on the next start.
		if(newPlayer)
		{
			// Uses Unity's device identifier as the player ID and stores it under player_playerID.
			setPlayerID(SystemInfo.deviceUniqueIdentifier); 					//Create by knowing the device we are running in
			setGameCenterID("");
			setFBID("");

			// The starting hard currency comes from a GameManager setting; the setter also submits
			// the balance to both analytics services.
			setHardCurrencyBalance(GameManager.instance.settingGetInitialAmountOfHardCurrency());					//Basic money
			setSoftCurrencyBalance(0);												//Basic money

			// The first session counts as 1; later loads call increaseNumberOfSession instead.
			setNumberOfSession(1);												//First session
			setNumberOfBoardsPlayed(0);											//No boards played yet
			setNumberOfBoardsPlayedToday(0);                                    //No boards played today
			// -1 marks a player who has never paid, so the load path will not increment
			// sessionSincePaid until a purchase resets it to 0.
			setSessionSincePaid(-1); 											//Player has never bought an inapp
			setNumberOfPurchases(0);													//Player has never bought an inapp
			setNumberOfPacksUnlocked(0);										//Player has zero packs unlocked
			setNumberOfPowerUpsUsed(0);											//Player has never played with powerups
			setLastPurchaseDate(DateTime.MinValue);								//Player has never bought an inapp

			// Tutorial keys are written straight to ZPlayerPrefs as 0 because the tutorial setters
			// can only mark a tutorial completed.
			ZPlayerPrefs.SetInt("player_tutorialMainMenuCompleted", 0); 		    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialMainMenuQuestsCompleted", 0);       //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialMainMenuAdsCompleted", 0);          //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialMainMenuQuickPlayCompleted", 0);    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardArcadeCompleted", 0);		    //Player has never completed the tutorial
			// Stored as 1, so on the next load this tutorial reads back as already completed.
			ZPlayerPrefs.SetInt("player_tutorialBoardDoubleLettersCompleted", 1);   //Player gets this tutorial for free
			ZPlayerPrefs.SetInt("player_tutorialBoardHolesCompleted", 0); 		    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardGhostCompleted", 0);		    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardHiddenLettersCompleted", 0);	//Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardHiddenWordCompleted", 0);	    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardNormal1Completed", 0);		    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardNormal2Completed", 0);		    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardNormal3Completed", 0);		    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardPowerUpsCompleted", 0);		//Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardRushCompleted", 0);		    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardShuffleCompleted", 0);		    //Player has never completed the tutorial
			ZPlayerPrefs.SetInt("player_tutorialBoardStaplersCompleted", 0);		//Player has never completed the tutorial

			//Player is opt-in ads by default
			ZPlayerPrefs.SetInt("player_staticAds", 1);			                    //Player is opt-in static ads by default
			// Ad opt-ins are stored as 1 and lifetime ad counters as 0 directly, without going
			// through the increment methods.
			ZPlayerPrefs.SetInt("player_staticAdsWatched", 0); 			            //Player has never watched a static ad
			ZPlayerPrefs.SetInt("player_staticAdsClicked", 0);			            //Player has never clicked a static ad
			ZPlayerPrefs.SetInt("player_videoAds", 1);				                //Player is opt-in video ads by default
			ZPlayerPrefs.SetInt("player_videoAdsWatched", 0); 				        //Player has never watched a video ad
			ZPlayerPrefs.SetInt("player_videoAdsClicked", 0); 				        //Player has never clicked a video ad

			//Ads reward
			ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", 0);        //Player has never watched a video ad or is new
			// The four per-day video counters start at 0 in storage.
			ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", 0);             //Player has never watched a video ad or is new
			ZPlayerPrefs.SetInt("player_videoAdsHiddenWordShownToday", 0);			//Player has never watched a video ad or is new
			ZPlayerPrefs.SetInt("player_videoAdsContinueShownToday", 0);			//Player has never watched a video ad or is new

			//Daily rewards
			setRouletteDailyDay(0); 							//No days of the daily reward
			// MinValue is formatted as a 14-digit string by the setter and parses back to MinValue
			// on load.
			setRouletteDailyLastDay(DateTime.MinValue);	    //No days of the daily reward

			//Player has never came across the RATE US POP UP
			setRateUsPopUpCompleted(false);                                     //Player is not rate us done (By default)
			// MinValue as the first rate-us time; the setter stores it as a formatted string.
			setNextTimeForRateUsPopUp(DateTime.MinValue);                       //Player has never came across the RATE US POP UP

			//Timers
			setUpLastConnectionDate(DateTime.UtcNow);                                         //Control last connection for first time player
			// setUpLastConnectionDate has just put lastConnectionDate at now, so this call
			// compares now against the end of the same day, finds no new day and resets nothing;
			// it then stores now again and submits it.
			setLastConnectionDate(DateTime.UtcNow);				                //Player has connected now for first time
			setNextTimeForSpecialSale(DateTime.MinValue);		                //Player has not been awarded with special sale
		    setNextTimeForSpecialPowerUpsSale(DateTime.MinValue);               //Player has not been awarded with special powerup sale
		    setNextTimeForSpecialPresent(DateTime.MinValue);                    //Player has not been awarded with special present
		    setNextTimeForSingleItemSale(DateTime.MinValue);                    //Player has not been awarded with special single item sale

		    // These submit whatever the ad counter fields hold, which on this path are the zeros
		    // set by the constructor, because the ad keys above were written to storage without
		    // touching the fields.
		    GameManager.instance.submitFirebaseProperty("staticAdsWatched", staticAdsWatched.ToString());
			GameManager.instance.submitFirebaseProperty("staticAdsClicked", staticAdsClicked.ToString());
			GameManager.instance.submitFirebaseProperty("videoAdsWatched", videoAdsWatched.ToString());
			GameManager.instance.submitFirebaseProperty("videoAdsClicked", videoAdsClicked.ToString());

			GameManager.instance.submitUnityAnalyticsProperty("staticAdsWatched", staticAdsWatched);
			GameManager.instance.submitUnityAnalyticsProperty("staticAdsClicked", staticAdsClicked);
			GameManager.instance.submitUnityAnalyticsProperty("videoAdsWatched", videoAdsWatched);
			GameManager.instance.submitUnityAnalyticsProperty("videoAdsClicked", videoAdsClicked);
		}
		else
		{
			//Get the saved player data							//Set default values for key if not found -> Report in Crashlytics
			if(!ZPlayerPrefs.HasKey("player_playerID"))
			{
				// A placeholder ID is stored through the setter, so the key exists afterwards and
				// the next load does not report this error again.
				setPlayerID("NEW PLAYER NEEDED");										//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInPlayerID", "readErrorInPlayerID");
			}
			else { playerID = ZPlayerPrefs.GetString("player_playerID"); }

			// The two social IDs are checked together: one missing key clears and rewrites both.
			if(!ZPlayerPrefs.HasKey("player_gameCenterID") || !ZPlayerPrefs.HasKey("player_fbID"))
			{
				setGameCenterID(string.Empty);
				setFBID(string.Empty);
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInSocialIDs", "readErrorInSocialIDs");
			}
			else
			{
				gameCenterID = ZPlayerPrefs.GetString("player_gameCenterID");
				fbID = ZPlayerPrefs.GetString("player_fbID");
			}

			if(!ZPlayerPrefs.HasKey("player_hardCurrencyBalance")) 
			{
				// Falls back to the initial hard currency setting, the same value a new player
				// gets.
				setHardCurrencyBalance(GameManager.instance.settingGetInitialAmountOfHardCurrency());									//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInHardCurrencyBalance", "readErrorInHardCurrencyBalance");
			}
			else { hardCurrencyBalance = ZPlayerPrefs.GetInt("player_hardCurrencyBalance"); }

			if(!ZPlayerPrefs.HasKey("player_softCurrencyBalance")) 
			{
				// Rebuilds the balance as total soft currency awarded minus total spent, then
				// clamps at zero; for example, awarded 120 and spent 150 gives -30, which is
				// stored as 0.
				setSoftCurrencyBalance(GameManager.instance.progressionGetTotalNumberOfSoftCurrencyAwarded() - GameManager.instance.progressionGetTotalNumberOfSoftCurrencySpent());
				if(softCurrencyBalance < 0) setSoftCurrencyBalance(0);												//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInSoftCurrencyBalance", "readErrorInSoftCurrencyBalance");
			}
			else { softCurrencyBalance = ZPlayerPrefs.GetInt("player_softCurrencyBalance"); }


			// Session count and boards played are read or defaulted as a pair, each defaulting to
			// the new-player values.
			if(!ZPlayerPrefs.HasKey("player_numberOfSession") || !ZPlayerPrefs.HasKey("player_numberOfBoardsPlayed")) 
			{
				setNumberOfSession(1);																					//Set default value
				setNumberOfBoardsPlayed(0);																			//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInSessionControl", "readErrorInSessionControl");
			}
			else 
			{ 
				numOfSession = ZPlayerPrefs.GetInt("player_numberOfSession"); 
				numOfBoardsPlayed = ZPlayerPrefs.GetInt("player_numberOfBoardsPlayed"); 
			}

			// A missing today counter starts at 0; setLastConnectionDate later in this method may
			// zero it again on a new day.
			if(!ZPlayerPrefs.HasKey("player_numberOfBoardsPlayedToday")) 
			{
				setNumberOfBoardsPlayedToday(0);																		//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNumberOfBoardsPlayedToday", "readErrorInNumberOfBoardsPlayedToday");
			}
			else
			{ 
				numOfBoardsPlayedToday = ZPlayerPrefs.GetInt("player_numberOfBoardsPlayedToday"); 
			}

			// Runs after the session count is loaded or defaulted, so a stored 7 becomes 8 and a
			// missing key becomes 1 and then 2.
			increaseNumberOfSession();                                                                                  //A session is done each player load

			// Must come before the next two blocks, whose fallbacks test numOfPurchases.
			if(!ZPlayerPrefs.HasKey("player_numberOfPurchases")) 
			{
				setNumberOfPurchases(0);																					//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNumOfPurchases", "readErrorInNumOfPurchases");
			}
			else { numOfPurchases = ZPlayerPrefs.GetInt("player_numberOfPurchases"); }

			// With no stored value, a paying player restarts at 0 and a non-paying player at -1,
			// matching the meaning of the sentinel.
			if(!ZPlayerPrefs.HasKey("player_sessionSincePaid")) 
			{
				if(numOfPurchases > 0) setSessionSincePaid(0);
				else setSessionSincePaid(-1);
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInSessionSincePaid", "readErrorInSessionSincePaid");
			}
			else { sessionSincePaid = ZPlayerPrefs.GetInt("player_sessionSincePaid"); }

			// Only a player who has paid counts sessions since paying: a stored 0 becomes 1 here,
			// and a stored -1 is left as it is.
			if(sessionSincePaid > -1)                                                                               //Check if player has purchased an Inapp before
			{
				increaseSessionSincePaid();																			//Only send if player has bought an inapp before
			}

			// A paying player whose date is lost gets the current UTC time; a non-paying player
			// keeps MinValue in memory and no key is written. A stored date is parsed with the
			// exact pattern, and ParseExact throws if the stored text does not match it.
			if(!ZPlayerPrefs.HasKey("player_lastPurchaseDate")) 
			{
				if(numOfPurchases > 0) setLastPurchaseDate(DateTime.UtcNow);											//Player has bought an inapp before
				else lastPurchaseDate = DateTime.MinValue;															//Set player's last purchase date to never
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInLastPurchaseDate", "readErrorInLastPurchaseDate");
			}
			else { lastPurchaseDate = DateTime.ParseExact(ZPlayerPrefs.GetString("player_lastPurchaseDate"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture); }

			if(!ZPlayerPrefs.HasKey("player_numberOfPacksUnlocked")) 
			{
				// A missing pack count is rebuilt from GameManager's progression total of unlocked
				// packs.
				setNumberOfPacksUnlocked(GameManager.instance.progressionGetTotalNumberOfPacksUnlocked());
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNumOfPacksUnlocked", "readErrorInNumOfPacksUnlocked");
			}
			else { numOfPacksUnlocked = ZPlayerPrefs.GetInt("player_numberOfPacksUnlocked"); }

			if(!ZPlayerPrefs.HasKey("player_numberOfPowerUpsUsed")) 
			{
				// A missing power-up count restarts at 0 through the setter, which also submits it
				// to analytics.
				setNumberOfPowerUpsUsed(0);
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNumOfPowerUpsUsed", "readErrorInNumOfPowerUpsUsed");
			}
			else { numOfPowerUpsUsed = ZPlayerPrefs.GetInt("player_numberOfPowerUpsUsed"); }

			// If any of the four main-menu tutorial keys is missing, all four are marked completed
			// in memory and in storage, so a saved player whose keys are lost is not shown these
			// tutorials again.
			if(!ZPlayerPrefs.HasKey("player_tutorialMainMenuCompleted") || !ZPlayerPrefs.HasKey("player_tutorialMainMenuQuestsCompleted")
				|| !ZPlayerPrefs.HasKey("player_tutorialMainMenuAdsCompleted") || !ZPlayerPrefs.HasKey("player_tutorialMainMenuQuickPlayCompleted")) 
			{
				tutorialMainMenuCompleted = true;
				tutorialMainMenuQuestsCompleted = true;
				tutorialMainMenuAdsCompleted = true;
				tutorialMainMenuQuickPlayCompleted = true;

				ZPlayerPrefs.SetInt("player_tutorialMainMenuCompleted", 1);
				ZPlayerPrefs.SetInt("player_tutorialMainMenuQuestsCompleted", 1);
				ZPlayerPrefs.SetInt("player_tutorialMainMenuAdsCompleted", 1);
				ZPlayerPrefs.SetInt("player_tutorialMainMenuQuickPlayCompleted", 1);

				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInTutorialMainMenu", "readErrorInTutorialMainMenu");
			}
			else 
			{ 
				// Only a stored 1 counts as completed; 0 or any other integer reads as not
				// completed.
				tutorialMainMenuCompleted = (ZPlayerPrefs.GetInt("player_tutorialMainMenuCompleted") == 1) ? true : false; 
				tutorialMainMenuQuestsCompleted = (ZPlayerPrefs.GetInt("player_tutorialMainMenuQuestsCompleted") == 1) ? true : false; 
				tutorialMainMenuAdsCompleted = (ZPlayerPrefs.GetInt("player_tutorialMainMenuAdsCompleted") == 1) ? true : false;
				tutorialMainMenuQuickPlayCompleted = (ZPlayerPrefs.GetInt("player_tutorialMainMenuQuickPlayCompleted") == 1) ? true : false;
			}

			// Same rule for the thirteen board tutorials: one missing key marks all thirteen
			// completed and rewrites them as 1.
			if(!ZPlayerPrefs.HasKey("player_tutorialBoardArcadeCompleted") || !ZPlayerPrefs.HasKey("player_tutorialBoardDoubleLettersCompleted")
				|| !ZPlayerPrefs.HasKey("player_tutorialBoardHolesCompleted") || !ZPlayerPrefs.HasKey("player_tutorialBoardGhostCompleted")
				|| !ZPlayerPrefs.HasKey("player_tutorialBoardHiddenLettersCompleted") || !ZPlayerPrefs.HasKey("player_tutorialBoardHiddenWordCompleted")
				|| !ZPlayerPrefs.HasKey("player_tutorialBoardNormal1Completed") || !ZPlayerPrefs.HasKey("player_tutorialBoardNormal2Completed") || !ZPlayerPrefs.HasKey("player_tutorialBoardNormal3Completed")
				|| !ZPlayerPrefs.HasKey("player_tutorialBoardPowerUpsCompleted") || !ZPlayerPrefs.HasKey("player_tutorialBoardRushCompleted")
				|| !ZPlayerPrefs.HasKey("player_tutorialBoardShuffleCompleted") || !ZPlayerPrefs.HasKey("player_tutorialBoardStaplersCompleted"))
			{
				tutorialBoardArcadeCompleted = true;
				tutorialBoardDoubleLettersCompleted = true;
				tutorialBoardHolesCompleted = true;
				tutorialBoardGhostCompleted = true;
				tutorialBoardHiddenLettersCompleted = true;
				tutorialBoardHiddenWordCompleted = true;
				tutorialBoardNormal1Completed = true;
				tutorialBoardNormal2Completed = true;
				tutorialBoardNormal3Completed = true;
				tutorialBoardPowerUpsCompleted = true;
				tutorialBoardRushCompleted = true;
				tutorialBoardShuffleCompleted = true;
				tutorialBoardStaplersCompleted = true;
				ZPlayerPrefs.SetInt("player_tutorialBoardArcadeCompleted", 1);                 //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardDoubleLettersCompleted", 1);   //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardHolesCompleted", 1);          //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardGhostCompleted", 1);          //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardHiddenLettersCompleted", 1);  //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardHiddenWordCompleted", 1);     //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardNormal1Completed", 1);        //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardNormal2Completed", 1);        //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardNormal3Completed", 1);        //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardPowerUpsCompleted", 1);       //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardRushCompleted", 1);           //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardShuffleCompleted", 1);        //Players gets this tutorials for free
				ZPlayerPrefs.SetInt("player_tutorialBoardStaplersCompleted", 1);       //Players gets this tutorials for free
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInTutorialGameScene", "readErrorInTutorialGameScene");
			}
			else 
			{ 
				// Each flag is read on its own, so a player can have any mix of completed board
				// tutorials.
				tutorialBoardArcadeCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardArcadeCompleted") == 1) ? true : false; 
				tutorialBoardDoubleLettersCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardDoubleLettersCompleted") == 1) ? true : false;
				tutorialBoardHolesCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardHolesCompleted") == 1) ? true : false;
				tutorialBoardGhostCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardGhostCompleted") == 1) ? true : false;
				tutorialBoardHiddenLettersCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardHiddenLettersCompleted") == 1) ? true : false;
				tutorialBoardHiddenWordCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardHiddenWordCompleted") == 1) ? true : false;
				tutorialBoardNormal1Completed = (ZPlayerPrefs.GetInt("player_tutorialBoardNormal1Completed") == 1) ? true : false;
				tutorialBoardNormal2Completed = (ZPlayerPrefs.GetInt("player_tutorialBoardNormal2Completed") == 1) ? true : false;
				tutorialBoardNormal3Completed = (ZPlayerPrefs.GetInt("player_tutorialBoardNormal3Completed") == 1) ? true : false;
				tutorialBoardPowerUpsCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardPowerUpsCompleted") == 1) ? true : false;
				tutorialBoardRushCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardRushCompleted") == 1) ? true : false;
				tutorialBoardShuffleCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardShuffleCompleted") == 1) ? true : false;
				tutorialBoardStaplersCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardStaplersCompleted") == 1) ? true : false;
			}

			// A missing opt-in key means the player is opted in, and the default is written back
			// at once.
			if(!ZPlayerPrefs.HasKey("player_staticAds")) 
			{	
				staticAds = true; ZPlayerPrefs.SetInt("player_staticAds", 1);									//Player opt-in by default
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInConfigStaticAds", "readErrorInConfigStaticAds");
			}
			else { staticAds = (ZPlayerPrefs.GetInt("player_staticAds") == 1) ? true : false; }

			// The watched and clicked counts are treated as a pair: if either key is missing, both
			// restart at 0.
			if(!ZPlayerPrefs.HasKey("player_staticAdsWatched") || !ZPlayerPrefs.HasKey("player_staticAdsClicked"))
			{
				staticAdsWatched = 0; ZPlayerPrefs.SetInt("player_staticAdsWatched", 0);						//Assuming that when one key does not exist none of them exist					
				staticAdsClicked = 0; ZPlayerPrefs.SetInt("player_staticAdsClicked", 0);
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInCountStaticAds", "readErrorInCountStaticAds");
			}
			else 
			{ 
				staticAdsWatched = ZPlayerPrefs.GetInt("player_staticAdsWatched"); 
				staticAdsClicked = ZPlayerPrefs.GetInt("player_staticAdsClicked"); 
			}

			// Video opt-in follows the same rule as static ads: a missing key means opted in.
			if(!ZPlayerPrefs.HasKey("player_videoAds")) 
			{	
				videoAds = true; ZPlayerPrefs.SetInt("player_videoAds", 1); 									//Player opt-in by default
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInConfigVideoAds", "readErrorInConfigVideoAds");
			}
			else { videoAds = (ZPlayerPrefs.GetInt("player_videoAds") == 1) ? true : false; }

			// Lifetime video counts are restored or zeroed as a pair, like the static ones.
			if(!ZPlayerPrefs.HasKey("player_videoAdsWatched") || !ZPlayerPrefs.HasKey("player_videoAdsClicked"))
			{	
				videoAdsWatched = 0; ZPlayerPrefs.SetInt("player_videoAdsWatched", 0);							//Assuming that when one key does not exist none of them exist
				videoAdsClicked = 0; ZPlayerPrefs.SetInt("player_videoAdsClicked", 0); 
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInCountVideoAds", "readErrorInCountVideoAds");
			}
			else 
			{ 
				videoAdsWatched = ZPlayerPrefs.GetInt("player_videoAdsWatched"); 
				videoAdsClicked = ZPlayerPrefs.GetInt("player_videoAdsClicked"); 
			}


			// These daily counters are loaded before setLastConnectionDate runs below, so a
			// new-day reset there overwrites what was loaded here; reading them after that call
			// would bring back yesterday's counts.
			if(!ZPlayerPrefs.HasKey("player_videoAdsHardCurrencyShownToday") || !ZPlayerPrefs.HasKey("player_videoAdsPowerUpShownToday") || !ZPlayerPrefs.HasKey("player_videoAdsHiddenWordShownToday") || !ZPlayerPrefs.HasKey("player_videoAdsContinueShownToday")) 
			{
				//Player has never watched a video ad or is new

				videoAdsHardCurrencyShownToday = 0; ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", 0);
				videoAdsPowerUpShownToday = 0; ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", 0);
				videoAdsHiddenWordShownToday = 0; ZPlayerPrefs.SetInt("player_videoAdsHiddenWordShownToday", 0);
				videoAdsContinueShownToday = 0; ZPlayerPrefs.SetInt("player_videoAdsContinueShownToday", 0);

				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInCountDailyAds", "readErrorInCountDailyAds");
			}
			else
			{
				//Keep current values
				videoAdsHardCurrencyShownToday = ZPlayerPrefs.GetInt("player_videoAdsHardCurrencyShownToday");
				videoAdsPowerUpShownToday = ZPlayerPrefs.GetInt("player_videoAdsPowerUpShownToday"); 
				videoAdsHiddenWordShownToday = ZPlayerPrefs.GetInt("player_videoAdsHiddenWordShownToday");
				videoAdsContinueShownToday = ZPlayerPrefs.GetInt("player_videoAdsContinueShownToday");
			}

			// Roulette day and last day are read or defaulted together; the last day is stored as
			// text and parsed with the 14-digit pattern.
			if(!ZPlayerPrefs.HasKey("player_rouletteDailyDay") || !ZPlayerPrefs.HasKey("player_rouletteDailyLastDay")) 
			{
				setRouletteDailyDay(0);																			//Set default value
				setRouletteDailyLastDay(DateTime.MinValue);																	//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInRouletteDailyValues", "readErrorInRouletteDailyValues");
			}
			else 
			{ 
				rouletteDailyDay = ZPlayerPrefs.GetInt("player_rouletteDailyDay"); 
				// MinValue is stored as "00010101000000", which parses back to MinValue, so the
				// empty value survives a save and load.
				rouletteDailyLastDay = DateTime.ParseExact(ZPlayerPrefs.GetString("player_rouletteDailyLastDay"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
			}

			// A missing rate-us flag defaults to not completed and is written back through the
			// setter.
			if(!ZPlayerPrefs.HasKey("player_rateUsPopUpCompleted"))
			{
				setRateUsPopUpCompleted(false);
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInRateUsCompleted", "readErrorInRateUsCompleted");
			}
			else { rateUsPopUpCompleted = (ZPlayerPrefs.GetInt("player_rateUsPopUpCompleted") == 1) ? true : false;}

			// A missing rate-us time defaults to MinValue and is stored, so the key exists on the
			// next load.
			if(!ZPlayerPrefs.HasKey("player_nextTimeForRateUsPopUp"))
			{
				setNextTimeForRateUsPopUp(DateTime.MinValue);
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInRateUsNextTime", "readErrorInRateUsNextTime");
			}
			else{ nextTimeForRateUsPopUp = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForRateUsPopUp"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);}

			// With no stored connection date, it uses the same two-step sequence as a new player,
			// so no daily reset happens here.
			if(!ZPlayerPrefs.HasKey("player_lastConnectionDate"))
			{
				setUpLastConnectionDate(DateTime.UtcNow);							//Once again for first time player
				setLastConnectionDate(DateTime.UtcNow);
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInLastConnectionDate", "readErrorInLastConnectionDate");
			}
			else 
			{ 
				// The stored previous connection is read first so that setLastConnectionDate can
				// compare now against it. For example, stored 22:00 on one day and now 08:00 the
				// next day: now is later than 23:59:59 of the stored day, so the daily counters
				// reset before now is stored.
				lastConnectionDate = DateTime.ParseExact(ZPlayerPrefs.GetString("player_lastConnectionDate"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
				setLastConnectionDate(DateTime.UtcNow);
			}

			// Missing scheduled sale and present times default to MinValue; stored ones are parsed
			// with the same exact pattern as other dates.
			if(!ZPlayerPrefs.HasKey("player_nextTimeForSpecialSale"))
			{
				setNextTimeForSpecialSale(DateTime.MinValue);												//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNextTimeForSpecialSale", "readErrorInNextTimeForSpecialSale");
			}
			else { nextTimeForSpecialSale = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSpecialSale"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture); }

			if(!ZPlayerPrefs.HasKey("player_nextTimeForSpecialPowerUpsSale"))
			{
				setNextTimeForSpecialPowerUpsSale(DateTime.MinValue);										//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNextTimeForSpecialPowerUpsSale", "readErrorInNextTimeForSpecialPowerUpsSale");
			}
			else { nextTimeForSpecialPowerUpsSale = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSpecialPowerUpsSale"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture); }

			if(!ZPlayerPrefs.HasKey("player_nextTimeForSpecialPresent"))
			{
				setNextTimeForSpecialPresent(DateTime.MinValue);											//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNextTimeForSpecialPresent", "readErrorInNextTimeForSpecialPresent");
			}
			else { nextTimeForSpecialPresent = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSpecialPresent"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture); }

			if(!ZPlayerPrefs.HasKey("player_nextTimeForSingleItemSale"))
			{
				setNextTimeForSingleItemSale(DateTime.MinValue);											//Set default value
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNextTimeForSingleItemSale", "readErrorInnextTimeForSingleItemSale");
			}
			else { nextTimeForSingleItemSale = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSingleItemSale"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture); }
		}

		// Runs on both paths: the single-item-sale flag is session-only and always starts false.
		singleItemSaleShown = false;
	}
	
	//Return player attributes
	public string getPlayerID() { return playerID; }
	/// <summary>
	/// Getters return the in-memory fields and never read ZPlayerPrefs, so they reflect whatever
	/// initPlayer loaded plus any later changes.
	/// </summary>
	public string getGameCenterID() { return gameCenterID; }
	public string getFBID() { return fbID; }
	public int getHardCurrencyBalance() { return hardCurrencyBalance; }
	public int getSoftCurrencyBalance() { return softCurrencyBalance; }
	public int getNumberOfSession() { return numOfSession; }
	public int getNumberOfBoardsPlayed() { return numOfBoardsPlayed; }
	public int getNumberOfBoardsPlayedToday() { return numOfBoardsPlayedToday; }
	public int getSessionSincePaid() { return sessionSincePaid; }
	public int getNumberOfPurchases() { return numOfPurchases; }
	public int getNumberOfPacksUnlocked() { return numOfPacksUnlocked; }
	public int getNumberOfPowerUpsUsed() { return numOfPowerUpsUsed; }
	public DateTime getLastPurchaseDate() { return lastPurchaseDate; }
	public bool getTutorialMainMenu() { return tutorialMainMenuCompleted; }
	public bool getTutorialMainMenuQuests() { return tutorialMainMenuQuestsCompleted; }
	public bool getTutorialMainMenuAds() { return tutorialMainMenuAdsCompleted; }
	public bool getTutorialMainMenuQuickPlay() { return tutorialMainMenuQuickPlayCompleted; } 
	public bool getTutorialBoardArcade() { return tutorialBoardArcadeCompleted; }
	public bool getTutorialBoardDoubleLetters() { return tutorialBoardDoubleLettersCompleted; }
	public bool getTutorialBoardHoles() { return tutorialBoardHolesCompleted; }
	public bool getTutorialBoardGhost() { return tutorialBoardGhostCompleted; }
	public bool getTutorialBoardHiddenLetters() { return tutorialBoardHiddenLettersCompleted; }
	public bool getTutorialBoardHiddenWord() { return tutorialBoardHiddenWordCompleted; }
	public bool getTutorialBoardNormal1() { return tutorialBoardNormal1Completed; } 
	public bool getTutorialBoardNormal2() { return tutorialBoardNormal2Completed; }
	public bool getTutorialBoardNormal3() { return tutorialBoardNormal3Completed; }
	public bool getTutorialBoardPowerUps() { return tutorialBoardPowerUpsCompleted; }
	public bool getTutorialBoardRush() { return tutorialBoardRushCompleted; }
	public bool getTutorialBoardShuffle() { return tutorialBoardShuffleCompleted; }
	public bool getTutorialBoardStaplers() { return tutorialBoardStaplersCompleted; }
	public bool getStaticAds() { return staticAds; }
	public int getNumberOfStaticAdsWatched() { return staticAdsWatched; }
	public int getNumberOfStaticAdsClicked() { return staticAdsClicked; }
	public bool getVideoAds() { return videoAds; }
	public int getNumberOfVideoAdsWatched() { return videoAdsWatched; }
	public int getNumberOfVideoAdsClicked() { return videoAdsClicked; }
	public int getVideoAdsHardCurrencyShownToday() { return videoAdsHardCurrencyShownToday; }
	public int getVideoAdsPowerUpShownToday() { return videoAdsPowerUpShownToday; }
	public int getVideoAdsHiddenWordShownToday() { return videoAdsHiddenWordShownToday; }
	public int getVideoAdsContinueShownToday() { return videoAdsContinueShownToday; }
	public int getRouletteDailyDay() { return rouletteDailyDay; }
	public DateTime getRouletteDailyLastDay() { return rouletteDailyLastDay; }
	public bool getRateUsPopUpCompleted() { return rateUsPopUpCompleted; }
	/// <summary>
	/// Wraps a non-nullable field, so the result always has a value; MinValue, not null, means no
	/// time has been set.
	/// </summary>
	public DateTime? getNextTimeForRateUsPopUp() { return nextTimeForRateUsPopUp;}
	public DateTime getLastConnectionDate() { return lastConnectionDate; }
	public DateTime getNextTimeForSpecialSale() { return nextTimeForSpecialSale; }
	public DateTime getNextTimeForSpecialPowerUpsSale() { return nextTimeForSpecialPowerUpsSale; }
	public DateTime getNextTimeForSpecialPresent() { return nextTimeForSpecialPresent; }
	public DateTime getNextTimeForSingleItemSale() { return nextTimeForSingleItemSale; }
	public bool getSingleItemSaleShown() { return singleItemSaleShown; }

	//Set one player attribute
	public void setPlayerID(string a) { playerID = a; ZPlayerPrefs.SetString("player_playerID", a); }
	/// <summary>
	/// Each of these setters writes the field and its ZPlayerPrefs key in the same call, so memory
	/// and storage stay in step.
	/// </summary>
	public void setGameCenterID(string a) { gameCenterID = a; ZPlayerPrefs.SetString("player_gameCenterID", a); }
	public void setFBID(string a){ fbID = a; ZPlayerPrefs.SetString("player_fbID", a); }

	/// <summary>
	/// Besides storage, the new balance goes to Firebase as a string and to Unity Analytics as an
	/// integer.
	/// </summary>
	public void setHardCurrencyBalance(int a) 
	{
		hardCurrencyBalance = a; ZPlayerPrefs.SetInt("player_hardCurrencyBalance", a);

		GameManager.instance.submitFirebaseProperty("hardCurrencyBalance", hardCurrencyBalance.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("hardCurrencyBalance", hardCurrencyBalance);
	}
	/// <summary>
	/// Same write-through and analytics submission as the hard currency setter.
	/// </summary>
	public void setSoftCurrencyBalance(int a) 
	{
		softCurrencyBalance = a; ZPlayerPrefs.SetInt("player_softCurrencyBalance", a);

		GameManager.instance.submitFirebaseProperty("softCurrencyBalance", softCurrencyBalance.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("softCurrencyBalance", softCurrencyBalance);
	}

	/// <summary>
	/// Used for a new player and for a missing key on load; the normal per-load increase goes
	/// through increaseNumberOfSession.
	/// </summary>
	public void setNumberOfSession(int a) 
	{
		numOfSession = a; ZPlayerPrefs.SetInt("player_numberOfSession", a);

		GameManager.instance.submitFirebaseProperty("numOfSession", numOfSession.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfSession", numOfSession);
	}
	public void setNumberOfBoardsPlayed(int a) 
	{
		numOfBoardsPlayed = a; ZPlayerPrefs.SetInt("player_numberOfBoardsPlayed", a);

		GameManager.instance.submitFirebaseProperty("numOfBoardsPlayed", numOfBoardsPlayed.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfBoardsPlayed", numOfBoardsPlayed);
	}
	/// <summary>
	/// Today counter: stored only, with no analytics submission.
	/// </summary>
	public void setNumberOfBoardsPlayedToday(int a) { numOfBoardsPlayedToday = a; ZPlayerPrefs.SetInt("player_numberOfBoardsPlayedToday", a); }
	/// <summary>
	/// Adds one board, stores it, and then sends analytics; milestone events fire only on the call
	/// that reaches the exact count.
	/// </summary>
	public void incrementNumberOfBoardsPlayed()
	{
		numOfBoardsPlayed++; ZPlayerPrefs.SetInt("player_numberOfBoardsPlayed", numOfBoardsPlayed);

		// The first-user funnel event fires once, when the count reaches exactly 10, followed by a
		// Google Analytics event carrying the new count as its label.
		if(numOfBoardsPlayed == 10) GameManager.instance.submitGoogleAnalytics(true, "First User Funnel", "Level", "Played 10 boards", 1);

		//Google analytics ranges
		GameManager.instance.submitGoogleAnalytics(false, "Player", "BoardsPlayed", numOfBoardsPlayed.ToString(), 1);

		GameManager.instance.submitFirebaseProperty("numOfBoardsPlayed", numOfBoardsPlayed.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfBoardsPlayed", numOfBoardsPlayed);

		// Milestones at 10, 25, 50 and 100 each send one event to Google Analytics, Firebase and
		// Unity Analytics; any other count sends none.
		switch(numOfBoardsPlayed)
		{
		case 10:
			// The label is the session count, so reaching 25 boards during session 4 sends
			// "LevelsPlayed 25" with "4".
			GameManager.instance.submitGoogleAnalytics(false, "LevelsPlayed", "10", numOfSession.ToString(), 1);
			GameManager.instance.submitFirebaseEvent("LevelsPlayed 10", numOfSession.ToString(), "1");
			GameManager.instance.submitUnityAnalyticsEvent("LevelsPlayed 10", numOfSession.ToString(), "1");
			break;
		case 25:
			GameManager.instance.submitGoogleAnalytics(false, "LevelsPlayed", "25", numOfSession.ToString(), 1);
			GameManager.instance.submitFirebaseEvent("LevelsPlayed 25", numOfSession.ToString(), "1");
			GameManager.instance.submitUnityAnalyticsEvent("LevelsPlayed 25", numOfSession.ToString(), "1");
			break;
		case 50:
			GameManager.instance.submitGoogleAnalytics(false, "LevelsPlayed", "50", numOfSession.ToString(), 1);
			GameManager.instance.submitFirebaseEvent("LevelsPlayed 50", numOfSession.ToString(), "1");
			GameManager.instance.submitUnityAnalyticsEvent("LevelsPlayed 50", numOfSession.ToString(), "1");
			break;
		case 100:
			GameManager.instance.submitGoogleAnalytics(false, "LevelsPlayed", "100", numOfSession.ToString(), 1);
			GameManager.instance.submitFirebaseEvent("LevelsPlayed 100", numOfSession.ToString(), "1");
			GameManager.instance.submitUnityAnalyticsEvent("LevelsPlayed 100", numOfSession.ToString(), "1");
			break;
		}
	}
	/// <summary>
	/// Stored only; it returns to 0 when setLastConnectionDate detects a new day.
	/// </summary>
	public void incrementNumberOfBoardsPlayedToday() { numOfBoardsPlayedToday++; ZPlayerPrefs.SetInt("player_numberOfBoardsPlayedToday", numOfBoardsPlayedToday);}

	/// <summary>
	/// Callers may write any value, including -1 to mark a non-paying player again.
	/// </summary>
	public void setSessionSincePaid(int a) { sessionSincePaid = a; ZPlayerPrefs.SetInt("player_sessionSincePaid", a); }
	/// <summary>
	/// Sets the count directly without touching sessionSincePaid or lastPurchaseDate, unlike
	/// incrementNumberOfPurchases.
	/// </summary>
	public void setNumberOfPurchases(int a) 
	{ 
		numOfPurchases = a; ZPlayerPrefs.SetInt("player_numberOfPurchases", a);

		GameManager.instance.submitFirebaseProperty("numOfPurchases", numOfPurchases.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfPurchases", numOfPurchases);
	}
	/// <summary>
	/// A purchase adds one, sets sessionSincePaid to 0 and lastPurchaseDate to the current UTC
	/// time. For example, a first purchase turns a count of 0 and a sentinel of -1 into 1 and 0,
	/// and the next load raises the 0 to 1.
	/// </summary>
	public void incrementNumberOfPurchases() 
	{ 
		numOfPurchases++; ZPlayerPrefs.SetInt("player_numberOfPurchases", numOfPurchases);
		resetSessionSincePaid();
		resetLastPurchaseDate();

		GameManager.instance.submitFirebaseProperty("numOfPurchases", numOfPurchases.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfPurchases", numOfPurchases);
	}
	/// <summary>
	/// Direct write of the pack count, used for a new player and by the load fallback.
	/// </summary>
	public void setNumberOfPacksUnlocked(int a) 
	{
		numOfPacksUnlocked = a; ZPlayerPrefs.SetInt("player_numberOfPacksUnlocked", a);

		GameManager.instance.submitFirebaseProperty("numOfPacksUnlocked", numOfPacksUnlocked.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfPacksUnlocked", numOfPacksUnlocked);
	}
	/// <summary>
	/// Adds exactly one pack, stores it and submits the new total to both analytics services.
	/// </summary>
	public void incrementNumberOfPacksUnlocked()
	{
		numOfPacksUnlocked++; ZPlayerPrefs.SetInt("player_numberOfPacksUnlocked", numOfPacksUnlocked);

		GameManager.instance.submitFirebaseProperty("numOfPacksUnlocked", numOfPacksUnlocked.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfPacksUnlocked", numOfPacksUnlocked);
	}
	/// <summary>
	/// Direct write of the power-up count with the same storage and analytics submission as the
	/// increment below.
	/// </summary>
	public void setNumberOfPowerUpsUsed(int a) 
	{ 
		numOfPowerUpsUsed = a; ZPlayerPrefs.SetInt("player_numberOfPowerUpsUsed", a);

		GameManager.instance.submitFirebaseProperty("numOfPowerUpsUsed", numOfPowerUpsUsed.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfPowerUpsUsed", numOfPowerUpsUsed);
	}
	/// <summary>
	/// Adds exactly one power-up use and submits the new total.
	/// </summary>
	public void incrementNumberOfPowerUpsUsed() 
	{ 
		numOfPowerUpsUsed++; ZPlayerPrefs.SetInt("player_numberOfPowerUpsUsed", numOfPowerUpsUsed);

		GameManager.instance.submitFirebaseProperty("numOfPowerUpsUsed", numOfPowerUpsUsed.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfPowerUpsUsed", numOfPowerUpsUsed);
	}
	/// <summary>
	/// Stored with the invariant culture in the same 14-digit pattern that initPlayer parses with
	/// ParseExact.
	/// </summary>
	public void setLastPurchaseDate(DateTime a) 
	{ 
		lastPurchaseDate = a; ZPlayerPrefs.SetString("player_lastPurchaseDate", a.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));

		GameManager.instance.submitFirebaseProperty("lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss"));
		GameManager.instance.submitUnityAnalyticsProperty("lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss"));
	}

	/// <summary>
	/// Tutorial setters are one-way: each marks its tutorial completed and stores 1, and no method
	/// here clears one.
	/// </summary>
	public void setTutorialMainMenuCompleted() { tutorialMainMenuCompleted = true; ZPlayerPrefs.SetInt("player_tutorialMainMenuCompleted", 1); }
	public void setTutorialMainMenuQuestsCompleted() { tutorialMainMenuQuestsCompleted = true; ZPlayerPrefs.SetInt("player_tutorialMainMenuQuestsCompleted", 1); }
	public void setTutorialMainMenuAdsCompleted() { tutorialMainMenuAdsCompleted = true; ZPlayerPrefs.SetInt("player_tutorialMainMenuAdsCompleted", 1); }
	public void setTutorialMainMenuQuickPlay() { tutorialMainMenuQuickPlayCompleted = true; ZPlayerPrefs.SetInt("player_tutorialMainMenuQuickPlayCompleted", 1); }
	public void setTutorialBoardArcade() { tutorialBoardArcadeCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardArcadeCompleted", 1); }
	public void setTutorialBoardDoubleLetters() { tutorialBoardDoubleLettersCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardDoubleLettersCompleted", 1); }
	public void setTutorialBoardHoles() { tutorialBoardHolesCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardHolesCompleted", 1); }
	public void setTutorialBoardGhost() { tutorialBoardGhostCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardGhostCompleted", 1); }
	public void setTutorialBoardHiddenLetters() { tutorialBoardHiddenLettersCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardHiddenLettersCompleted", 1); }
	public void setTutorialBoardHiddenWord() { tutorialBoardHiddenWordCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardHiddenWordCompleted", 1); }
	public void setTutorialBoardNormal1() { tutorialBoardNormal1Completed = true; ZPlayerPrefs.SetInt("player_tutorialBoardNormal1Completed", 1); }
	public void setTutorialBoardNormal2() { tutorialBoardNormal2Completed = true; ZPlayerPrefs.SetInt("player_tutorialBoardNormal2Completed", 1); }
	public void setTutorialBoardNormal3() { tutorialBoardNormal3Completed = true; ZPlayerPrefs.SetInt("player_tutorialBoardNormal3Completed", 1); }
	public void setTutorialBoardPowerUps() { tutorialBoardPowerUpsCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardPowerUpsCompleted", 1); }
	public void setTutorialBoardRush() { tutorialBoardRushCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardRushCompleted", 1); }
	public void setTutorialBoardShuffle() { tutorialBoardShuffleCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardShuffleCompleted", 1); }
	public void setTutorialBoardStaplers() { tutorialBoardStaplersCompleted = true; ZPlayerPrefs.SetInt("player_tutorialBoardStaplersCompleted", 1); }

	/// <summary>
	/// Stores the roulette day as given, with no range check.
	/// </summary>
	public void setRouletteDailyDay(int a) { rouletteDailyDay = a; ZPlayerPrefs.SetInt("player_rouletteDailyDay", rouletteDailyDay);}
	/// <summary>
	/// Adds the given amount rather than one; for example, day 3 with an argument of 1 becomes 4,
	/// and a negative argument lowers it.
	/// </summary>
	public void incrementRouletteDailyDay(int a){ rouletteDailyDay += a; ZPlayerPrefs.SetInt("player_rouletteDailyDay", rouletteDailyDay);}

	/// <summary>
	/// Stored as text in the 14-digit pattern so initPlayer can parse it back.
	/// </summary>
	public void setRouletteDailyLastDay(DateTime a) { rouletteDailyLastDay = a; ZPlayerPrefs.SetString("player_rouletteDailyLastDay", rouletteDailyLastDay.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));}
	/// <summary>
	/// Same as passing MinValue to setRouletteDailyLastDay: both the field and the stored text go
	/// back to the empty value.
	/// </summary>
	public void resetRouletteDailyLastDay() { rouletteDailyLastDay = DateTime.MinValue; ZPlayerPrefs.SetString("player_rouletteDailyLastDay", rouletteDailyLastDay.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));}

	/// <summary>
	/// The flag is persisted as 1 or 0, matching the load rule where only 1 reads as true.
	/// </summary>
	public void setRateUsPopUpCompleted(bool a) { rateUsPopUpCompleted = a; if(a) ZPlayerPrefs.SetInt("player_rateUsPopUpCompleted", 1); else ZPlayerPrefs.SetInt("player_rateUsPopUpCompleted", 0);}

	//Called by player to indicate current connection
	//Only calling it for first time when player info is loaded
	public void setUpLastConnectionDate(DateTime currentConnection)
	{
		// Overwrites the last connection with no new-day check, so no daily counter is reset;
		// initPlayer calls it right before setLastConnectionDate to set the day baseline.
		lastConnectionDate = currentConnection;
		ZPlayerPrefs.SetString("player_lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));

		GameManager.instance.submitFirebaseProperty("lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss"));
		GameManager.instance.submitUnityAnalyticsProperty("lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss"));
	}

	/// <summary>
	/// Memory only; the flag is not saved and initPlayer clears it.
	/// </summary>
	public void setSingleItemSaleShown(bool a) { singleItemSaleShown = a; }

	/// <summary>
	/// Opts the player out of static ads and stores 0; it has no analytics submission.
	/// </summary>
	public void setAvoidStaticAds() { staticAds = false; ZPlayerPrefs.SetInt("player_staticAds", 0); }
	/// <summary>
	/// Adds the given amount, not one, then stores and submits the new total.
	/// </summary>
	public void incrementStaticAdsWatched(int a) 
	{
		staticAdsWatched+=a; ZPlayerPrefs.SetInt("player_staticAdsWatched", staticAdsWatched);

		GameManager.instance.submitFirebaseProperty("staticAdsWatched", staticAdsWatched.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("staticAdsWatched", staticAdsWatched);
	}
	/// <summary>
	/// Adds the given number of clicks, then stores and submits the total.
	/// </summary>
	public void incrementStaticAdsClicked(int a) 
	{
		staticAdsClicked+=a; ZPlayerPrefs.SetInt("player_staticAdsClicked", staticAdsClicked);

		GameManager.instance.submitFirebaseProperty("staticAdsClicked", staticAdsClicked.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("staticAdsClicked", staticAdsClicked);
	}

	/// <summary>
	/// Opts out of video ads and stores 0; no method here reverses it.
	/// </summary>
	public void setAvoidVideoAds() { videoAds = false; ZPlayerPrefs.SetInt("player_videoAds", 0); }
	/// <summary>
	/// Adds the given number of views to the lifetime total, then stores and submits it.
	/// </summary>
	public void incrementVideoAdsWatched(int a) 
	{
		videoAdsWatched+=a; ZPlayerPrefs.SetInt("player_videoAdsWatched", videoAdsWatched);

		GameManager.instance.submitFirebaseProperty("videoAdsWatched", videoAdsWatched.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("videoAdsWatched", videoAdsWatched);
	}
	/// <summary>
	/// Adds the given number of clicks to the lifetime total, then stores and submits it.
	/// </summary>
	public void incrementVideoAdsClicked(int a) 
	{
		videoAdsClicked+=a; ZPlayerPrefs.SetInt("player_videoAdsClicked", videoAdsClicked);

		GameManager.instance.submitFirebaseProperty("videoAdsClicked", videoAdsClicked.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("videoAdsClicked", videoAdsClicked);
	}

	/// <summary>
	/// Direct setters for the per-day video counters: each stores its value and sends nothing to
	/// analytics.
	/// </summary>
	public void setVideoAdsHardCurrencyShownToday(int a) { videoAdsHardCurrencyShownToday = a; ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", a); }
	public void setVideoAdsPowerUpShownToday(int a) { videoAdsPowerUpShownToday = a; ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", a); }
	public void setVideoAdsHiddenWordShownToday(int a) { videoAdsHiddenWordShownToday = a; ZPlayerPrefs.SetInt("player_videoAdsHiddenWordShownToday", a); }
	public void setVideoAdsContinueShownToday(int a) { videoAdsContinueShownToday = a; ZPlayerPrefs.SetInt("player_videoAdsContinueShownToday", a); }

	/// <summary>
	/// Increment by the given amount and store; setLastConnectionDate sets them back to 0 on a new
	/// day.
	/// </summary>
	public void incrementVideoAdsHardCurrencyShownToday(int a) { videoAdsHardCurrencyShownToday+=a; ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", videoAdsHardCurrencyShownToday); }
	public void incrementVideoAdsPowerUpShownToday(int a) { videoAdsPowerUpShownToday+=a; ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", videoAdsPowerUpShownToday); }
	public void incrementVideoAdsHiddenWordShownToday(int a) { videoAdsHiddenWordShownToday+=a; ZPlayerPrefs.SetInt("player_videoAdsHiddenWordShownToday", videoAdsHiddenWordShownToday); }
	public void incrementVideoAdsContinueShownToday(int a) { videoAdsContinueShownToday+=a; ZPlayerPrefs.SetInt("player_videoAdsContinueShownToday", videoAdsContinueShownToday); }

	//Called by player it is used to indicate last player connection
	//When a new day has started the daily counters are reset
	public void setLastConnectionDate(DateTime currentConnection)
	{
		//Check if difference between currentDate and lastDate
		DateTime endOfLastConnectionDay = new DateTime(lastConnectionDate.Year, lastConnectionDate.Month, lastConnectionDate.Day, 23, 59, 59);
		// A new day means strictly later than 23:59:59 of the stored connection's day. For
		// example, stored 10:00 on one day and current 00:30 the next day gives a positive
		// difference, so the counters reset; current 18:00 the same day gives a negative one, so
		// nothing resets. MinValue as the stored date puts the boundary at the very start of the
		// calendar.
		if((currentConnection - endOfLastConnectionDay).TotalDays > 0)
		{
			//Day - day: Reset ads and other counter(s)

			//Reset video ads limits
			videoAdsHardCurrencyShownToday = 0; ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", videoAdsHardCurrencyShownToday);
			// All four per-day video counters return to 0 in memory and in storage together.
			videoAdsPowerUpShownToday = 0; ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", videoAdsPowerUpShownToday);
			videoAdsHiddenWordShownToday = 0; ZPlayerPrefs.SetInt("player_videoAdsHiddenWordShownToday", videoAdsHiddenWordShownToday);
			videoAdsContinueShownToday = 0; ZPlayerPrefs.SetInt("player_videoAdsContinueShownToday", videoAdsContinueShownToday);

			// The boards-played-today count resets on the same day change as the video counters.
			numOfBoardsPlayedToday = 0; ZPlayerPrefs.SetInt("player_numberOfBoardsPlayedToday", numOfBoardsPlayedToday);
		}

		// A MinValue argument is never stored as the connection date; the previous value is kept,
		// and since MinValue is earlier than any day end, it also never triggers a reset.
		if(currentConnection != DateTime.MinValue)
		{
			lastConnectionDate = currentConnection;
			ZPlayerPrefs.SetString("player_lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
		}

		// Analytics receive the stored connection date even when the argument was MinValue and
		// nothing changed.
		GameManager.instance.submitFirebaseProperty("lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss"));
		GameManager.instance.submitUnityAnalyticsProperty("lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss"));
	}

	/// <summary>
	/// Each scheduled time is stored as 14-digit invariant-culture text so initPlayer can parse it
	/// back with ParseExact.
	/// </summary>
	public void setNextTimeForRateUsPopUp(DateTime a) { nextTimeForRateUsPopUp = a; ZPlayerPrefs.SetString("player_nextTimeForRateUsPopUp", nextTimeForRateUsPopUp.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));}
	public void setNextTimeForSpecialSale(DateTime a) { nextTimeForSpecialSale = a; ZPlayerPrefs.SetString("player_nextTimeForSpecialSale", nextTimeForSpecialSale.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));}
	public void setNextTimeForSpecialPowerUpsSale(DateTime a) { nextTimeForSpecialPowerUpsSale = a; ZPlayerPrefs.SetString("player_nextTimeForSpecialPowerUpsSale", nextTimeForSpecialPowerUpsSale.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));}
	public void setNextTimeForSpecialPresent(DateTime a) { nextTimeForSpecialPresent = a; ZPlayerPrefs.SetString("player_nextTimeForSpecialPresent", nextTimeForSpecialPresent.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));}
	public void setNextTimeForSingleItemSale(DateTime a) { nextTimeForSingleItemSale = a; ZPlayerPrefs.SetString("player_nextTimeForSingleItemSale", nextTimeForSingleItemSale.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));}
	
	//You add/remove "x" amount of currency
	public void addHardCurrency(int value) 
	{ 
		// Adds the value to the balance, stores it and submits it; a negative value lowers the
		// balance and is not rejected.
		hardCurrencyBalance += value; ZPlayerPrefs.SetInt("player_hardCurrencyBalance", hardCurrencyBalance);

		GameManager.instance.submitFirebaseProperty("hardCurrencyBalance", hardCurrencyBalance.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("hardCurrencyBalance", hardCurrencyBalance);
	}
	public void removeHardCurrency(int value) 
	{ 
		// Subtracts without a check, so removing more than the balance leaves a negative number in
		// memory and in storage.
		hardCurrencyBalance -= value; ZPlayerPrefs.SetInt("player_hardCurrencyBalance", hardCurrencyBalance);

		GameManager.instance.submitFirebaseProperty("hardCurrencyBalance", hardCurrencyBalance.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("hardCurrencyBalance", hardCurrencyBalance);
	}
	
	/// <summary>
	/// Soft currency gain, stored and submitted to both analytics services.
	/// </summary>
	public void addSoftCurrency(int value) 
	{
		softCurrencyBalance += value; ZPlayerPrefs.SetInt("player_softCurrencyBalance", softCurrencyBalance);

		GameManager.instance.submitFirebaseProperty("softCurrencyBalance", softCurrencyBalance.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("softCurrencyBalance", softCurrencyBalance);
	}
	/// <summary>
	/// Subtracts with no floor; only the initPlayer fallback clamps soft currency at zero.
	/// </summary>
	public void removeSoftCurrency(int value) 
	{ 
		softCurrencyBalance -= value; ZPlayerPrefs.SetInt("player_softCurrencyBalance", softCurrencyBalance);

		GameManager.instance.submitFirebaseProperty("softCurrencyBalance", softCurrencyBalance.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("softCurrencyBalance", softCurrencyBalance);
	}

	//At creation new session is 1
	//At initial load, info is not harvested and no changes
	//At load, load data is harvested, session is incremented
	private void increaseNumberOfSession()
	{
		// Called only from the saved-player path of initPlayer, after the stored count is read, so
		// each load adds exactly one session.
		numOfSession++; ZPlayerPrefs.SetInt("player_numberOfSession", numOfSession);

		GameManager.instance.submitFirebaseProperty("numOfSession", numOfSession.ToString());
		GameManager.instance.submitUnityAnalyticsProperty("numOfSession", numOfSession);
	}

	private void increaseSessionSincePaid()
	{
		// Called only from initPlayer when sessionSincePaid is above -1, so a non-paying player
		// stays at the sentinel.
		sessionSincePaid++; ZPlayerPrefs.SetInt("player_sessionSincePaid", sessionSincePaid);
	}

	private void resetSessionSincePaid()
	{
		// Zero marks the session in which the latest purchase happened; the next load moves it to
		// 1.
		sessionSincePaid = 0; ZPlayerPrefs.SetInt("player_sessionSincePaid", sessionSincePaid);
	}

	private void resetLastPurchaseDate()
	{
		// Uses UTC, the same clock used for the connection dates, and stores it in the pattern
		// that initPlayer parses.
		lastPurchaseDate = DateTime.UtcNow;
		ZPlayerPrefs.SetString("player_lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));

		GameManager.instance.submitFirebaseProperty("lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss"));
		GameManager.instance.submitUnityAnalyticsProperty("lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss"));
	}
}
