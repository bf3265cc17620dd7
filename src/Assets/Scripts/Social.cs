using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Facebook.Unity;

/// <summary>
/// Wraps Unity's social API, Google Play Games activation and Facebook SDK init behind one object.
/// </summary>
public class Social {

	// This flag indicates if service is available on the current platform
	private bool isAvailable;

	// This flag indicates if current user is authenticated by the service
	private bool isAuthenticated;

	// Flag to goarntee that we will recover only one time the player achievoements
	private bool achievementsLoaded;

	//Needed to avoid CoRoutine before starting social
	private bool initialCoroutineReady;

	/// <summary>
	/// achievementsLoaded is not set here and starts at the C# default, false.
	/// </summary>
	public Social() {
		this.isAvailable = false;
		this.isAuthenticated = false;
		this.initialCoroutineReady = false;
	}




	/// <summary>
	/// The coroutine does not finish until initialCoroutineReady is set by an authentication
	/// callback or by OnPlayerDisconnected. It polls every half second.
	/// </summary>
	public IEnumerator setSocial() {

		GameManager.instance.debugEvents ("Entramos en social");

		this.facebookInit();

		if (IsPlayServicesAvailable ()) {

			GameManager.instance.submitGoogleAnalytics (false, "GameServices", "Google", "Enabled", 1);



			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build ();
			PlayGamesPlatform.InitializeInstance (config);
			PlayGamesPlatform.DebugLogEnabled = false;
			PlayGamesPlatform.Activate();
		} else 	{

			GameManager.instance.submitGoogleAnalytics (false, "GameServices", "Google", "Disabled", 1);

			// When Play Services is unsupported, the player is marked disconnected, which already
			// releases the wait loop. Login is still attempted below.
			this.OnPlayerDisconnected();
		}

		this.loginToSocialService ();

		while (this.initialCoroutineReady == false) {
			GameManager.instance.debugEvents ("Social: Coroutine yield");
			yield return new WaitForSeconds (0.5f);	
		}
	}



	//
	// Login / Logout
	//
	public void loginToSocialService() {

		// Two authentications run. Either callback sets initialCoroutineReady, so the coroutine
		// continues after whichever answers first.
		UnityEngine.Social.localUser.Authenticate(this.OnPlayerConnected);

		Action<bool> callback = success => {
			this.initialCoroutineReady = true;
		};

		// This callback ignores the result. It only releases the wait loop; authentication state
		// comes from OnPlayerConnected.
		PlayGamesPlatform.Instance.Authenticate(callback, true);

	}

	public void loginToSocialServiceFailed(string message) {
		this.OnPlayerDisconnected();
	}

	public void signOutFromService() {
	}

	/** 
	 * This function is called when Game Center tries to authenticate palyer
	**/
	private void OnPlayerConnected(bool success) {

		// Set before anything else so the coroutine is released on both success and failure.
		this.initialCoroutineReady = true;

		GameManager.instance.debugEvents("Social: Sign-In with result " + success);

		this.isAuthenticated = success;

		// If current user is authenticated recover information
		if (this.isAuthenticated == true) {
			GameManager.instance.debugEvents ("Social: Local User Details : " + UnityEngine.Social.localUser.id);

			// The stored ID is overwritten only for a new player or when none is stored yet.
			if (GameManager.instance.playerIsNewPlayer () == true || ZPlayerPrefs.GetString ("player_gameCenterID") == string.Empty)
				ZPlayerPrefs.SetString ("player_gameCenterID", UnityEngine.Social.localUser.id);

			UnityEngine.Social.LoadAchievements (this.OnAchievementsInfoLoaded);
		}
		else {
			this.OnPlayerDisconnected();
			return;
		}

		// isAvailable becomes true only after a successful sign-in. The failure branch returns
		// before reaching here.
		this.isAvailable = true;
	}

	/** 
	 * This function is called when game center denied the authentication.
	**/
	private void OnPlayerDisconnected() {
		this.initialCoroutineReady = true;
		this.isAuthenticated = false;
		// The auxiliary achievement lists are set up on every path: failed sign-in, empty platform
		// list and loaded list.
		GameManager.instance.achievementsSetUpAuxiliarLists ();
		GameManager.instance.debugEvents("Social: Sign-In Failed with error");
	}


	//
	// Game services
	//

	//
	// NOTE: Load achievement information
	//

	private void OnAchievementsInfoLoaded(IAchievement[] achievementsFromGamesPlatform) {

		//Double check to not recover the information more than once
		if (this.achievementsLoaded == true)
			return;

		//If there is no information from the platform return
		if (achievementsFromGamesPlatform.Length <= 0) {
			// An empty list does not set achievementsLoaded, so a later callback can still load
			// achievements.
			GameManager.instance.achievementsSetUpAuxiliarLists ();
			return;
		}
		
		List<AchievementLocal> socialAchievements = new List<AchievementLocal>();
		//Go through each achievement id reported from the platform and ccreat the local ones
		foreach (IAchievement achievement in achievementsFromGamesPlatform) {

			AchievementLocal localAchievement = new AchievementLocal();

			//Primary Key
			localAchievement.AchievementSKU = achievement.id;
			// The platform reports percentCompleted as a double; it is narrowed to float for local
			// storage.
			localAchievement.PercentageCompleted = (float)achievement.percentCompleted;

			//Unlocked is an INT local SQlite doesn't have bool type.
			if (achievement.completed == true)
				localAchievement.Unlocked = 1;
			
			GameManager.instance.debugEvents ("Social: Achievements: SKU " + achievement.id + "  Current progress: " + achievement.percentCompleted);
			socialAchievements.Add (localAchievement);
		}

		// Set before processing so a second callback returns early even while this one is still
		// running.
		this.achievementsLoaded = true;
		GameManager.instance.achievementsProcessAchievementsFromGameService(socialAchievements);

		GameManager.instance.achievementsSetUpAuxiliarLists ();
	}

	private void OnLeaderboardInfoLoaded() {

	}

	//
	//Interface local
	//
	public bool isServiceAvailable() {
		return this.isAvailable;
	}

	public bool isUserAuthenticated() {
		return this.isAuthenticated;
	}

	public void reportAchievementProgress(string achievementSKU, float percentageCompleted) {

		GameManager.instance.debugEvents ("Social: Reporting progress " + percentageCompleted + " to achievement " + achievementSKU);
		UnityEngine.Social.ReportProgress (achievementSKU, percentageCompleted, OnAchievementReported);
	}

	public void showAchievementsUI() {
		GameManager.instance.debugEvents ("Social: Sending request to show achievements view.");
		UnityEngine.Social.ShowAchievementsUI ();
	}

	// This function gets called when the report progress operation is done
	public void OnAchievementReported(bool success) {
		if (success)
			GameManager.instance.debugEvents ("Social: Success on reporting achievement");
		else
			GameManager.instance.debugEvents ("Social: Fail on reporting achievement");
	}


	public void reportLeaderboardScore(string leaderboardID, int score) {
		GameManager.instance.debugEvents ("Social: Reporting score " + score + " to leaderboard " + leaderboardID);
		UnityEngine.Social.ReportScore (score, leaderboardID, this.OnLeaderboardReported);
	}

	public void showLeaderboardUI() {
		GameManager.instance.debugEvents ("Social: Sending request to show leaderboards view.");
		UnityEngine.Social.ShowLeaderboardUI ();
	}

	// This function gets called when the report progress operation is done
	public void OnLeaderboardReported(bool success) {
		if (success)
			GameManager.instance.debugEvents ("Social: Success on reporting leaderboards");
		else
			GameManager.instance.debugEvents ("Social: Fail on reporting leaderboards");
	}

	private void facebookInit() {

		if (FB.IsInitialized == false) {
			// Initialize the Facebook SDK
			try {
				// A thrown init error is only logged; the rest of social setup continues without
				// Facebook.
				FB.Init (this.FBInitCallback, this.FBOnHideUnity);
			}
			catch  {
			
				GameManager.instance.debugEvents ("Social: Failed to init FB");
			}

		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp ();
		}
	}

	private void FBInitCallback () {

		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
			FB.LogAppEvent (
				AppEventName.ActivatedApp
			);
		} else {
			GameManager.instance.debugEvents ("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// Pauses the game while Facebook covers it and resumes at scale 1, not at any earlier time
	/// scale.
	/// </summary>
	private void FBOnHideUnity (bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}


	private bool IsPlayServicesAvailable()
	{
		return GooglePlayGames.OurUtils.PlatformUtils.Supported;
	}




}
