using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Storing and Managing Quests
/// EACH QUEST VALUES (Progress) CAN ONLY BE INCREMENTED 
/// </summary>
public class QuestController
{
	// Private
	private List<Quest> quests;
	private List<Quest> unlockedQuests;
    private List<Quest> completedQuests;
	private DateTime lastUnlockedDate;
	private int lastUnlockedQuestID;

    public QuestController()
	{
		quests = new List<Quest>();
		unlockedQuests = new List<Quest>();
        completedQuests = new List<Quest>();
	}
	
	public void addQuest(Quest q)
	{
		if (q != null)
		{
			quests.Add(q);
		}
	}

	public void addQuestFromServer(Quest q)
	{
		if (q == null)
			return;
		
		foreach(Quest existingQuest in this.quests){
			if (existingQuest.getQuestID () == q.getQuestID ()) {
				existingQuest.setQuest (q.questToString ());
				existingQuest.saveQuestToPlayerPrefs ();
				return;
			}
		}

		quests.Add (q);
		q.saveQuestToPlayerPrefs ();

	}

	public void initQuests()
	{
		// Sorting List
		quests.Sort((x,y) => x.getPosition().CompareTo(y.getPosition()));

		// Get The SaveFile - List of completed Quests and Qurrently Active Ones
        List<string> listOfCompletedQuests = GameManager.instance.progressionGetListOfQuestWithClaimedReward();
        List<string> listOfQuestsWithProgress = GameManager.instance.progressionGetListOfQuestWithProgressionAndNotClaimedReward();
        lastUnlockedDate = GameManager.instance.progressionGetLastUnlockDateOfAQuest();
		lastUnlockedQuestID = GameManager.instance.progressionGetLastUnlockIDOfAQuest();

		if (lastUnlockedDate == DateTime.MinValue)
		{
			lastUnlockedDate = DateTime.UtcNow;
			lastUnlockedQuestID = quests[0].getQuestID();
			quests[0].setProgress(0);
			unlockedQuests.Add(quests[0]);
            GameManager.instance.progressionAddQuestToProgression(quests[0].getQuestID(), 0, false, false);
		}

        // Set up list of completed quests ( Completed and claimed )
        foreach (string ID in listOfCompletedQuests)
        {
            foreach (Quest q in this.quests)
            {
                if (q.getQuestID().ToString ("00000") == ID)
                {
                    q.setProgress(q.getSteps());
                    completedQuests.Add(q);
                    break;
                }
            }
        }

		// Check if need unlocking new quest
		this.checkForUnlockingNewQuest();


		// Populate the unlockedQuest List ( They have progress)
		foreach (string ID in listOfQuestsWithProgress)
		{
			foreach (Quest q in this.quests)
			{
				if (q.getQuestID().ToString ("00000") == ID)
				{
					q.setProgress(GameManager.instance.progressionGetProgressOfQuest(q.getQuestID()));
					unlockedQuests.Add(q);
					break;
				}
			}
		}		

		// Sort The UnlockedQuests - By Position
		unlockedQuests.Sort((x, y) => x.getPosition().CompareTo(y.getPosition()));

        // Sort The COmpletedQuests - By Position
        completedQuests.Sort((x,y) => x.getPosition().CompareTo(y.getPosition()));
    }

    public string onRewardClaimed(int questID)
	{

		List<Quest> tmpQuests = new List<Quest> ();
		string reward = String.Empty;
		// Search the claimed Quest by the ID given
		foreach (Quest q in this.unlockedQuests)
		{
			if (q.getQuestID() == questID)
			{				
                // Removing Quest From Unlocked Quests List and Adding It to the CompletedQuests List
                this.completedQuests.Add(q);
				reward = q.getRewards();
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), true);
			}
			else
			{
				tmpQuests.Add(q);
			}
		}
		this.unlockedQuests = tmpQuests;
		// Sorting The UnlockedQuests - By Position
		this.unlockedQuests.Sort((x, y) => x.getPosition().CompareTo(y.getPosition()));
        // Sorting The CompletedQuests - By Position
        this.completedQuests.Sort((x, y) => x.getPosition().CompareTo(y.getPosition()));
        return reward;
	}

	public List<Quest> getListOfQuests()
	{
		return this.quests;
	}

	public List<Quest> getListOfUnlockedQuests()
	{
        this.checkForUnlockingNewQuest();
		return this.unlockedQuests;
	}

	public List<Quest> getListOfCompletedQuests()
	{
		return this.completedQuests;
	}

	public Quest getQuestByID(int questID)
	{
        foreach (Quest q in this.unlockedQuests)
        {
            if (q.getQuestID() == questID)
            {
                return q;
            }
        }
        return null;
	}

	public void processLevelResult(Level.LevelType type, bool completed,int wordsFound, int hiddenWordsFound, int softCurrencyAwarded)
	{
		
		// Checking if any quest will be unlocked
		this.checkForUnlockingNewQuest();

		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			switch (q.getType())
			{
			// Words Found
			case QuestType.WORDS_FOUND:
			{	
				q.incrementProgress(wordsFound);
				break;
			}
			// Super Words Found
			case QuestType.HIDDEN_WORDS_FOUND:
			{
				q.incrementProgress(hiddenWordsFound);
				break;
			}
			// Soft Currency Awared
			case QuestType.SOFT_CURRENCY_AWARDED:
			{
				q.incrementProgress(softCurrencyAwarded);
				break;
			}
			// Levels Played Any Mode
			case QuestType.LEVELS_PLAYED_ANY_MODE:
			{
				q.incrementProgress(1);
				break;
			}
			// Levels Played STANDARD MODE
			case QuestType.LEVELS_PLAYED_STANDARD_MODE:
			{

				if (type == Level.LevelType.normal)
				{
					q.incrementProgress(1);
				}				
				break;

			}
			// Levels Played GHOST MODE
			case QuestType.LEVELS_PLAYED_GHOST_MODE:
			{
				if (type == Level.LevelType.ghost)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Played ARCADE MODE
			case QuestType.LEVELS_PLAYED_ARCADE_MODE:
			{
				if (type == Level.LevelType.arcade)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Played RUSH MODE
			case QuestType.LEVELS_PLAYED_RUSH_MODE:
			{
				if (type == Level.LevelType.rush)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Played SHUFFLE MODE
			case QuestType.LEVELS_PLAYED_SHUFFLE_MODE:
			{
				if (type == Level.LevelType.shuffle)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Completed Any Mode
			case QuestType.LEVELS_COMPLETED_ANY_MODE:
			{
				if (completed)
				{
					q.incrementProgress(1);
				}
				break;
			}
			// Levels Completed STANDARD MODE
			case QuestType.LEVELS_COMPLETED_STANDARD_MODE:
			{
				if (type == Level.LevelType.normal && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Completed GHOST MODE
			case QuestType.LEVELS_COMPLETED_GHOST_MODE:
			{
				if (type == Level.LevelType.ghost && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Completed ARCADE MODE
			case QuestType.LEVELS_COMPLETED_ARCADE_MODE:
			{
				if (type == Level.LevelType.arcade && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Completed RUSH MODE
			case QuestType.LEVELS_COMPLETED_RUSH_MODE:
			{
				if (type == Level.LevelType.rush && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Completed SHUFFLE MODE
			case QuestType.LEVELS_COMPLETED_SHUFFLE_MODE:
			{
				if (type == Level.LevelType.shuffle && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Won Any Mode
			case QuestType.LEVELS_WON_ANY_MODE:
			{
				if (completed)
				{
					q.incrementProgress(1);
				}
				break;
			}
			// Levels Won STANDARD MODE
			case QuestType.LEVELS_WON_STANDARD_MODE:
			{
				if (type == Level.LevelType.normal && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Won GHOST MODE
			case QuestType.LEVELS_WON_GHOST_MODE:
			{
				if (type == Level.LevelType.ghost && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Won ARCADE MODE
			case QuestType.LEVELS_WON_ARCADE_MODE:
			{
				if (type == Level.LevelType.arcade && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Won RUSH MODE
			case QuestType.LEVELS_WON_RUSH_MODE:
			{
				if (type == Level.LevelType.rush && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Levels Won SHUFFLE MODE
			case QuestType.LEVELS_WON_SHUFFLE_MODE:
			{
				if (type == Level.LevelType.shuffle && completed)
				{
					q.incrementProgress(1);
				}				
				break;
			}
			// Daily Challenges Coplted
			case QuestType.DAILY_CHALLENGE_COMPLETED:
			{
				break;
			}
			
			}

			// Saving Progression
            GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            // Check if a quest has been completed
            if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processPowerUp(PowerUp.PowerUpType type, int amount)
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			switch (q.getType())
			{
			// Power Ups Used
			case QuestType.POWER_UPS_USED:
			{
				q.incrementProgress(amount);
				break;
			}
			// Letter Hints Used
			case QuestType.POWER_UP_LETTER_HINTS_USED:
			{
				if (type == PowerUp.PowerUpType.letterHint)
				{
					q.incrementProgress(amount);
				}				
				break;
			}
			// Shuffle Used
			case QuestType.POWER_UP_SHUFFLE_USED:
			{
				if (type == PowerUp.PowerUpType.shuffle)
				{
					q.incrementProgress(amount);
				}				
				break;
			}
			// Time Used
			case QuestType.POWER_UP_TIME_USED:
			{
				if (type == PowerUp.PowerUpType.time)
				{
					q.incrementProgress(amount);
				}				
				break;
			}
			// Ghost Buster Used
			case QuestType.POWER_UP_GHOST_BUSTER_USED:
			{
				if (type == PowerUp.PowerUpType.ghostbuster)
				{
					q.incrementProgress(amount);
				}				
				break;
			}
			// Freeze Used
			case QuestType.POWER_UP_FREEZE_USED:
			{
				if (type == PowerUp.PowerUpType.freeze)
				{
					q.incrementProgress(amount);
				}				
				break;
			}
			// Catch Em Used
			case QuestType.POWER_UP_CATCH_EM_USED:
			{
				if (type == PowerUp.PowerUpType.catchem)
				{
					q.incrementProgress(amount);
				}				
				break;
			}
			// Reveal Letter Used
			case QuestType.POWER_UP_REVEAL_LETTERS_USED:
			{
				if (type == PowerUp.PowerUpType.showup)
				{
					q.incrementProgress(amount);
				}				
				break;
			}

			}

			// Saving Progression
            GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            // Check if a quest has been completed
            if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processShapeUnlocked()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Shapes UnlocKED
			if (q.getType() == QuestType.UNLOCK_SHAPE) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processPackUnlocked()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Packs Unlocked
			if (q.getType() == QuestType.UNLOCK_LEXICON) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processVideoAdWatched()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Video Ads Watched
			if (q.getType() == QuestType.WATCH_VIDEOAD) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processRouletteUsed()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Roulette Used
			if (q.getType() == QuestType.ROULETTE_USED) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processPurchasedSomething()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Purchases Made
			if (q.getType() == QuestType.PURCHASED_SOMETHING) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}
	

	public void processVisitToHelp()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Help Visited
			if (q.getType() == QuestType.VISIT_HELP) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processEnableDisableAudio()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Audio Enabled / Disabled
			if (q.getType() == QuestType.ENABLE_DISABLE_AUDIO) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processChangeLanguage()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Language Changed
			if (q.getType() == QuestType.CHANGE_LANGUAGE) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processVisitGameCenterLink()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Game Center Link Visited
			if (q.getType() == QuestType.GAME_CENTER_LINK_VISIT) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processVisitFacebookPage()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Facebook Page Visited
			if (q.getType() == QuestType.FACEBOOK_LINK_VISIT) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processVisitTwitterPage()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Twitter Page Visited
			if (q.getType() == QuestType.TWITTER_LINK_VISIT) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processVisitInstagramPage()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Instagram Page Visited
			if (q.getType() == QuestType.INSTAGRAM_LINK_VISIT) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	public void processShareOnSocialNetworks()
	{
		// Update Quests
		foreach (Quest q in this.unlockedQuests)
		{
			// Shared On Social Networks
			if (q.getType() == QuestType.SHARE_PAGE) 
			{
				q.incrementProgress(1);
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);
            }

			// Check if a quest has been completed
			if (q.isQuestNewlyCompleted()) {
				GameManager.instance.questsOnQuestCompleted(q);
			}
		}
	}

	/// <summary>
	/// Checks if a new Unlocation has occured
	/// </summary>
	private void checkForUnlockingNewQuest()
	{
		if (GameManager.PLATFORM == "debug") {
			if ((System.DateTime.UtcNow - this.lastUnlockedDate).TotalSeconds >= 10) {
				this.lastUnlockedDate = System.DateTime.UtcNow;
				GameManager.instance.progressionResetProgressionOfUnlockedQuest ();
	
				bool foundedLastUnlockedQuest = false;
				foreach (Quest q in this.quests) {
					if (foundedLastUnlockedQuest) {
						this.lastUnlockedQuestID = q.getQuestID ();
						q.setProgress (0);
						this.unlockedQuests.Add (q);
						GameManager.instance.progressionAddQuestToProgression (q.getQuestID (), 0, false, false);
						break;
					} if (q.getQuestID () == this.lastUnlockedQuestID) {
						foundedLastUnlockedQuest = true;
					}
				}	
			}
		} else if (this.lastUnlockedDate.Date != System.DateTime.UtcNow.Date)
		{
			this.lastUnlockedDate = System.DateTime.UtcNow;
			GameManager.instance.progressionResetProgressionOfUnlockedQuest();

			bool foundedLastUnlockedQuest = false;
			foreach (Quest q in this.quests)
			{
				if (foundedLastUnlockedQuest)
				{
					this.lastUnlockedQuestID = q.getQuestID();
					q.setProgress(0);
					this.unlockedQuests.Add(q);
                    GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), 0, false, false);
                    break;
				}  if (q.getQuestID() == this.lastUnlockedQuestID)
				{
					foundedLastUnlockedQuest = true;
				}
			}	
		}
	}
}
