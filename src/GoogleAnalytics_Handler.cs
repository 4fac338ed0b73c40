/*
 * Sends Google Analytics screen and event hits for the current scene. Awake derives the level
 * number from the build index and logs the screen. It starts the session only once per run, using
 * the static isSessionStarted. Other scripts set static request flags; Update sends the matching
 * event the next frame and clears the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoogleAnalytics_Handler : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector; every hit this class sends goes through it.
    /// </summary>
    public GoogleAnalyticsV3 googleAnalytics;

    public static bool isSessionStarted = false;
    public static bool isUserQuitsGame;
    public static bool isCallAnalyticsOnGameOver;
    public static bool isCallContinueAnalytics;
    public static bool isCallAnalyticsOnLevelSucces;
    public static bool isLifeChosed;
    public static bool isVideoChosed;
    
    private int myLevel;

    void Awake()
    {
        // The level number is the build index minus one; for example, index 3 logs as level 2.
        myLevel = SceneManager.GetActiveScene().buildIndex - 1; // levels Start After Level Screen!!!

        // Request flags are cleared on each scene load, so a flag left over from the previous
        // scene sends nothing here.
        isCallAnalyticsOnGameOver = false;
        isCallContinueAnalytics = false;
        isLifeChosed = false;
        isVideoChosed = false;

        // isSessionStarted is static and never reset, so the session starts only on the first load
        // of scene 0 in a run.
        if (SceneManager.GetActiveScene().buildIndex == 0 && !isSessionStarted) // Only once must be sent, if not google analytics record session twice as users.
        {
            googleAnalytics.StartSession();
            googleAnalytics.DispatchHits();
            isSessionStarted = true;
        }
        
        if (SceneManager.GetActiveScene().buildIndex == 1) // Only once must be sent in each app open 1st level screen
        {
            googleAnalytics.LogScreen("Levels Screen");
        }

        if (SceneManager.GetActiveScene().buildIndex > 1)
        {
            // For example, level 2 logs as "2th Level Screen"; the suffix is always "th".
            googleAnalytics.LogScreen(myLevel.ToString() + "th Level Screen");
        }
    }

    // Use this for initialization
    void Start () {
 
    }
	
	// Update is called once per frame
	void Update () {
        if (isCallAnalyticsOnGameOver)
        {
        AnalyticsOnGameOver();
        isCallAnalyticsOnGameOver = false;
        }
                
        if (isCallContinueAnalytics)
        {
            ContinueAnalytics();
            isCallContinueAnalytics = false;
        }

        if (isCallAnalyticsOnLevelSucces)
        {
            AnalyticsOnLevelSucces();
            isCallAnalyticsOnLevelSucces = false;
        }
	}

    void AnalyticsOnGameOver()
    {
        googleAnalytics.LogEvent(new EventHitBuilder().
                                        SetEventCategory("Game Stats").                   
                                        SetEventAction("Game Over").                                   
                                        SetEventLabel("Game Over on " + myLevel + "th Level").       
                                        SetEventValue(EventValue: 1));
    }

    public void AnalyticsOnLevelSucces()
    {
        // The 70 point line decides whether the label says failed or success; the score itself is
        // sent as the event value.
        if (FirstLevelController.GamePoints < 70)
        {
            googleAnalytics.LogEvent(new EventHitBuilder().
                                        SetEventCategory("Game Stats").
                                        SetEventAction("Level Success").
                                        SetEventLabel("Failed Score in " + myLevel + "th Level").
                                        SetEventValue(FirstLevelController.GamePoints));   
        }
        else
        {
            googleAnalytics.LogEvent(new EventHitBuilder().
                                        SetEventCategory("Game Stats").
                                        SetEventAction("Level Success").
                                        SetEventLabel("Success Score in " + myLevel + "th Level").
                                        SetEventValue(FirstLevelController.GamePoints));
        }
    }

    public void AnalyticsOnGameQuit()
    {
        googleAnalytics.LogEvent(new EventHitBuilder().
                                        SetEventCategory("Game Stats").
                                        SetEventAction("Game Over").
                                        SetEventLabel("Game Over Count Before Quit").
                                        SetEventValue(GameOverOps.GameOverCount));

        // The quit event is logged before Application.Quit, which does nothing in the editor.
        Application.Quit();
    }

    void ContinueAnalytics()
    {
        // The life and ad choices are each reported once and then cleared. A pending
        // GeneralMenuHandler.isRestart is also reported as a restart and cleared in the same call.
        if (isLifeChosed)
        {
            googleAnalytics.LogEvent(new EventHitBuilder().
                                        SetEventCategory("Game Stats").
                                        SetEventAction("Continue Preference").
                                        SetEventLabel("Using Life").
                                        SetEventValue(1));
            isLifeChosed = false;
        }

        if (isVideoChosed)
        {
            googleAnalytics.LogEvent(new EventHitBuilder().
                                        SetEventCategory("Game Stats").
                                        SetEventAction("Continue Preference").
                                        SetEventLabel("Showing Ad").
                                        SetEventValue(1));
            isVideoChosed = false;
        }
        
        if (GeneralMenuHandler.isRestart)
        {
            googleAnalytics.LogEvent(new EventHitBuilder().
                                        SetEventCategory("Game Stats").
                                        SetEventAction("Continue Preference").
                                        SetEventLabel(myLevel + "th Level Restart").
                                        SetEventValue(1));
            GeneralMenuHandler.isRestart = false;
        }
    }
}
