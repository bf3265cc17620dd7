/*
 * Keeps the level clock, driven by Update, which does nothing while paused; it starts paused. time
 * counts up every frame. When the level has a time limit above zero, ticks report the seconds
 * remaining, and otherwise they report elapsed seconds. While the time power-up runs, only the
 * power-up countdown and the total time spent advance, so the level clock is frozen. Results leave
 * through static events: tick, time over, ten seconds without interaction, power-up endings, and
 * at most one offer of an ad-granted power-up per timer.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{

    private float timeSinceLastInteraction;
    private float time;
    private float timeSpentInLevel;
    private float timeForLevel;
    private bool paused;

    private float timePowerUpTimer;
    private bool timePowerUpActive;

    private float showupPowerUpTimer;
    private bool showupPowerUpActive;

    /// <summary>
    /// Start overwrites this value from the daily video-ad allowance.
    /// </summary>
    private bool freePowerUpCheck = true;

    void Start()
    {
        this.timeSinceLastInteraction = 0f;
        this.paused = true;
        this.timePowerUpTimer = 0;
        this.timePowerUpActive = false;
        this.showupPowerUpTimer = 0;
        this.showupPowerUpActive = false;
        setStartingTimeForTimedLevel();

        if (GameManager.instance.settingGetMaxVideoAdsPowerUpDay() > GameManager.instance.playerGetNumberOfVideoAdsForPowerUpsShownToday())
        {
            this.freePowerUpCheck = true;
        } else {
            this.freePowerUpCheck = false;
        }
    }

    void Update()
    {
        if (this.paused)
        {
            return;
        }

        // The total time spent keeps growing during the freeze, unlike time.
        this.timeSpentInLevel += Time.deltaTime;

        if (this.timePowerUpActive)
        {
            this.timePowerUpTimer -= Time.deltaTime;
            if (this.timePowerUpTimer < 0)
            {
                this.timePowerUpActive = false;
                if (OnTimePowerUpOver != null)
                {
                    OnTimePowerUpOver();
                }
            }
            // Returning here also skips the idle check, the ad power-up roll and the showup
            // countdown while the freeze lasts.
            return;
        }

        this.time += Time.deltaTime;
        onTimerTick();

        // A limit of 0 means untimed. Nothing here pauses the clock, so onTimeOver fires again on
        // each unpaused frame until the limit is raised or the timer is paused.
        if (this.timeForLevel > 0 && this.time >= this.timeForLevel)
        {
            onTimeOver();
            return;
        }

        this.timeSinceLastInteraction += Time.deltaTime;

        // After more than 10 seconds without interactionMade, the idle event fires and the count
        // restarts.
        if (this.timeSinceLastInteraction > 10)
        {
            onInteractionTimerOver();
            this.timeSinceLastInteraction = 0;
        }

        if (this.freePowerUpCheck && this.time >= GameManager.instance.settingGetAdsPowerUpsMinNumberOfSeconds())
        {
            // Random.Range with ints excludes the upper bound, so this rolls 1 to 100. A
            // probability of 30 hits on rolls 1 to 30, a 30% chance.
            int random = Random.Range(1, 101);
            if (random <= GameManager.instance.settingGetAdsPowerUpsProbabilitiesOfAppearing())
            {
                if (OnPowerUpForAds != null)
                {
                    OnPowerUpForAds();
                }
            }

            // The flag is cleared whether or not the roll hits, so only one roll is made per
            // timer.
            this.freePowerUpCheck = false;
        }

        // When the countdown reaches zero or below, the showup event fires once, because the
        // active flag is cleared first.
        if (this.showupPowerUpTimer > 0)
        {
            this.showupPowerUpTimer -= Time.deltaTime;
        }
        else if (this.showupPowerUpActive)
        {
            this.showupPowerUpActive = false;
            onShowupPowerUpOver();
        }
    }

    public void setPause(bool pauseAux)
    {
        this.paused = pauseAux;
    }

    public float timeSpentForLevel()
    {
        return this.timeSpentInLevel;
    }

    /// <summary>
    /// Restores the time spent from a whole number of seconds.
    /// </summary>
    public void setSpentTime(int startingTime)
    {
        this.timeSpentInLevel = startingTime * 1.0f;
    }

    /// <summary>
    /// For timed levels, timeForTimer is the time remaining: a limit of 60 with 45 remaining sets
    /// time to 15. For untimed levels it is the elapsed time. The immediate tick refreshes
    /// listeners.
    /// </summary>
    public void setTimer(int timeForTimer)
    {
        setStartingTimeForTimedLevel();
        if (this.timeForLevel > 0)
        {
            this.time = this.timeForLevel - timeForTimer;
        } else {
            this.time = timeForTimer;
        }
        onTimerTick();
    }

    public void setStartingTimeForTimedLevel()
    {
        // Re-reading the limit discards any time that was added by the arcade or continue methods.
        this.timeForLevel = GameManager.instance.levelGetCurrentLevelInformation().getTimeLimit() * 1.0f;
    }

    public void interactionMade()
    {
        this.timeSinceLastInteraction = 0;
    }
    
    public delegate void InteractionTimerOver();
    public static event InteractionTimerOver OnInteractionTimerOver;
    
    public void onInteractionTimerOver()
    {
        if (OnInteractionTimerOver != null)
        {
            OnInteractionTimerOver();
        }
    }

    public delegate void TimePowerUpStart();
    public static event TimePowerUpStart OnTimePowerUpStart;

    public void timePowerUpStart(float powerUpTime)
    {
        this.timePowerUpTimer = powerUpTime;
        this.timePowerUpActive = true;
        if (OnTimePowerUpStart != null)
        {
            OnTimePowerUpStart();
        }
    }

    /// <summary>
    /// Stopping early raises no OnTimePowerUpOver event, unlike the natural expiry in Update.
    /// </summary>
    public void timePowerUpStop()
    {
        this.timePowerUpTimer = 0;
        this.timePowerUpActive = false;
    }

    public delegate void TimePowerUpOver();
    public static event TimePowerUpOver OnTimePowerUpOver;
    public void onTimePowerUpOver()
    {
        if (OnTimePowerUpOver != null)
        {
            OnTimePowerUpOver();
        }
    }

    public void showupPowerUpStart(float powerUpTime)
    {
        this.showupPowerUpTimer = powerUpTime;
        this.showupPowerUpActive = true;
    }

    /// <summary>
    /// Like timePowerUpStop, this raises no over event.
    /// </summary>
    public void showupPowerUpStop()
    {
        this.showupPowerUpTimer = 0;
        this.showupPowerUpActive = false;
    }

    public delegate void ShowupPowerUpOver();
    public static event ShowupPowerUpOver OnShowupPowerUpOver;
    public void onShowupPowerUpOver()
    {
        if (OnShowupPowerUpOver != null)
        {
            OnShowupPowerUpOver();
        }
    }

    public delegate void TimeOver();
    public static event TimeOver OnTimeOver;
    public void onTimeOver()
    {
        if (OnTimeOver != null)
        {
            OnTimeOver();
        }
    }

    public void onAddTimeFromArcade()
    {
        // This adds time even to an untimed level, which then starts counting down.
        this.timeForLevel += GameManager.instance.levelGetCurrentLevelInformation().getTimeForArcade() * 1.0f;
    }

    public void onAddTimeFromContine()
    {
        // Continue time is only added to levels that already have a limit.
        if (this.timeForLevel > 0)
        {
            this.timeForLevel += GameManager.instance.settingGetContinueAction();
        }
    }
    public delegate void TimerTick(int timeSpent);
    public static event TimerTick OnTimerTick;
    public void onTimerTick()
    {
        if (OnTimerTick != null)
        {
            if (this.timeForLevel > 0)
            {
                // Remaining time is floored: a limit of 60 with 14.3 elapsed reports 45.
                OnTimerTick((int)System.Math.Floor(this.timeForLevel - this.time));
            }
            else
            {
                OnTimerTick((int)System.Math.Floor(this.time));
            }
        }
    }

    public delegate void PowerUpForAds();
    public static event PowerUpForAds OnPowerUpForAds;
}
