/*
 * Holds one pack's settings and its levels, and stores them in ZPlayerPrefs as one
 * semicolon-separated record per pack plus a shared packList index. packToString writes the record
 * layout, which setPack reads back. setPackFromServer and setUnlocked rewrite the stored record
 * while keeping or changing only the unlocked field.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Pack {

	[SerializeField]
	private int packID;
	[SerializeField]
	private int position;
	[SerializeField]
	private int unlocked;
	[SerializeField]
	private int price;
	[SerializeField]
	private int hardCurrencyRewardForCompletion;
	[SerializeField]
	private String shapeID;
	[SerializeField]
	private String imageCategories;

	/// <summary>
	/// Not marked with SerializeField, so Unity's serializer skips it; levels are only added
	/// through the methods below.
	/// </summary>
	private List<Level> levels;

	public Pack() {
		packID = 0;
		position = 0;
		unlocked = 0;
		price = 0;
		hardCurrencyRewardForCompletion = 0;
		shapeID = String.Empty;
		imageCategories = String.Empty;
		levels = new List<Level> ();
	}

	/// <summary>
	/// Record layout: packID (two digits), position, unlocked, price, reward, shapeID,
	/// imageCategories. Semicolons in the categories become '_' so they do not split the record.
	/// </summary>
	public String packToString()
	{
		return packID.ToString ("00") + ";" + position.ToString () + ";" + unlocked.ToString () + ";" + price.ToString () + ";" + hardCurrencyRewardForCompletion.ToString () + ";" + shapeID + ";" + imageCategories.Replace (";","_");
	}

	public void savePackToPlayerPrefs()
	{
		// Key is "pack_" plus the two-digit id, for example "pack_03".
		ZPlayerPrefs.SetString ("pack_" + packID.ToString ("00"), packToString ());
		if (ZPlayerPrefs.HasKey ("packList")) {
			// Adding a leading ';' makes every id in the list bounded on both sides: ";03;12;"
			// contains ";12;", but ";2;" would not match inside it.
			if (!(";" + ZPlayerPrefs.GetString ("packList")).Contains (";" + packID.ToString ("00") + ";")) {
				ZPlayerPrefs.SetString ("packList", ZPlayerPrefs.GetString ("packList") + packID.ToString ("00") + ";");
			}
		} else {
			ZPlayerPrefs.SetString ("packList", packID.ToString ("00") + ";");
		}
	}

	public void setPack(String packData)
	{
		// Reads the packToString layout and turns '_' back into ';' in the categories. Only a
		// too-short record is caught; fields parsed before that point keep their new values, and a
		// non-numeric field makes int.Parse throw past this handler.
		string[] packValues = packData.Split (new char[]{';'});
		try {
			this.setPackID (int.Parse (packValues [0]));
			this.setPosition (int.Parse (packValues [1]));
			unlocked = int.Parse (packValues [2]);
			this.setPrice (int.Parse (packValues [3]));
			this.setHardCurrencyRewardForCompletion (int.Parse (packValues [4]));
			this.setShapeID (packValues [5]);
			this.setImageCategories (packValues [6].Replace ('_',';'));
		} catch (IndexOutOfRangeException) {
			GameManager.instance.debugEvents ("Exception when writting new packs values from player prefs: Out of Index");
		}
	}

	public void setPackFromServer(String packData)
	{
		// Takes everything from the server record except the unlocked flag. The in-memory unlocked
		// value is put back at index 2 before the record is stored, and packList is not touched.
		string[] packValues = packData.Split (new char[]{';'});
		try {
			this.setPackID (int.Parse(packValues [0]));
			this.setPosition (int.Parse(packValues [1]));
			this.setPrice (int.Parse (packValues [3]));
			this.setHardCurrencyRewardForCompletion (int.Parse (packValues [4]));
			this.setShapeID (packValues [5]);
			this.setImageCategories (packValues [6].Replace ('_',';'));
			packValues[2] = unlocked.ToString();
			string packDataWithoutUnlocked = string.Empty;
			for (int i = 0; i < packValues.Length; i++) {
				// Each element gets a trailing ';', so the stored record ends in ';' and splits
				// into one extra empty element; readers use only indices 0 to 6.
				packDataWithoutUnlocked = packDataWithoutUnlocked + packValues [i] + ";";
			}
			ZPlayerPrefs.SetString ("pack_" + packID.ToString ("00"), packDataWithoutUnlocked);
		} catch (IndexOutOfRangeException) {
			GameManager.instance.debugEvents ("Exception when writting new packs values from server: Out of Index");
		}
	}

	public void setPackID(int a)
	{
		packID = a;
	}

	public void setPosition(int a)
	{
		position = a;
	}

	/// <summary>
	/// Updates the field, then patches only index 2 of the stored record. If no record exists, an
	/// error is reported to Crashlytics and nothing is stored.
	/// </summary>
	public void setUnlocked(int a)
	{
		unlocked = a;

		if (!ZPlayerPrefs.HasKey ("pack_" + packID.ToString ("00"))) {
			Fabric.Crashlytics.Crashlytics.RecordCustomException ("unlockPack", "readErrorInUnlockingPack", "readErrorInUnlockingPack");
			return;
		}

		string[] packValues = ZPlayerPrefs.GetString ("pack_" + packID.ToString ("00")).Split(new char[]{';'});
		try {
			packValues[2] = a.ToString();
			string packData = string.Empty;
			for (int i = 0; i < packValues.Length; i++) {
				packData = packData + packValues[i] + ";";
			}
			ZPlayerPrefs.SetString ("pack_" + packID.ToString ("00"), packData);
		} catch (IndexOutOfRangeException) {
		}
	}

	public void setPrice(int a)
	{
		price = a;
	}

	public void setHardCurrencyRewardForCompletion(int a)
	{
		hardCurrencyRewardForCompletion = a;
	}

	public void setShapeID(String a)
	{
		shapeID = a;
	}

	public void setImageCategories(String a)
	{
		imageCategories = a;
	}

	/// <summary>
	/// A level whose id is already present is ignored.
	/// </summary>
	public void addLevel(Level a)
	{
		foreach (Level l in levels) {
			if (l.getLevelID() == a.getLevelID()) {
				return;
			}
		}
		levels.Add(a);
	}

	/// <summary>
	/// Saves the level first, then copies its data into an existing entry with the same id so held
	/// references stay valid, or appends it.
	/// </summary>
	public void addLevelFromServer(Level a)
	{
		if (a == null) {
			return;
		}
		a.saveLevelToPlayerPrefs ();

		foreach (Level l in levels) {
			if (l.getLevelID() == a.getLevelID()) {
				l.setLevel(a.levelToString());
				return;
			}
		}
		levels.Add(a);
	}

	/// <summary>
	/// Same merge as addLevelFromServer, but without saving to player prefs.
	/// </summary>
	public void replaceLevel(Level a)
	{
		if (a == null) {
			return;
		}
		
		foreach (Level l in levels) {
			if (l.getLevelID() == a.getLevelID()) {
				l.setLevel(a.levelToString());
				return;
			}
		}
		levels.Add(a);
	}

	public void resetLevels()
	{
		// Replaces the list, so a list returned earlier by getLevels keeps the old entries.
		levels = new List<Level> ();
	}
			
	public int getPackID()
	{
		return packID;
	}

	public int getPosition()
	{
		return position;
	}

	public int getUnlocked()
	{
		return unlocked;
	}

	public int getPrice()
	{
		return price;
	}

	public int getHardCurrencyRewardForCompletion()
	{
		return hardCurrencyRewardForCompletion;
	}

	public String getShapeID()
	{
		return shapeID;
	}

	public String getImageCategories()
	{
		return imageCategories;
	}

	public List<Level> getLevels()
	{
		// Returns the live list, so callers' changes alter this pack.
		return levels;
	}

	public Level getLevel(int levelID)
	{
		foreach (Level a in levels) {
			if (a.getLevelID () == levelID) {
				return a;
			}
		}
		// Returns null when no level has that id.
		return null;
	}

}
