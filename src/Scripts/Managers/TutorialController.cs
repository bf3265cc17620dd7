/*
 * Shows one tutorial overlay at a time and queues the others. Each play method except the welcome
 * one either adds its step to queueOfTutorials or, when nothing is playing, logs an analytics
 * event, creates the step's prefab as a sibling of this controller and starts its show animation.
 * When a tutorial is closed, getClikFromCloseTutorial records completion through GameManager,
 * destroys the instance, may chain a follow-up step, and then calls processQueueOfTutorials. That
 * method frees the slot and plays the first queued step. Once the queue is empty, it raises
 * OnTutorialCompleted in the Board or MainMenu scene.
 */
using System;
using UnityEngine;
using DoozyUI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {

    public delegate void TutorialCompleted();

    /// <summary>
    /// Raised only from processQueueOfTutorials, after a close leaves nothing queued and the active
    /// scene is Board or MainMenu. Because the event is static, handlers subscribe through the
    /// class and do not need a reference to the controller.
    /// </summary>
    public static event TutorialCompleted OnTutorialCompleted;

    /// <summary>
    /// None means no tutorial is on screen. Each other value has its own prefab field, instance
    /// field, play method, destroy case and completion call. The order of the values plays no part
    /// in sequencing, because the queue decides what plays next.
    /// </summary>
    public enum TutorialStep
    {
        None,
        MainMenuWelcome,
        MainMenuAds,
        MainMenuQuests,
        MainMenuQuickPlay,
        BoardArcade,
        BoardDoubleLetters,
        BoardHoles,
        BoardGhost,
        BoardHiddenLetters,
        BoardHiddenWord,
        BoardNormal1,
        BoardNormal2,
        BoardNormal3,
        BoardPowerUps,
        BoardRush,
        BoardShuffle,
        BoardStaplers
    }
    
    //Prefabs refs
    public GameObject tutorialMainMenuWelcomePrefab;
    /// <summary>
    /// Each of these prefabs needs a DoozyUI UIElement component. Its play method fetches that
    /// component and calls Hide and Show on it with no null check.
    /// </summary>
    public GameObject tutorialMainMenuAdsPrefab;
    public GameObject tutorialMainMenuQuestsPrefab;
    public GameObject tutorialMainMenuQuickPlayPrefab;
    public GameObject tutorialBoardArcadePrefab;
    public GameObject tutorialBoardDoubleLettersPrefab;
    public GameObject tutorialBoardHolesPrefab;
    public GameObject tutorialBoardGhostPrefab;
    public GameObject tutorialBoardHiddenLettersPrefab;
    public GameObject tutorialBoardHiddenWordPrefab;
    public GameObject tutorialBoardNormal1Prefab;
    public GameObject tutorialBoardNormal2Prefab;
    public GameObject tutorialBoardNormal3Prefab;
    public GameObject tutorialBoardPowerUpsPrefab;
    public GameObject tutorialBoardRushPrefab;
    public GameObject tutorialBoardShufflePrefab;
    public GameObject tutorialBoardStaplersPrefab;
    
    //Game refs
    private GameObject tutorialMainMenuWelcome;
    /// <summary>
    /// Each field holds the live instance of its step. A play method sets it, and destroyTutorial
    /// passes it to Destroy. Playing the same step twice overwrites the field, so only the newest
    /// instance can be reached from here.
    /// </summary>
    private GameObject tutorialMainMenuAds;
    private GameObject tutorialMainMenuQuests;
    private GameObject tutorialMainMenuQuickPlay;
    private GameObject tutorialBoardArcade;
    private GameObject tutorialBoardDoubleLetters;
    private GameObject tutorialBoardHoles;
    private GameObject tutorialBoardHiddenLetters;
    private GameObject tutorialBoardHiddenWord;
    private GameObject tutorialBoardGhost;
    private GameObject tutorialBoardNormal1;
    private GameObject tutorialBoardNormal2;
    private GameObject tutorialBoardNormal3;
    private GameObject tutorialBoardPowerUps;
    private GameObject tutorialBoardRush;
    private GameObject tutorialBoardShuffle;
    private GameObject tutorialBoardStaplers;
    
    /// <summary>
    /// This is the single slot for the tutorial now on screen. Play methods read it to choose
    /// between showing now and queueing. processQueueOfTutorials resets it to None before it starts
    /// the next step.
    /// </summary>
    private TutorialStep playingTutorial = TutorialStep.None;
    /// <summary>
    /// The list is null until init runs. Most steps are added at the back. BoardNormal2 and
    /// BoardNormal3 are inserted at index 0, and processQueueOfTutorials always takes index 0.
    /// </summary>
    private List<TutorialStep> queueOfTutorials;
    
    
    /// <summary>
    /// Must run before any play method is called while a tutorial is showing, and before any close.
    /// Those paths use the list without a null check. Calling init again drops any queued steps.
    /// </summary>
    public void init()
    {
        playingTutorial = TutorialStep.None;
        queueOfTutorials = new List<TutorialStep>();
        
        // Only the controller object is deactivated. Tutorial instances are parented to this
        // object's parent, not to this object, so they still appear.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true from the moment a play method takes the slot until the close that leads
    /// processQueueOfTutorials to find the queue empty.
    /// </summary>
    public bool isTutorialPlaying()
    {
        return playingTutorial != TutorialStep.None;
    }
    
    /// <summary>
    /// None has no case, so nothing happens for it. Only the instance stored in the step's field is
    /// destroyed, and the field keeps its reference afterwards.
    /// </summary>
    public void destroyTutorial(TutorialStep tutorialToDestroy)
    {
        switch (tutorialToDestroy)
        {
            case TutorialStep.MainMenuWelcome:
                Destroy(tutorialMainMenuWelcome);
                break;
            case TutorialStep.MainMenuAds:
                Destroy(tutorialMainMenuAds);
                break;
            case TutorialStep.MainMenuQuests:
                Destroy(tutorialMainMenuQuests);
                break;
            case TutorialStep.MainMenuQuickPlay:
                Destroy(tutorialMainMenuQuickPlay);
                break;
            case TutorialStep.BoardArcade:
                Destroy(tutorialBoardArcade);
                break;
            case TutorialStep.BoardDoubleLetters:
                Destroy(tutorialBoardDoubleLetters);
                break;
            case TutorialStep.BoardHoles:
                Destroy(tutorialBoardHoles);
                break;
            case TutorialStep.BoardGhost:
                Destroy(tutorialBoardGhost);
                break;
            case TutorialStep.BoardHiddenLetters:
                Destroy(tutorialBoardHiddenLetters);
                break;
            case TutorialStep.BoardHiddenWord:
                Destroy(tutorialBoardHiddenWord);
                break;
            case TutorialStep.BoardNormal1:
                Destroy(tutorialBoardNormal1);
                break;
            case TutorialStep.BoardNormal2:
                Destroy(tutorialBoardNormal2);
                break;
            case TutorialStep.BoardNormal3:
                Destroy(tutorialBoardNormal3);
                break;
            case TutorialStep.BoardPowerUps:
                Destroy(tutorialBoardPowerUps);
                break;
            case TutorialStep.BoardRush:
                Destroy(tutorialBoardRush);
                break;
            case TutorialStep.BoardShuffle:
                Destroy(tutorialBoardShuffle);
                break;
            case TutorialStep.BoardStaplers:
                Destroy(tutorialBoardStaplers);
                break;
        }
    }
    
    /// <summary>
    /// Unlike the other play methods, this one has no busy check and no queue removal. It always
    /// shows at once and takes the slot, even if another tutorial is on screen.
    /// </summary>
    public void playMainMenuWelcomeTutorial()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "MainMenuWelcome", "Step1", 1);

        playingTutorial = TutorialStep.MainMenuWelcome;
        
        tutorialMainMenuWelcome = Instantiate(tutorialMainMenuWelcomePrefab);
        // The instance is parented to the controller's parent so it stays visible while the
        // controller object is inactive. Passing false keeps the prefab's local position and scale
        // instead of its world placement.
        tutorialMainMenuWelcome.transform.SetParent(this.transform.parent.transform, false);
        
        UIElement uiElement = tutorialMainMenuWelcome.GetComponent<UIElement>();

        //this prevents the element from animating on awake
        uiElement.Hide(true);
        //this causes the element to play its show animation
        uiElement.Show(false);
    }
    
    /// <summary>
    /// If a tutorial is showing, this step goes to the back of the queue. Otherwise it shows now.
    /// </summary>
    public void playMainMenuAdsTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            // Example: while BoardArcade is showing, a call here and then one to
            // playBoardRushTutorial leave the queue as [MainMenuAds, BoardRush].
            queueOfTutorials.Add(TutorialStep.MainMenuAds);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "MainMenuAds", "Step1", 1);

            playingTutorial = TutorialStep.MainMenuAds;

            tutorialMainMenuAds = Instantiate(tutorialMainMenuAdsPrefab);
            tutorialMainMenuAds.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialMainMenuAds.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            // When processQueueOfTutorials calls this method, the step is still at index 0, and
            // this call removes it. When the method is called directly with the slot free, there
            // is usually no entry to remove.
            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Same show-or-queue pattern as playMainMenuAdsTutorial. The step is added at the back when
    /// the slot is taken.
    /// </summary>
    public void playMainMenuQuestsTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.MainMenuQuests);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "MainMenuQuests", "Step1", 1);

            playingTutorial = TutorialStep.MainMenuQuests;

            tutorialMainMenuQuests = Instantiate(tutorialMainMenuQuestsPrefab);
            tutorialMainMenuQuests.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialMainMenuQuests.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Closing this tutorial can also open a saved level. See the MainMenuQuickPlay case in
    /// getClikFromCloseTutorial.
    /// </summary>
    public void playMainMenuQuickPlayTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.MainMenuQuickPlay);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "MainMenuQuickPlay", "Step1", 1);

            playingTutorial = TutorialStep.MainMenuQuickPlay;

            tutorialMainMenuQuickPlay = Instantiate(tutorialMainMenuQuickPlayPrefab);
            tutorialMainMenuQuickPlay.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialMainMenuQuickPlay.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// The board tutorials follow the same show-or-queue pattern. Only BoardNormal2 and
    /// BoardNormal3 jump to the front of the queue.
    /// </summary>
    public void playBoardArcadeTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardArcade);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardArcade", "Step1", 1);

            playingTutorial = TutorialStep.BoardArcade;

            tutorialBoardArcade = Instantiate(tutorialBoardArcadePrefab);
            tutorialBoardArcade.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardArcade.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Added at the back while busy. Otherwise it is shown and any queued copy is removed.
    /// </summary>
    public void playBoardDoubleLettersTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardDoubleLetters);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardDoubleLetters", "Step1", 1);

            playingTutorial = TutorialStep.BoardDoubleLetters;

            tutorialBoardDoubleLetters = Instantiate(tutorialBoardDoubleLettersPrefab);
            tutorialBoardDoubleLetters.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardDoubleLetters.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Added at the back while busy. Otherwise it is shown and any queued copy is removed.
    /// </summary>
    public void playBoardHolesTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardHoles);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardHoles", "Step1", 1);

            playingTutorial = TutorialStep.BoardHoles;

            tutorialBoardHoles = Instantiate(tutorialBoardHolesPrefab);
            tutorialBoardHoles.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardHoles.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Added at the back while busy, like the other board steps.
    /// </summary>
    public void playBoardGhostTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardGhost);
        }
        else
        {
            // Analytics for this step are reported under the action name "BoardManyBoards", not
            // the enum name, so look for that label when reading the reports.
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardManyBoards", "Step1", 1);

            playingTutorial = TutorialStep.BoardGhost;

            tutorialBoardGhost = Instantiate(tutorialBoardGhostPrefab);
            tutorialBoardGhost.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardGhost.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Added at the back while busy. Otherwise it is shown and any queued copy is removed.
    /// </summary>
    public void playBoardHiddenLettersTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardHiddenLetters);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardHiddenLetters", "Step1", 1);

            playingTutorial = TutorialStep.BoardHiddenLetters;

            tutorialBoardHiddenLetters = Instantiate(tutorialBoardHiddenLettersPrefab);
            tutorialBoardHiddenLetters.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardHiddenLetters.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Added at the back while busy. Otherwise it is shown and any queued copy is removed.
    /// </summary>
    public void playBoardHiddenWordTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardHiddenWord);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardHiddenWord", "Step1", 1);

            playingTutorial = TutorialStep.BoardHiddenWord;

            tutorialBoardHiddenWord = Instantiate(tutorialBoardHiddenWordPrefab);
            tutorialBoardHiddenWord.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardHiddenWord.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// First of a three-part chain. Closing it calls playBoardNormal2Tutorial, and closing that
    /// calls playBoardNormal3Tutorial.
    /// </summary>
    public void playBoardNormal1Tutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardNormal1);
        }
        else
        {
            // All three BoardNormal steps report the action "BoardNormal" and differ only by the
            // label Step1, Step2 or Step3.
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardNormal", "Step1", 1);

            playingTutorial = TutorialStep.BoardNormal1;

            tutorialBoardNormal1 = Instantiate(tutorialBoardNormal1Prefab);
            tutorialBoardNormal1.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardNormal1.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }

    /// <summary>
    /// Called from the BoardNormal1 close while playingTutorial is still BoardNormal1, so this call
    /// always takes the busy branch there.
    /// </summary>
    public void playBoardNormal2Tutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            // Inserting at index 0 makes this step the next one played, ahead of other steps
            // waiting. Example: queue [BoardRush], close BoardNormal1 → [BoardNormal2, BoardRush]
            // → processQueueOfTutorials shows BoardNormal2 and leaves [BoardRush].
            queueOfTutorials.Insert(0, TutorialStep.BoardNormal2);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardNormal", "Step2", 1);

            playingTutorial = TutorialStep.BoardNormal2;

            tutorialBoardNormal2 = Instantiate(tutorialBoardNormal2Prefab);
            tutorialBoardNormal2.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardNormal2.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// The last part of the BoardNormal chain. It is reached from the BoardNormal2 close in the
    /// same way BoardNormal2 is reached from BoardNormal1.
    /// </summary>
    public void playBoardNormal3Tutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            // Front insertion keeps the chain together, so BoardNormal3 plays right after
            // BoardNormal2 closes, before any other queued step.
            queueOfTutorials.Insert(0, TutorialStep.BoardNormal3);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardNormal", "Step3", 1);

            playingTutorial = TutorialStep.BoardNormal3;

            tutorialBoardNormal3 = Instantiate(tutorialBoardNormal3Prefab);
            tutorialBoardNormal3.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardNormal3.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Added at the back while busy. Otherwise it is shown and any queued copy is removed.
    /// </summary>
    public void playBoardPowerUpsTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardPowerUps);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardPowerUps", "Step1", 1);

            playingTutorial = TutorialStep.BoardPowerUps;

            tutorialBoardPowerUps = Instantiate(tutorialBoardPowerUpsPrefab);
            tutorialBoardPowerUps.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardPowerUps.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Added at the back while busy. Otherwise it is shown and any queued copy is removed.
    /// </summary>
    public void playBoardRushTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardRush);
        }
        else
        {
        	GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardRush", "Step1", 1);

            playingTutorial = TutorialStep.BoardRush;

            tutorialBoardRush = Instantiate(tutorialBoardRushPrefab);
            tutorialBoardRush.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardRush.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }

    /// <summary>
    /// Added at the back while busy. Otherwise it is shown and any queued copy is removed.
    /// </summary>
    public void playBoardShuffleTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardShuffle);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardShuffle", "Step1", 1);

            playingTutorial = TutorialStep.BoardShuffle;

            tutorialBoardShuffle = Instantiate(tutorialBoardShufflePrefab);
            tutorialBoardShuffle.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardShuffle.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }
    
    /// <summary>
    /// Added at the back while busy. Otherwise it is shown and any queued copy is removed.
    /// </summary>
    public void playBoardStaplersTutorial()
    {
        if(playingTutorial != TutorialStep.None)
        {
            queueOfTutorials.Add(TutorialStep.BoardStaplers);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardStaplers", "Step1", 1);

            playingTutorial = TutorialStep.BoardStaplers;

            tutorialBoardStaplers = Instantiate(tutorialBoardStaplersPrefab);
            tutorialBoardStaplers.transform.SetParent(this.transform.parent.transform, false);

            UIElement uiElement = tutorialBoardStaplers.GetComponent<UIElement>();

            //this prevents the element from animating on awake
            uiElement.Hide(true);
            //this causes the element to play its show animation
            uiElement.Show(false);

            removeQueueOfTutorials(playingTutorial);
        }
    }

    /// <summary>
    /// Called only from processQueueOfTutorials, after OnTutorialCompleted in the MainMenu scene.
    /// It needs an object tagged "MainMenuController" that carries that component.
    /// </summary>
    private void paintBalances()
    {
    	GameManager.instance.debugEvents("Entra en paint balances");

    	GameObject mainMenuControllerObject = GameObject.FindGameObjectWithTag("MainMenuController");
        MainMenuController mainMenuController = mainMenuControllerObject.GetComponent(typeof(MainMenuController)) as MainMenuController;
        mainMenuController.updateMainMenuBalances();
    }

    /// <summary>
    /// The null check lets a play method run on the free-slot path before init has created the
    /// list. The busy path has no such guard.
    /// </summary>
    private void removeQueueOfTutorials(TutorialStep tutorialToRemove)
    {
        if (queueOfTutorials != null)
        {
            if(queueOfTutorials.Contains(tutorialToRemove))
            {
                // List.Remove deletes only the first match. If one step was queued twice while
                // busy, the later copy stays and that tutorial is shown again later.
                queueOfTutorials.Remove(tutorialToRemove);
            }
        }
    }

    /// <summary>
    /// Runs after every close. It frees the slot, tries to start the head of the queue, and reports
    /// completion only when nothing started.
    /// </summary>
    private void processQueueOfTutorials()
    {
        // The reset has to come first. Otherwise the play method called below would see the slot
        // as taken and queue the step again instead of showing it.
        playingTutorial = TutorialStep.None;
        
        if(queueOfTutorials.Count > 0)
        {
            // The step is read but not removed here. The play method removes it through
            // removeQueueOfTutorials once it takes the free-slot path. Only one of the checks
            // below can match, since they all compare the same value.
            TutorialStep tutorialToPlay = queueOfTutorials[0];
            
            if(tutorialToPlay == TutorialStep.MainMenuWelcome)
            {
                playMainMenuWelcomeTutorial();
            }
            if(tutorialToPlay == TutorialStep.MainMenuAds)
            {
                playMainMenuAdsTutorial();
            }
            if(tutorialToPlay == TutorialStep.MainMenuQuests)
            {
                playMainMenuQuestsTutorial();
            }
            if(tutorialToPlay == TutorialStep.MainMenuQuickPlay)
            {
                playMainMenuQuickPlayTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardArcade)
            {
                playBoardArcadeTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardDoubleLetters)
            {
                playBoardDoubleLettersTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardHoles)
            {
                playBoardHolesTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardGhost)
            {
                playBoardGhostTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardHiddenLetters)
            {
                playBoardHiddenLettersTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardHiddenWord)
            {
                playBoardHiddenWordTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardNormal1)
            {
                playBoardNormal1Tutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardNormal2)
            {
                playBoardNormal2Tutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardNormal3)
            {
                playBoardNormal3Tutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardPowerUps)
            {
                playBoardPowerUpsTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardRush)
            {
                playBoardRushTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardShuffle)
            {
                playBoardShuffleTutorial();
            }
            if(tutorialToPlay == TutorialStep.BoardStaplers)
            {
                playBoardStaplersTutorial();
            }
        }
        
        // The slot is still None only when the queue was empty, so the completion event fires
        // once, after the last queued tutorial closes.
        if(playingTutorial == TutorialStep.None)
        {
            // In any scene other than Board or MainMenu, an empty queue raises nothing and
            // balances are not repainted.
            if(SceneManager.GetActiveScene().name == "Board")
            {
                // The event is invoked without a null check, so at least one handler must be
                // subscribed in these scenes, or the call throws.
                OnTutorialCompleted();
            }
            if(SceneManager.GetActiveScene().name == "MainMenu")
            {
                OnTutorialCompleted();
                // Balances are repainted after the completion handlers have run.
                paintBalances();
            }
        }
    }


    /// <summary>
    /// Takes the step of the tutorial being closed. Each case records completion through
    /// GameManager, destroys the instance and may chain a follow-up step. The queue then advances
    /// after the switch.
    /// </summary>
    public void getClikFromCloseTutorial(TutorialStep step)
    {
        switch (step)
        {
            case TutorialStep.MainMenuWelcome:
                GameManager.instance.playerSetTutorialMainMenuCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.MainMenuAds:
                GameManager.instance.playerSetTutorialMainMenuAdsCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.MainMenuQuests:
                GameManager.instance.playerSetTutorialMainMenuQuestsCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.MainMenuQuickPlay:
                GameManager.instance.playerSetTutorialMainMenuQuickPlayCompleted();
                destroyTutorial(step);
                
                // If a board_current_levelInformation value is stored, it is parsed with
                // int.Parse, which throws on non-numeric text, and passed to
                // UIManager.getClickFromLevel.
                if(ZPlayerPrefs.HasKey("board_current_levelInformation"))
                {
                	GameObject uiManagerRef = GameObject.FindGameObjectWithTag("UIManager");
					UIManager uiManager = uiManagerRef.GetComponent(typeof(UIManager)) as UIManager;
					uiManager.getClickFromLevel(int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation")));
				}
                
                break;
            case TutorialStep.BoardArcade:
                GameManager.instance.playerSetTutorialBoardArcadeCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardDoubleLetters:
                GameManager.instance.playerSetTutorialBoardDoubleLettersCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardHoles:
                GameManager.instance.playerSetTutorialBoardHolesCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardGhost:
                GameManager.instance.playerSetTutorialBoardGhostCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardHiddenLetters:
                GameManager.instance.playerSetTutorialBoardHiddenLettersCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardHiddenWord:
                GameManager.instance.playerSetTutorialBoardHiddenWordCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardNormal1:
                GameManager.instance.playerSetTutorialBoardNormal1Completed();
                destroyTutorial(step);
                // The slot still holds BoardNormal1 here, so BoardNormal2 is put at the front of
                // the queue, and processQueueOfTutorials below shows it straight away.
                playBoardNormal2Tutorial();
                break;
            case TutorialStep.BoardNormal2:
                GameManager.instance.playerSetTutorialBoardNormal2Completed();
                destroyTutorial(step);
                // Same chaining as above. BoardNormal3 goes to the front and is shown by the
                // processQueueOfTutorials call that follows.
                playBoardNormal3Tutorial();
                break;
            case TutorialStep.BoardNormal3:
                GameManager.instance.playerSetTutorialBoardNormal3Completed();
                // BoardNormal3 chains nothing, so the queue carries on with whatever else is
                // waiting.
                destroyTutorial(step);
                break;
            case TutorialStep.BoardPowerUps:
                GameManager.instance.playerSetTutorialBoardPowerUpsCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardRush:
                GameManager.instance.playerSetTutorialBoardRushCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardShuffle:
                GameManager.instance.playerSetTutorialBoardShuffleCompleted();
                destroyTutorial(step);
                break;
            case TutorialStep.BoardStaplers:
                GameManager.instance.playerSetTutorialBoardStaplersCompleted();
                destroyTutorial(step);
                break;
        }

        // This also runs for None, which has no case, so the queue moves on even when no instance
        // was destroyed.
        processQueueOfTutorials();
    }
}
