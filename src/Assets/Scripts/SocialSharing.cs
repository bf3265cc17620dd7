/*
 * Builds share posts for a completed level, an unlocked shape or a completed quest, on Facebook or
 * Twitter. Each post starts from a localized template whose %X% and %Y% placeholders are filled
 * with values from GameManager, and the localized website text is appended. The Facebook methods
 * pass a title, the text and a hosted image chosen for the event to FB.ShareLink, with no
 * callback. The Twitter methods open Twitter's tweet-intent page in the browser with the
 * URL-escaped text as a query parameter.
 */
using UnityEngine;
using Facebook.Unity;


public class SocialSharing {

	/// <summary>
	/// Base of the tweet-intent URL; the Twitter methods append their query parameters to it.
	/// </summary>
	private const string Address = "http://twitter.com/intent/tweet";

	public SocialSharing() {


	}

	public void FacebookShareLevelScore() {

		Level levelInformation = GameManager.instance.levelGetCurrentLevelInformation ();

		string title,description;

		//Title
		title = GameManager.instance.localeGetTextByKey ("txt_share_level_complete_title");
		//Description
		description = GameManager.instance.localeGetTextByKey ("txt_share_level_complete_body");
		// Level IDs hold the pack in the thousands and a zero-based index below: ID 2004 gives %X%
		// = 5 and the pack title key "txt_pack_title_002".
		description = description.Replace("%X%",((levelInformation.getLevelID() % 1000) + 1).ToString());
		description = description.Replace("%Y%",GameManager.instance.localeGetTextByKey ("txt_pack_title_" + (levelInformation.getLevelID() / 1000).ToString("000")));
		//Website
		string webSite = GameManager.instance.localeGetTextByKey ("txt_share_description");
		//Image
		string refLink = string.Empty;
		// The image depends on the board type; any type not listed gets the normal image.
		switch (levelInformation.getTypeBoard ()) {
		case Level.LevelType.shuffle:
			refLink = "http://game-studio.example/sharing_images/level_complete_shuffle.jpg";
			break;
		case Level.LevelType.ghost:
			refLink = "http://game-studio.example/sharing_images/level_complete_ghost.jpg";
			break;
		case Level.LevelType.arcade:
			refLink = "http://game-studio.example/sharing_images/level_complete_arcade.jpg";
			break;
		case Level.LevelType.rush:
			refLink = "http://game-studio.example/sharing_images/level_complete_rush.jpg";
			break;
		default:
			refLink = "http://game-studio.example/sharing_images/level_complete_normal.jpg";
			break;
		}

		System.Uri refImage = new System.Uri (refLink);

		// No content URL or callback is passed, so whether the share succeeds is not observed
		// here.
		FB.ShareLink (
			contentTitle: title,
			contentURL: null,
			contentDescription: description + " " + webSite,
			photoURL: refImage,
			callback: null 
		);

	}

	public void FacebookShareShapeUnlocked() {

		string title = GameManager.instance.localeGetTextByKey ("txt_share_shape_unlocked_title");

		string description = GameManager.instance.localeGetTextByKey ("txt_share_shape_unlocked_body");
		// The shape ID of the current level's pack is inserted with every "000" substring removed.
		description = description.Replace("%X%",GameManager.instance.packGetPackShapeID (GameManager.instance.levelGetCurrentLevelID () / 1000).Replace("000",string.Empty));
		string link = GameManager.instance.localeGetTextByKey ("txt_share_description");

		string refLink = "http://game-studio.example/sharing_images/shape_unlocked.jpg";
		System.Uri refImage = new System.Uri (refLink);

		FB.ShareLink (
			contentTitle: title,
			contentURL: null,
			contentDescription: description + " " + link,
			photoURL: refImage,
			callback: null 
		);

	}

	public void FacebookShareQuestCompleted(Quest questToShare) {

		string title = GameManager.instance.localeGetTextByKey ("txt_share_quest_unlocked_title");

		string description = GameManager.instance.localeGetTextByKey ("txt_share_quest_unlocked_body");
		// The quest's position is inserted as is.
		description = description.Replace("%X%",questToShare.getPosition().ToString());
		string link = GameManager.instance.localeGetTextByKey ("txt_share_description");

		string refLink = "http://game-studio.example/sharing_images/quest_completed.jpg";
		System.Uri refImage = new System.Uri(refLink);

		FB.ShareLink (
			contentTitle: title,
			contentURL: null,
			contentDescription: description + " " + link,
			photoURL: refImage,
			callback: null 
		);

	}


	public void TwitterShareLevelScore() {

		Level levelInformation = GameManager.instance.levelGetCurrentLevelInformation ();

		string text;

		//Description
		text = GameManager.instance.localeGetTextByKey ("txt_share_level_complete_body");
		text = text.Replace("%X%",((levelInformation.getLevelID() % 1000) + 1).ToString());

		string packTitle = GameManager.instance.localeGetTextByKey ("txt_pack_title_" + (levelInformation.getLevelID() / 1000).ToString("000"));
		// Unlike the Facebook version, the pack title is cut to its first 15 characters before it
		// goes into the tweet.
		if (packTitle.Length > 15) {
			packTitle = packTitle.Substring (0, 15);
		}

		text = text.Replace("%Y%",packTitle);
		//Website
		string webSite = GameManager.instance.localeGetTextByKey ("txt_share_description");

		// Text and website are escaped together as one parameter; the url and related parameters
		// each carry an escaped tab.
		Application.OpenURL (Address +
			"?text=" + WWW.EscapeURL (text + " " + webSite) +	
			"&url=" + WWW.EscapeURL("\t") +
			"&related=" + WWW.EscapeURL("\t"));

	}

	public void TwitterShareShapeUnlocked() {

		string text = GameManager.instance.localeGetTextByKey ("txt_share_shape_unlocked_body");
		string link = GameManager.instance.localeGetTextByKey ("txt_share_description");
		// Same shape-ID substitution as FacebookShareShapeUnlocked, read from the current level.
		text = text.Replace("%X%",GameManager.instance.packGetPackShapeID (GameManager.instance.levelGetCurrentLevelID () / 1000).Replace("000",string.Empty));

		Application.OpenURL (Address +
			"?text=" + WWW.EscapeURL (text + " " + link) +	
			"&url=" + WWW.EscapeURL("\t") +
			"&related=" + WWW.EscapeURL("\t"));

	}

	public void TwitterShareQuestCompleted(Quest questToShare) {

		string text = GameManager.instance.localeGetTextByKey ("txt_share_quest_unlocked_body");
		text = text.Replace("%X%",questToShare.getPosition().ToString());
		string link = GameManager.instance.localeGetTextByKey ("txt_share_description");

		// Same URL layout as the other Twitter shares.
		Application.OpenURL (Address +
			"?text=" + WWW.EscapeURL (text + " " + link) +	
			"&url=" + WWW.EscapeURL("\t") +
			"&related=" + WWW.EscapeURL("\t"));

	}


}
