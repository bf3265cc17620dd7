using System;
using System.Collections.Generic;

/// <summary>
/// Storing and Managing Achievements
/// Each achievement counts one metric (AchievementLocal.Type) up to its goal (AchievementLocal.Steps):
/// levelsCompleted, normalCompleted, shuffleCompleted, rushCompleted, ghostCompleted, arcadeCompleted,
/// wordsFound, timePlayed (seconds), powerUpsUsed, shapesUnlocked, packsOpened.
/// The count is saved in ZPlayerPrefs ("achievement_<SKU>") and the percentage is reported to the game services.
/// </summary>
public class AchievementController
{
	// Private
	private List<AchievementLocal> achievements;

	//Auxiliar lists: achievements not unlocked yet, grouped by the metric they count
	private Dictionary<string, List<AchievementLocal>> pendingAchievementsByType;

	public AchievementController()
	{
		achievements = new List<AchievementLocal>();
		pendingAchievementsByType = new Dictionary<string, List<AchievementLocal>>();
	}

	public void addAchievement(AchievementLocal a)
	{
		//Progress made in previous sessions
		a.PercentageCompleted = Math.Max(a.PercentageCompleted, getPercentage(a));
		if (a.PercentageCompleted >= 100f)
			a.Unlocked = 1;

		achievements.Add(a);
		populateAuxiliarLists();
	}

	public List<AchievementLocal> getListOfAchievements()
	{
		return achievements;
	}

	//Merge what the game services know (SKU, percentage and unlocked) into the local achievements
	public void processAchievementsFromGameServices(List<AchievementLocal> achievementsFromGameServices)
	{
		foreach (AchievementLocal platformAchievement in achievementsFromGameServices)
		{
			foreach (AchievementLocal a in achievements)
			{
				if (a.AchievementSKU != platformAchievement.AchievementSKU)
					continue;

				a.PercentageCompleted = Math.Max(a.PercentageCompleted, platformAchievement.PercentageCompleted);
				if (platformAchievement.Unlocked != 0 || a.PercentageCompleted >= 100f)
					a.Unlocked = 1;
			}
		}
	}

	//It can be called more than once, the lists are built again each time
	public void populateAuxiliarLists()
	{
		pendingAchievementsByType.Clear();

		foreach (AchievementLocal a in achievements)
		{
			if (a.Unlocked != 0)
				continue;

			if (!pendingAchievementsByType.ContainsKey(a.Type))
				pendingAchievementsByType.Add(a.Type, new List<AchievementLocal>());

			pendingAchievementsByType[a.Type].Add(a);
		}
	}

	public void processAchievementsFromMainMenu(bool packOpen)
	{
		if (packOpen)
			advanceAchievements("packsOpened", 1);
	}

	public void processAchievementsFromLevel(bool complete, Level.LevelType type, int time, int wordsFound, int letterHintPowerUps, int timePowerUps, int shufflePowerUps, bool shapeUnlocked)
	{
		if (complete)
		{
			advanceAchievements("levelsCompleted", 1);
			advanceAchievements(type.ToString() + "Completed", 1);
		}

		advanceAchievements("wordsFound", wordsFound);
		advanceAchievements("timePlayed", time);
		advanceAchievements("powerUpsUsed", letterHintPowerUps + timePowerUps + shufflePowerUps);

		if (shapeUnlocked)
			advanceAchievements("shapesUnlocked", 1);
	}

	//Add the amount to the achievements of this metric and report the ones whose percentage went up
	private void advanceAchievements(string type, int amount)
	{
		if (amount <= 0 || !pendingAchievementsByType.ContainsKey(type))
			return;

		foreach (AchievementLocal a in pendingAchievementsByType[type])
		{
			ZPlayerPrefs.SetInt("achievement_" + a.AchievementSKU, getProgress(a) + amount);

			float percentage = getPercentage(a);
			if (percentage > a.PercentageCompleted)
			{
				a.PercentageCompleted = percentage;
				if (percentage >= 100f)
					a.Unlocked = 1;

				GameManager.instance.achievementsReportAchievementsProgress(a.AchievementSKU, a.PercentageCompleted);
			}
		}

		pendingAchievementsByType[type].RemoveAll(x => x.Unlocked != 0);
	}

	private int getProgress(AchievementLocal a)
	{
		if (ZPlayerPrefs.HasKey("achievement_" + a.AchievementSKU))
			return ZPlayerPrefs.GetInt("achievement_" + a.AchievementSKU);
		return 0;
	}

	private float getPercentage(AchievementLocal a)
	{
		return Math.Min(100f, 100f * getProgress(a) / a.Steps);
	}
}
