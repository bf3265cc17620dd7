using UnityEngine;

/// <summary>
/// An object containing all the information of a quest: quest ID, position in the quest menu, name Key, type, description key, rewards and number of steps required
/// </summary>
[System.Serializable]
public class Quest {
	/// <summary>
	/// The quest ID.
	/// </summary>
	[SerializeField] private int questID;

	/// <summary>
	/// The position in the progression.
	/// </summary>
	[SerializeField] private int position;
	/// <summary>
	/// The type of the calculation. 1: Shape success, 2: Pack success 3: Level success 4: Full levael time spent 5:Time mode 6: Shogun mode 7: Life mode 8: Geologist mode 9: Star items 10: Golden key items
	/// </summary>
	[SerializeField] private int type;
	/// <summary>
	/// The rewards.
	/// </summary>
	[SerializeField] private string reward;
	/// <summary>
	/// The steps required
	/// </summary>
	[SerializeField] private int steps;

	/// <summary>
	/// Not serialized. Progress comes from progression through setProgress.
	/// </summary>
	private int progress;
	private int previousProgress;

	/// <summary>
	/// Initializes a new instance of the <see cref="Quest"/> class with no values. Basically a reset of the object. 
	/// </summary>
	public Quest(){
		this.questID = -1;
		this.position = -1;
		this.type = -1;
		this.reward = string.Empty;
		this.steps = 0;
		this.progress = 0;
		this.previousProgress = 0;
	}

	/// <summary>
	/// Load the data of a quest
	/// </summary>
	/// <param name="questData">Quest data to load.</param>
	public void setQuest(string questData){
		// Undoes the encoding in questToString: '_' back to ';', then '-' back to '_'. Only fields
		// 0 to 4 are read, so the trailing empty field is ignored.
		string[] data = questData.Split (new char[]{ ';' });
		try{
			this.setQuestID (int.Parse (data [0]));
			this.setPosition (int.Parse (data [1]));
			this.setType (int.Parse (data [2]));
			this.setRewards (data [3].Replace ('_', ';').Replace ('-', '_'));
			this.setSteps (int.Parse (data [4]));
		} catch (System.IndexOutOfRangeException) {
			GameManager.instance.debugEvents ("Exception when writting new levels values from player prefs: Out of Index");
		}
	}

	/// <summary>
	/// Saves the quest to player prefs.
	/// </summary>
	public void saveQuestToPlayerPrefs(){
		ZPlayerPrefs.SetString ("quest_" + this.questID.ToString ("00000"), this.questToString ());
		if(ZPlayerPrefs.HasKey("questList")){
			// Every entry is a five-digit ID followed by ';', so a substring match can only be a
			// whole entry.
			if(!ZPlayerPrefs.GetString ("questList").Contains(this.questID.ToString ("00000"))){
				ZPlayerPrefs.SetString ("questList", ZPlayerPrefs.GetString ("questList")+ this.questID.ToString ("00000")+";");
			}
		}else{
			ZPlayerPrefs.SetString ("questList", this.questID.ToString ("00000")+";");
		}
	}

	#region Getters
	public int getQuestID(){
		return this.questID;
	}
	public int getPosition(){
		return this.position;
	}

	public int getType(){
		return this.type;
	}

	public string getRewards(){
		return this.reward;
	}

	public int getSteps(){
		return this.steps;
	}

	public int getProgress(){
		return this.progress;
	}
	#endregion
	#region Setters
	public void setQuestID(int a){
		this.questID = a;
	}
	public void setPosition(int a){
		this.position = a;
	}
	public void setType(int a){
		this.type = a;
	}
	public void setRewards(string a){
		this.reward = a;
	}
	public void setSteps(int a){
		this.steps = a;
	}
	public void setProgress(int a){
		this.progress = a;
		// Sets the baseline too, so a quest loaded as already complete is not reported as newly
		// completed.
		this.previousProgress = a;
	}
	public void incrementProgress(int a){
		this.progress += a;
	}
	public bool isQuestNewlyCompleted(){
		// Reports true once, on the call where progress first reaches the step count. With 10
		// steps, a baseline of 8 and progress 11, it returns true, and the next call returns
		// false.
		if (this.previousProgress < this.steps && this.progress >= this.steps) {
			this.previousProgress = this.progress;
			return true;
		} else {
			this.previousProgress = this.progress;
			return false;
		}
	}
	public bool isQuestCompleted(){
		// With 0 steps, as the default constructor sets, a quest counts as completed at once.
		if (this.progress >= this.steps) {
			return true;
		} else {
			return false;
		}
	}
	#endregion

	public int CompareTo(Quest other){
		return this.position.CompareTo (other.getPosition());
	}

	/// <summary>
	/// Converts Quest to string
	/// </summary>
	/// <returns>A string containing the data of the Quest</returns>
	public string questToString(){
		// Encodes '_' as '-' first, then ';' as '_', so the reward cannot break the field split.
		// Swapping the order would turn ';' into '-'. For example, "a;b_c" is stored as "a_b-c".
		return this.questID.ToString ("00000") + ";" + this.position.ToString () + ";" + this.type.ToString () + ";" + this.reward.Replace ('_', '-').Replace (';', '_') + ";" + this.steps.ToString() + ";";
	}
}
