//One achievement, as defined in ConfigFiles/Achievements and as reported by the game services
//	- PercentageCompleted: from 0 to 100
//	- Unlocked: 0 or 1 (INT, the local SQlite didn't have a bool type)
//	- Type: the metric it counts (see AchievementController) and Steps: the amount of it needed to unlock it
[System.Serializable]
public class AchievementLocal
{
	public string AchievementSKU;
	public float PercentageCompleted;
	public int Unlocked;
	public string Type;
	public int Steps;
}
