/*
 * Keeps the player's progress for the current language in memory and writes each change to
 * ZPlayerPrefs as semicolon-separated strings. The progress covers levels with best time and
 * completion, unlocked packs, unlocked shapes, and quest state. Levels are grouped by
 * levelID/1000, which serves as the pack ID (level 12034 falls under pack 12), while packs are
 * stored as two-digit strings such as "12". Load order matters: loading packs reads the level
 * buckets, and loading shapes reads both packs and levels, so levels must come first, then packs,
 * then shapes. The Temporaries region rewrites older key layouts into the current ones.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using Fabric.Crashlytics;

/// <summary>
/// Here are stored the progress of the player
/// </summary>
public class Progression{

	/// <summary>
	/// One stored level result, keyed in prefs as "progression_&lt;language&gt;_&lt;5-digit
	/// levelID&gt;".
	/// </summary>
	private class progressionLevel{
		
		public int levelID;
		public int bestTime;
		public bool levelComplete;

		public progressionLevel(int lev, int time, bool levelCompleteParam){
			this.levelID = lev;
			this.bestTime = time;
			this.levelComplete = levelCompleteParam;
		}

		/// <summary>
		/// Produces the three fields the loaders read back at indices 0 to 2, e.g. level 12034,
		/// time 57, complete gives "12034;57;1".
		/// </summary>
		public string saveToString(){
			return this.levelID.ToString ("00000") + ";" + this.bestTime.ToString () + ";" + (Convert.ToInt32(this.levelComplete)).ToString ();
		}
	}

	/// <summary>
	/// Unlocked packs as two-digit strings, matched by exact string equality, so "3" and "03" are
	/// different entries.
	/// </summary>
	private List<string> packs;
	/// <summary>
	/// Key is levelID/1000 and the value is that pack's level records; every lookup scans the list
	/// linearly for the level ID.
	/// </summary>
	private Dictionary<int, List<progressionLevel>> levels;
	/// <summary>
	/// Unlocked shape IDs in insertion order, mirrored in "progressionShapesList_&lt;language&gt;".
	/// </summary>
	private List<string> shapes;

	/// <summary>
	/// One quest's state, stored under "progression_quests_&lt;5-digit questID&gt;" with no
	/// language in the key, so it is shared across languages.
	/// </summary>
	private class progressionQuest{
		
		public int questID;
		public int progress;
		public DateTime dateUnlock;
		public bool progressCompleted;
		public bool rewardClaimed;

		public progressionQuest(int questIDParam, int progressParam, string dateUnlockParam, bool progressCompletedParam, bool rewardClaimedParam){
			this.questID = questIDParam;
			this.progress = progressParam;
			// Reads the 14-digit timestamp with the same format and invariant culture that
			// saveToString writes, so a saved date round-trips at one-second precision.
			this.dateUnlock = DateTime.ParseExact (dateUnlockParam, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
			this.progressCompleted = progressCompletedParam;
			this.rewardClaimed = rewardClaimedParam;
		}

		public string saveToString(){
			// Field order is questID;progress;timestamp;completed;claimed, which matches indices 0
			// to 4 in loadQuestsProgressionFromPlayerPrefs.
			return this.questID.ToString ("00000") + ";" + this.progress.ToString () + ";" + this.dateUnlock.ToString ("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ";" + (Convert.ToInt32(this.progressCompleted)).ToString () + ";" + (Convert.ToInt32(this.rewardClaimed)).ToString ();
		}
	}
	/// <summary>
	/// addQuestToProgression updates a matching questID in place instead of appending a second
	/// entry.
	/// </summary>
	private List<progressionQuest> quests;

	/// <summary>
	/// Every collection starts empty, and nothing is read from prefs until the load methods run.
	/// </summary>
	public Progression(){
		this.packs = new List<string> ();
		this.levels = new Dictionary<int, List<progressionLevel>> ();
		this.shapes = new List<string> ();
		this.quests = new List<progressionQuest> ();
	}

	#region load
	/// <summary>
	/// Goes through every level of every pack known to GameManager. It parses the stored
	/// "id;time;flag" record for each level that has a key and files it under levelID/1000. Prefs
	/// entries for levels outside those packs are never read. A record with fewer than three fields
	/// is reported and skipped. Nothing checks for duplicates, so a second call appends every
	/// record again.
	/// </summary>
	public void loadLevelsProgressionFromPlayerPrefs(){
		string language = GameManager.instance.settingGetLanguage();
		foreach(Pack pack in GameManager.instance.packGetPacks()){
			foreach(Level level in pack.getLevels()){
				if(level!=null){
					if(ZPlayerPrefs.HasKey("progression_"+language+"_"+ level.getLevelID().ToString("00000"))){
						string[] progressionData = ZPlayerPrefs.GetString("progression_"+language+"_"+ level.getLevelID().ToString("00000")).Split(new char[]{';'});
						try {
							progressionLevel progLevel = new progressionLevel(int.Parse(progressionData[0]),int.Parse(progressionData[1]),int.Parse(progressionData[2]) == 1);
							// The bucket comes from the parsed ID, not from the pack being
							// iterated, so "02005;30;1" lands under key 2.
							if(this.levels.ContainsKey(progLevel.levelID/1000)){
								this.levels[progLevel.levelID/1000].Add(progLevel);
							}else{
								List<progressionLevel> listLevels = new List<progressionLevel>();
								listLevels.Add(progLevel);
								this.levels.Add(progLevel.levelID/1000,listLevels);
							}
						} catch (System.IndexOutOfRangeException) {
							GameManager.instance.debugEvents("Exception when writting progression from prefs: Out of Index");
							Crashlytics.RecordCustomException("progression", "readErrorInLevels", "readErrorInLevels");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the stored pack list. It then adds any pack that has level records but is not listed,
	/// and the add also appends that pack to the stored list. Finally it repairs gaps in the level
	/// records, so levels must already be loaded.
	/// </summary>
	public void loadPacksProgressionFromPlayerPrefs(){
		string language = GameManager.instance.settingGetLanguage ();
		if(ZPlayerPrefs.HasKey("progressionPacksList_"+language)){
			string[] listPacksUnlocked = ZPlayerPrefs.GetString("progressionPacksList_"+language).Split (new char[]{ ';' });
			foreach (string packP in listPacksUnlocked) {
				// A trailing ';' yields an empty last segment, e.g. "01;02;" splits into "01",
				// "02", "".
				if(packP == string.Empty){
					continue;
				}
				if (!this.packs.Contains (packP)) {
					this.packs.Add (packP);
				}
			}
		}
		foreach (int packP in this.levels.Keys) {
			// Bucket keys are formatted like the stored IDs, e.g. key 3 becomes "03", so the
			// Contains check matches.
			if (!this.packs.Contains (packP.ToString ("00"))) {
				this.addPackToProgression (packP.ToString ("00"));
			}
		}
		//verify integrity of levels, if level not here but the level just before is, unlock it
		this.loadVerifyLevelsAndPacks();
	}

	/// <summary>
	/// Walks packs from highest position to lowest. The highest pack with any level record becomes
	/// the starting point, and it and every pack below it are checked level by level, also from
	/// highest position down. In the starting pack, missing levels above the highest stored one
	/// stay missing. Once a stored level is seen, every missing level below it is added as complete
	/// with time 999. Example: levels 1 to 5 with only level 3 stored: 5 and 4 are untouched, and 2
	/// and 1 are filled in. In lower packs, every missing level is filled.
	/// </summary>
	private void loadVerifyLevelsAndPacks(){
		List<Pack> packs = GameManager.instance.packGetPacks ();
		packs.Sort (delegate(Pack x, Pack y){
			return	x.getPosition().CompareTo(y.getPosition());
		});
		// Sorting ascending and then reversing gives descending position order.
		packs.Reverse ();
		string language = GameManager.instance.settingGetLanguage();
		int lastPackWithProgressID = -1;
		foreach (Pack pack in packs) {
			// Only the first pack found with records sets the start, because the -1 check stops
			// later packs from replacing it.
			if(this.levels.ContainsKey (pack.getPackID ()) && lastPackWithProgressID == -1){
				lastPackWithProgressID = pack.getPackID ();
			}
			if (lastPackWithProgressID != -1) {
				List<Level> levels = pack.getLevels ();
				levels.Sort (delegate(Level x, Level y) {
					return x.getPosition().CompareTo(y.getPosition());
				});
				levels.Reverse ();
				bool unlockLevel = true;
				if (lastPackWithProgressID == pack.getPackID ()) {
					//we need to prevent the previous pack from being checked. So if we have more than one pack here, it means there is a bug in progression.
					//if all the progression is missing in levels, we still want to rather avoid uncomplete packs from losing their progression.
					unlockLevel = false; 
				}
				foreach (Level level in levels) {
					// Presence is checked in prefs rather than in this.levels, so a record that
					// failed to parse still counts as present.
					if (ZPlayerPrefs.HasKey ("progression_" + language + "_" + level.getLevelID	().ToString ("00000"))) {
						if (!unlockLevel) {
							unlockLevel = true;
						}
					} else {
						if (unlockLevel) {
							// addLevelToProgression also writes the new record to prefs, so the
							// repair persists.
							this.addLevelToProgression (level.getLevelID (), 999, true);
							GameManager.instance.submitGoogleAnalytics (false, "error", "progression", "level not added at " + level.getLevelID ().ToString ("00000"), 1);
						}
						
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads the stored shape list, skipping the empty segments left by trailing separators.
	/// Duplicates in the stored string are not filtered here.
	/// </summary>
	public void loadShapesProgressionFromPlayerPrefs(){
		string language = GameManager.instance.settingGetLanguage ();
		if(!ZPlayerPrefs.HasKey("progressionShapesList_"+language)){
			return;
		}
		string[] listShapesUnlocked = ZPlayerPrefs.GetString("progressionShapesList_"+language).Split (new char[]{ ';' });
		foreach(string shapeP in listShapesUnlocked){
			if(shapeP == string.Empty){
				continue;
			}
			this.shapes.Add (shapeP);
		}
		//double check to unlock shape if pack is complete but not the shape for whatever reason (app crashed before being able to give a shape, adding a pack in a newer build with completed level, etc.)
		if(this.packs.Count-1>this.shapes.Count){
			foreach (string pack in this.packs) {
				if (!this.shapes.Contains (GameManager.instance.packGetPackShapeID (int.Parse (pack)))) {
					if(this.levels.ContainsKey(int.Parse(pack))){
						// A pack's shape is unlocked when its record count reaches the pack's
						// level count. This counts stored records, including incomplete ones, not
						// completed levels.
						if(this.levels[int.Parse(pack)].Count>=GameManager.instance.packGetLevelsOfPack(int.Parse(pack)).Count){
							this.addShapeToProgression (GameManager.instance.packGetPackShapeID (int.Parse (pack)));
							GameManager.instance.submitGoogleAnalytics (false, "error", "progression", "shape not unlocked at pack " + pack, 1);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads state for each quest GameManager lists that has a stored key. A record with fewer than
	/// five fields is reported and skipped. There is no duplicate check against this.quests.
	/// </summary>
	public void loadQuestsProgressionFromPlayerPrefs(){
		foreach(Quest questP in GameManager.instance.questGetListOfQuests()){
			if(questP!=null){
				if(ZPlayerPrefs.HasKey("progression_quests_"+ questP.getQuestID().ToString("00000"))){
					string[] progressionData = ZPlayerPrefs.GetString("progression_quests_"+ questP.getQuestID().ToString("00000")).Split(new char[]{';'});
					try {
						progressionQuest quest = new progressionQuest(int.Parse(progressionData[0]),int.Parse(progressionData[1]),progressionData[2],int.Parse(progressionData[3]) == 1,int.Parse(progressionData[4]) == 1);
						this.quests.Add(quest);
					} catch (System.IndexOutOfRangeException) {
						GameManager.instance.debugEvents("Exception when writting progression from prefs: Out of Index");
						Crashlytics.RecordCustomException("progression", "readErrorInQuests", "readErrorInQuests");
					}
				}
			}
		}
	}
	#endregion
	#region levels
	/// <summary>
	/// Parses an "id;time;flag" string and merges it with the int overload's rules: an existing
	/// record keeps the lower best time, and completion can become true but never false. The merged
	/// or new record is then written to prefs. Example: stored time 40 and incomplete, incoming
	/// "12034;35;1", result 35 and complete; an incoming time of 50 would leave 40.
	/// </summary>
	public void addLevelToProgression(string progressionData){
		string[] data = progressionData.Split (new char[]{';'});
		try{
			progressionLevel progLevel = new progressionLevel(int.Parse(data[0]),int.Parse(data[1]),int.Parse(data[2]) == 1);
			if(this.levels.ContainsKey(progLevel.levelID/1000)){
				foreach(progressionLevel levelExisted in this.levels[progLevel.levelID/1000]){
					if(levelExisted.levelID == progLevel.levelID){
						if(levelExisted.bestTime > progLevel.bestTime){
							levelExisted.bestTime = progLevel.bestTime;
						}
						if(!levelExisted.levelComplete && progLevel.levelComplete){
							levelExisted.levelComplete = true;
						}
						ZPlayerPrefs.SetString("progression_"+ GameManager.instance.settingGetLanguage() +"_"+ progLevel.levelID.ToString("00000"),levelExisted.saveToString());
						return;
					}
				}
				// int.Parse(data[0])/1000 is the same bucket as progLevel.levelID/1000, because
				// both come from the same field.
				this.levels[int.Parse(data[0]) / 1000].Add(progLevel);
				ZPlayerPrefs.SetString("progression_"+ GameManager.instance.settingGetLanguage() +"_"+ progLevel.levelID.ToString("00000"),progLevel.saveToString());
			}else{
				List<progressionLevel> listLevels = new List<progressionLevel>();
				listLevels.Add(progLevel);
				this.levels.Add (int.Parse(data[0])/1000,listLevels);
				ZPlayerPrefs.SetString("progression_"+ GameManager.instance.settingGetLanguage() +"_"+ progLevel.levelID.ToString("00000"),progLevel.saveToString());
			}
		} catch (System.IndexOutOfRangeException) {
			Crashlytics.RecordCustomException("progression", "readErrorInLevels", "readErrorInLevels");
			GameManager.instance.debugEvents("Exception when writting progression from prefs: Out of Index");
		}
	}

	/// <summary>
	/// Same merge and write as the string overload, taking already-parsed values; used by the
	/// repair in loadVerifyLevelsAndPacks with time 999.
	/// </summary>
	public void addLevelToProgression(int levelID, int time, bool levelComplete){
		try{
			progressionLevel progLevel = new progressionLevel(levelID,time,levelComplete);
			if(this.levels.ContainsKey(progLevel.levelID/1000)){
				foreach(progressionLevel levelExisted in this.levels[progLevel.levelID/1000]){
					if(levelExisted.levelID == progLevel.levelID){
						if(levelExisted.bestTime > progLevel.bestTime){
							levelExisted.bestTime = progLevel.bestTime;
						}
						if(!levelExisted.levelComplete && progLevel.levelComplete){
							levelExisted.levelComplete = true;
						}
						ZPlayerPrefs.SetString("progression_"+ GameManager.instance.settingGetLanguage() +"_"+ progLevel.levelID.ToString("00000"),levelExisted.saveToString());
						return;
					}
				}
				this.levels[progLevel.levelID/1000].Add(progLevel);
				ZPlayerPrefs.SetString("progression_"+ GameManager.instance.settingGetLanguage() +"_"+ progLevel.levelID.ToString("00000"),progLevel.saveToString());
			}else{
				List<progressionLevel> listLevels = new List<progressionLevel>();
				listLevels.Add(progLevel);
				this.levels.Add (progLevel.levelID/1000,listLevels);
				ZPlayerPrefs.SetString("progression_"+ GameManager.instance.settingGetLanguage() +"_"+ progLevel.levelID.ToString("00000"),progLevel.saveToString());
			}
		} catch (System.IndexOutOfRangeException) {
			GameManager.instance.debugEvents("Exception when writting progression from prefs: Out of Index");
			Crashlytics.RecordCustomException("progression", "readErrorInLevels", "readErrorInLevels");
		}
	}

	/// <summary>
	/// Returns 0 when the level has no record.
	/// </summary>
	public int getBestTimeOfLevel(int levelID){
		if(this.levels.ContainsKey(levelID/1000)){
			foreach(progressionLevel levelP in this.levels[levelID/1000]){
				if(levelP.levelID == levelID){
					return levelP.bestTime;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns true whenever a record exists, whatever its levelComplete flag, so a stored "…;0"
	/// record also gives true.
	/// </summary>
	public bool isLevelCompleted(int levelID){
		if(this.levels.ContainsKey(levelID/1000)){
			foreach(progressionLevel levelP in this.levels[levelID/1000]){
				if(levelP.levelID == levelID){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns 1 only when this result newly completes the level: the stored record is incomplete
	/// and levelComplete is true, or there is no record and levelComplete is true. It changes
	/// nothing, so calling it after addLevelToProgression with the same result gives 0.
	/// </summary>
	public int compareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(int levelID, bool levelComplete){
		int result = 0;
		if(this.levels.ContainsKey(levelID/1000)){
			foreach(progressionLevel levelP in this.levels[levelID/1000]){
				if(levelP.levelID == levelID){
					if(!levelP.levelComplete && levelComplete){
						result = 1;
					}
					return result;
				}
			}
		}
		if(levelComplete){
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Counts every stored level record across all packs, completed or not.
	/// </summary>
	public int getNumberOfLevels(){
		int numberOfLevels = 0;
		foreach(List<progressionLevel> levelsOfPack in this.levels.Values){
			numberOfLevels += levelsOfPack.Count;
		}
		return numberOfLevels;
	}
	#endregion

	#region packs
	/// <summary>
	/// When the in-memory list is empty, the stored list is first checked for corruption. A HashSet
	/// removes repeats, and if that shrinks the count, the list is rewritten without empties.
	/// Example: "01;01;" splits into 3 entries, the set holds 2, so the stored list becomes "01;".
	/// If the stored list already holds packID, the method returns without adding it to memory.
	/// Otherwise the pack is added to memory when absent and appended as "id;" to the stored list.
	/// </summary>
	public void addPackToProgression(string packID){
		string language = GameManager.instance.settingGetLanguage ();
		if(this.packs.Count==0){
			// To make sure the list of packs is not corrupted
			List<string> listPacks = new List<string>();
			if(ZPlayerPrefs.HasKey("progressionPacksList_"+language)){
				listPacks.AddRange(new HashSet<string>(ZPlayerPrefs.GetString("progressionPacksList_"+language).Split (new char[]{ ';' })));
			}
			if(listPacks.Count < ZPlayerPrefs.GetString("progressionPacksList_"+language).Split (new char[]{ ';' }).Length){
				string cleanList = string.Empty;
				foreach(string packP in listPacks){
					if(packP!=string.Empty){
						cleanList += packP +";";
					}
				}
				ZPlayerPrefs.SetString("progressionPacksList_"+language,cleanList);
			}
			// Returning here leaves this.packs unchanged, so the in-memory list can stay empty
			// while the stored list holds the pack.
			if(listPacks.Contains(packID)){
				return;
			}
		}
		//To make sure looping a same pack list will not add it multiple time
		if(this.packs.Contains(packID)){
			return;
		}
		this.packs.Add (packID);
		if(ZPlayerPrefs.HasKey("progressionPacksList_"+language)){
			ZPlayerPrefs.SetString("progressionPacksList_"+language,ZPlayerPrefs.GetString("progressionPacksList_"+language) + packID + ";");
		}else{
			ZPlayerPrefs.SetString("progressionPacksList_"+language,packID + ";");
		}
	}

	/// <summary>
	/// Same steps as the string overload, with packID formatted as two digits, e.g. 7 becomes "07".
	/// </summary>
	public void addPackToProgression(int packID){
		string language = GameManager.instance.settingGetLanguage ();
		if(this.packs.Count == 0){
			// To make sure the list of packs is not corrupted
			List<string> listPacks = new List<string>();
			if(ZPlayerPrefs.HasKey("progressionPacksList_"+language)){
				listPacks.AddRange(new HashSet<string>(ZPlayerPrefs.GetString("progressionPacksList_"+language).Split (new char[]{ ';' })));
			}
			if(listPacks.Count < ZPlayerPrefs.GetString("progressionPacksList_"+language).Split (new char[]{ ';' }).Length){
				string cleanList = string.Empty;
				foreach(string packP in listPacks){
					if(packP!=string.Empty){
						cleanList += packP +";";
					}
				}
				ZPlayerPrefs.SetString("progressionPacksList_"+language,cleanList);
			}
			if(listPacks.Contains(packID.ToString("00"))){
				return;
			}
		}
		//To make sure looping a same pack list will not add it multiple time
		if(this.packs.Contains(packID.ToString("00"))){
			return;
		}
		this.packs.Add (packID.ToString("00"));
		if(ZPlayerPrefs.HasKey("progressionPacksList_"+language)){
			ZPlayerPrefs.SetString("progressionPacksList_"+language,ZPlayerPrefs.GetString("progressionPacksList_"+language) + packID.ToString("00") + ";");
		}else{
			ZPlayerPrefs.SetString("progressionPacksList_"+language,packID.ToString("00") + ";");
		}
	}

	public int getNumberOfPacks(){
		return this.packs.Count;
	}

	/// <summary>
	/// Returns the live list, so changes by the caller alter this state without reaching prefs.
	/// </summary>
	public List<string> getListOfPacks(){
		return this.packs;
	}
	#endregion packs

	#region pack levels progression

	/// <summary>
	/// Parses the string ID and counts completed records in that pack's bucket; 0 when the bucket
	/// is missing.
	/// </summary>
	public int getShapeStatusPerPack(string packID){
		if(this.levels.ContainsKey(int.Parse(packID))){
			int levelCompleted = 0;
			foreach(progressionLevel level in this.levels[int.Parse(packID)]){
				if(level.levelComplete){
					levelCompleted++;
				}
			}
			return levelCompleted;
		}
		return 0;
	}
	/// <summary>
	/// Counts completed records like the string overload, but a record whose ID/1000 is not packID
	/// is reported to analytics and excluded from the count.
	/// </summary>
	public int getShapeStatusPerPack(int packID){
		if(this.levels.ContainsKey(packID)){
			int levelCompleted = 0;
			foreach(progressionLevel level in this.levels[packID]){
				if(level.levelID/1000 != packID){
					GameManager.instance.submitGoogleAnalytics (false, "error", "progression", "level not in right pack " + level.levelID.ToString("00000"), 1);
				}else{
					if(level.levelComplete){
						levelCompleted++;
					}
				}
			}
			return levelCompleted;
		}
		return 0;
	}
	public bool isPackUnlocked(string packID){
		return this.packs.Contains (packID);
	}
	public bool isPackUnlocked(int packID){
		// Formats the ID as two digits, so isPackUnlocked(3) checks "03"; the string overload
		// needs that exact form.
		return this.packs.Contains (packID.ToString("00"));
	}

	#endregion pack level progression

	#region shapes

	/// <summary>
	/// Ignores shapes already held; otherwise appends "id;" to the current language's stored list.
	/// </summary>
	public void addShapeToProgression(string shapeID){
		if(this.shapes.Contains(shapeID)){
			return;
		}
		this.shapes.Add (shapeID);
		ZPlayerPrefs.SetString("progressionShapesList_"+GameManager.instance.settingGetLanguage(),ZPlayerPrefs.GetString("progressionShapesList_"+GameManager.instance.settingGetLanguage()) + shapeID + ";");
	}

	public int getNumberOfShapes(){
		return this.shapes.Count;
	}

	/// <summary>
	/// Returns the live list, so changes by the caller alter this state without reaching prefs.
	/// </summary>
	public List<string> getListOfShapes(){
		return this.shapes;
	}

	public bool isShapeUnlocked(string shapeID){
		return this.shapes.Contains (shapeID);
	}
	#endregion

	#region quests
	/// <summary>
	/// Add a quest to the progression, replacing the old one of the same quest ID
	/// </summary>
	/// <param name="questID">Quest I.</param>
	/// <param name="progress">Progress.</param>
	/// <param name="progressCompleted">If set to <c>true</c> progress completed.</param>
	/// <param name="rewardClaimed">If set to <c>true</c> reward claimed.</param>
	public void addQuestToProgression(int questID, int progress, bool progressCompleted, bool rewardClaimed){
		foreach (progressionQuest progressQuest in this.quests) {
			// An existing quest keeps its original dateUnlock; only progress and the two flags are
			// replaced.
			if (progressQuest.questID == questID) {
				progressQuest.progress = progress;
				progressQuest.progressCompleted = progressCompleted;
				progressQuest.rewardClaimed = rewardClaimed;
				ZPlayerPrefs.SetString ("progression_quests_" + questID.ToString ("00000"), progressQuest.saveToString ());
				return;
			}
		}
		// The current UTC time is formatted and then parsed by the constructor, so the in-memory
		// date has the same one-second precision as the saved one.
		progressionQuest quest = new progressionQuest (questID, progress, DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), progressCompleted, rewardClaimed);
		this.quests.Add (quest);
		ZPlayerPrefs.SetString ("progression_quests_" + questID.ToString ("00000"),quest.saveToString());
	}

	/// <summary>
	/// Get the progress of the quest of questID given in parameter.
	/// </summary>
	/// <returns>the progress of the quest or 0 if not present</returns>
	/// <param name="questID">Quest ID of the quest</param>
	public int getProgressOfQuest(int questID){
		foreach (progressionQuest progressQuest in this.quests) {
			if (progressQuest.questID == questID) {
				return progressQuest.progress;
			}
		}
		return 0;
	}

	/// <summary>
	/// Gets the unlock date of quest. Can be used to know if the quest is in the progression.
	/// </summary>
	/// <returns>The unlock date of quest.</returns>
	/// <param name="questID">Quest ID of the quest.</param>
	public DateTime getUnlockDateOfQuest(int questID){
		foreach (progressionQuest progressQuest in this.quests) {
			if (progressQuest.questID == questID) {
				return progressQuest.dateUnlock;
			}
		}
		// DateTime.MinValue marks a quest that has no record.
		return DateTime.MinValue;
	}

	/// <summary>
	/// Gets the status of the claim in reward of the given quest. Can be used to know if the quest is in the progression.
	/// </summary>
	/// <returns><c>true</c>, if it has already be claimed<c>false</c> otherwise.</returns>
	/// <param name="questID">Quest ID of the quest.</param>
	public bool getRewardClaimedOfQuest(int questID){
		foreach (progressionQuest progressQuest in this.quests) {
			if (progressQuest.questID == questID) {
				return progressQuest.rewardClaimed;
			}
		}
		return false;
	}

	/// <summary>
	/// Gets the list of quest in which the player already has progression.
	/// </summary>
	/// <returns>The list of quest with progression in progression. The format of the string is "00000"</returns>
	public List<string> getListOfQuestWithProgression(){
		List<string> questIDs = new List<string>();
		foreach (progressionQuest progressQuest in this.quests) {
			questIDs.Add (progressQuest.questID.ToString ("00000"));
		}
		return questIDs;
	}

	/// <summary>
	/// Gets the list of completed quest.
	/// </summary>
	/// <returns>The list of quest with complete progression. The format of the string is "00000"</returns>
	public List<string> getListOfQuestWithClaimedReward(){
		List<string> questIDs = new List<string>();
		foreach (progressionQuest progressQuest in this.quests) {
			if(progressQuest.rewardClaimed){
				questIDs.Add (progressQuest.questID.ToString ("00000"));
			}
		}
		return questIDs;
	}

	/// <summary>
	/// Gets the list of quest with progression but none of the rewards have been claimed.
	/// </summary>
	/// <returns>The list of the quest with progression but none of the rewards have been claimed. The format of the string is "00000"</returns>
	public List<string> getListOfQuestWithProgressionAndNotClaimedReward(){
		List<string> questIDs = new List<string>();
		foreach (progressionQuest progressQuest in this.quests) {
			if(!progressQuest.rewardClaimed){
				questIDs.Add (progressQuest.questID.ToString ("00000"));
			}
		}
		return questIDs;
	}

	/// <summary>
	/// Gets the last unlock date of a quest. Can be used to know when the last quest has been added to the progression.
	/// </summary>
	/// <returns>The last unlock date of a quest.</returns>
	public DateTime getLastUnlockDateOfAQuest(){
		DateTime date = DateTime.MinValue;
		foreach (progressionQuest progressQuest in this.quests) {
			// The comparison is strict, so an empty list returns DateTime.MinValue.
			if (progressQuest.dateUnlock > date) {
				date = progressQuest.dateUnlock;
			}
		}
		return date;
	}

	/// <summary>
	/// Gets the last unlock I.D. of a quest.
	/// </summary>
	/// <returns>The last unlock I.D. of a quest.</returns>
	public int getLastUnlockIDOfAQuest(){
		DateTime date = DateTime.MinValue;
		int id = 0;
		foreach (progressionQuest progressQuest in this.quests) {
			// The comparison is strict, so the earliest entry among equal dates wins; an empty
			// list returns 0.
			if (progressQuest.dateUnlock > date) {
				date = progressQuest.dateUnlock;
				id = progressQuest.questID;
			}
		}
		return id;
	}

	/// <summary>
	/// Resets the progresseion of unlocked quest.
	/// </summary>
	public void resetProgressionOfUnlockedQuest(){
		foreach (progressionQuest progressQuest in this.quests) {
			// Only quests that are neither completed nor claimed go back to zero progress; their
			// unlock dates stay.
			if (!progressQuest.progressCompleted && !progressQuest.rewardClaimed) {
				progressQuest.progress = 0;
				ZPlayerPrefs.SetString ("progression_quests_" + progressQuest.questID.ToString ("00000"),progressQuest.saveToString());
			}
		}
	}
	#endregion
	#region Temporaries

	/// <summary>
	/// Runs the four migrations in turn and then sets a flag key to 1.
	/// </summary>
	public void updateProgressionFromOldSystem(){
		this.loadLevelsProgressionFromOldSystem ();
		this.loadPacksProgressionFromOldSystem ();
		this.loadShapesProgressionFromOldSystem ();
		this.loadQuestsProgressionFromOldSystem ();
		ZPlayerPrefs.SetInt ("progressionOldSystemUpdate", 1);
	}

	/// <summary>
	/// For each language in the old language list, rewrites every listed level record to three
	/// fields, using old fields 0, 1 and 3. int.Parse drops leading zeros, so
	/// "00012;40;&lt;any&gt;;1" becomes "12;40;1", which the loaders parse back the same way. The
	/// per-language level lists and the language list are then deleted.
	/// </summary>
	private void loadLevelsProgressionFromOldSystem(){
		if (!ZPlayerPrefs.HasKey ("progressionLevelsLanguagesList")) {
			return;
		}
		string[] listLanguages = ZPlayerPrefs.GetString ("progressionLevelsLanguagesList").Split (new char[]{ ';' });
		foreach (string language in listLanguages) {
			if (language == string.Empty) {
				continue;
			}
			if (!ZPlayerPrefs.HasKey ("progressionLevelsList_" + language)) {
				continue;
			}
			string[] listLevels = ZPlayerPrefs.GetString ("progressionLevelsList_" + language).Split (new char[]{ ';' });
			foreach (string level in listLevels) {
				if (level == string.Empty) {
					continue;
				}
				if (!ZPlayerPrefs.HasKey ("progression_" + language + "_" + level)) {
					continue;
				}
				string[] dataProgress = ZPlayerPrefs.GetString ("progression_" + language + "_" + level).Split (new char[]{ ';' });
				try {
					// Old field 2 is dropped, and the new third field is the completion flag.
					string dataArranged = int.Parse (dataProgress [0]) + ";" + int.Parse (dataProgress [1]) +";"+ int.Parse (dataProgress [3]);
					ZPlayerPrefs.SetString ("progression_" + language + "_" + level, dataArranged);
				} catch (System.IndexOutOfRangeException) {
					GameManager.instance.debugEvents ("Exception when writting progression from prefs: Out of Index");
					Crashlytics.RecordCustomException ("progression", "readErrorInLevels", "readErrorInLevels");
				}
			}
			ZPlayerPrefs.DeleteKey ("progressionLevelsList_" + language);
		}
		ZPlayerPrefs.DeleteKey ("progressionLevelsLanguagesList");
	}

	/// <summary>
	/// Only deletes the old language list key; no pack data is moved.
	/// </summary>
	private void loadPacksProgressionFromOldSystem(){
		if (!ZPlayerPrefs.HasKey ("progressionPacksLanguagesList")) {
			return;
		}
		ZPlayerPrefs.DeleteKey ("progressionPacksLanguagesList");
	}

	/// <summary>
	/// Copies each language's old letters list to its shapes list, overwriting any shapes list
	/// already stored, then deletes the old keys.
	/// </summary>
	private void loadShapesProgressionFromOldSystem(){
		if (!ZPlayerPrefs.HasKey ("progressionLettersLanguagesList")) {
			return;
		}
		string[] listLanguages = ZPlayerPrefs.GetString ("progressionLettersLanguagesList").Split (new char[]{ ';' });
		foreach (string language in listLanguages) {
			if (language == string.Empty) {
				continue;
			}
			if (!ZPlayerPrefs.HasKey ("progressionLettersList_" + language)) {
				continue;
			}
			ZPlayerPrefs.SetString ("progressionShapesList_" + language, ZPlayerPrefs.GetString ("progressionLettersList_" + language));
			ZPlayerPrefs.DeleteKey ("progressionLettersList_" + language);
		}
		ZPlayerPrefs.DeleteKey ("progressionLettersLanguagesList");
	}


	/// <summary>
	/// Only deletes the old quest list key; no quest data is moved.
	/// </summary>
	private void loadQuestsProgressionFromOldSystem(){
		if (!ZPlayerPrefs.HasKey ("progressionQuestList")) {
			return;
		}
		ZPlayerPrefs.DeleteKey ("progressionQuestList");
	}
	#endregion
}
