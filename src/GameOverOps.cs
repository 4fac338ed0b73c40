/*
 * Runs game over and the two ways to continue. Setting the static StartGameOverOps makes Update
 * start GameOverOperations once. After the background animation and a 1.5 second wait, the
 * continue panel appears if the internet is active, no ad continue was used and the level flags
 * allow it. Otherwise the final panel shows, the high score and total points are saved, analytics
 * are flagged, and two seconds later the game over ad is requested. Both continue handlers clear
 * leftover fruits and hide the canvas.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class GameOverOps : MonoBehaviour
{
    public SoundFX_Manager SoundEffects;                            // Sound Controller Script

    public static bool isGameOver;
    public static bool isGameOverPanelShow;
    public static bool isVideoAskPanelShow;
    public static bool StartGameOverOps;
    public static bool isWrongTouch;
    public static bool isVideoPanelOn;
    /// <summary>
    /// Continue_AdClick increments this and Awake resets it; the continue panel needs it below 1,
    /// so the ad continue is offered once per scene load.
    /// </summary>
    public static int VideoWatchCount;                              // To be able not to show video more than 1 time
    public static bool isContinueClicked;
    /// <summary>
    /// Static and not reset in Awake, so it keeps counting across scene loads. Each final game over
    /// adds one, and AnalyticsOnGameQuit sends the count.
    /// </summary>
    public static int GameOverCount = 1;                            // to be send to analytics in case of game quits after game over.

    public GameObject GameOverCanvas;                               // GameOver Canvas GameObject
    public GameObject GameOverPanel;                                // Panel shows Score, Percent and Buttons
    public GameObject ContinuePanel;                                // Asks For Either Life Or Video For Continue
    public GameObject ContinuePanel_Ad_Button;                      // to be set to off, because one time ad watching is allowed
    public GameObject BackGroundCanvas;                             // BackGround Canvas GameObject, to be animated on GameOver
    public GameObject FlashingBGMusic;                              // Shows If Is On or off on the scren
    public GameObject GameOverText;                                 // Shows If Is On or off on the scren

    public Sprite[] LifeButton_Sprites;                               // In order to change Life Number...
    private int BG_GameOVer_Hash = Animator.StringToHash("BG_GameOver");
    private Color Enabled_Text_Color = new Color(0, 0, 0);
    private Color Disabled_Text_Color = new Color(0.3f, 0.3f, 0.3f); // Change Color + , - buttons if disabled.
    private int RecordedHighScore;

    void Awake()
    {
        SoundEffects = FindObjectOfType<SoundFX_Manager>();
        // Statics outlive scene loads, so Awake resets them for each new play; isWrongTouch,
        // isVideoAskPanelShow and GameOverCount are left as they are.
        isGameOver = false;
        isGameOverPanelShow = false;
        StartGameOverOps = false;
        VideoWatchCount = 0;
        isVideoPanelOn = false;
        isContinueClicked = false;
        // Read once per scene; the later high score comparison uses this value, not a fresh read.
        RecordedHighScore = PlayerPrefs.GetInt("HighScore");
    }

    void Start()
    {
    }

    void Update()
    {
        if (StartGameOverOps)
        {
            StartCoroutine(GameOverOperations());
            StartGameOverOps = false;
        }
       
    }

    IEnumerator GameOverOperations()
    {
        isGameOver = true;
        // The last-row collider is removed so its trigger cannot set ChangeRefFruit while the game
        // is over.
        GameObject LastRowCollider = GameObject.FindGameObjectWithTag("LastRowCollider");
        if (LastRowCollider) {
            Destroy(LastRowCollider);
        }
        BackGroundCanvas.GetComponent<Animator>().SetTrigger(BG_GameOVer_Hash);
        yield return new WaitForSeconds(1.5f);
        GameOverCanvas.SetActive(true);

        if (FlashingBGMusic.activeSelf)
        {
            FirstLevelController.isStopFlashingBg = true;
        }

        if (StartController.isInternetActive && VideoWatchCount < 1 && FirstLevelController.isLevelSuccess && !FirstLevelController.isStopChangingFruits)
        {
            GameOverPanel.SetActive(false);
            ContinuePanel.SetActive(true);
        }
        else
        {
            GameOverCount++;
            // Message by level: below 7 asks for 70 points, 7 and 13 report a wrong touch, 8 a
            // miss, and 14 and 15 either. Other levels keep the existing text.
            if (FirstLevelController.LevelNo < 7)
            {
                GameOverText.GetComponent<UnityEngine.UI.Text>().text = "GET AT LEAST 70 POINTS!";
            }
            else if (FirstLevelController.LevelNo == 7 || FirstLevelController.LevelNo == 13)
            {
                GameOverText.GetComponent<UnityEngine.UI.Text>().text = "YOU TOUCHED WRONG FRUIT";
            }
            else if (FirstLevelController.LevelNo == 8)
            {
                GameOverText.GetComponent<UnityEngine.UI.Text>().text = "YOU MISSED A FRUIT!";
            }
            else if (FirstLevelController.LevelNo == 14 || FirstLevelController.LevelNo == 15)
            {
                GameOverText.GetComponent<UnityEngine.UI.Text>().text = "YOU MISSED A FRUIT! OR TAPPED ON A WRONG FRUIT!";
            }

            ContinuePanel.SetActive(false);
            GameOverPanel.SetActive(true);
            // For example, a stored 50 and 80 points saves 80; a tie writes nothing.
            if (RecordedHighScore < FirstLevelController.GamePoints)
            {
                PlayerPrefs.SetInt("HighScore", FirstLevelController.GamePoints);
            }
            _PLAYER_PREFS.TotalGamePoints += FirstLevelController.GamePoints;
            _PLAYER_PREFS.isUpdatePrefs = true;

            GoogleAnalytics_Handler.isCallAnalyticsOnGameOver = true;
            yield return new WaitForSeconds(2f);
            AdMob_Handler.ShowGameOverAd = true;
        }
    }

    public void Continue_LifeClick()
    {
        isGameOver = false;
        // Both continue handlers step RandomReferenceFruit_Count and SpawnInterval_Count back by
        // one before play resumes.
        FirstLevelController.RandomReferenceFruit_Count--;
        FirstLevelController.SpawnInterval_Count--;
        isContinueClicked = true;

        FirstLevelController.GameLifes--;
        FirstLevelController.isCheckForGameLives = true;

        GoogleAnalytics_Handler.isLifeChosed = true;
        GoogleAnalytics_Handler.isCallContinueAnalytics = true;

        // Scans the active GameObjects and destroys fruits and the last-row collider by tag, so
        // the resumed round starts on an empty field.
        GameObject[] LeftOverFruits = FindObjectsOfType<GameObject>();
        foreach (GameObject FruitsOnScene in LeftOverFruits)
        {
            if (FruitsOnScene.gameObject.tag == "ReferenceFruit" || FruitsOnScene.gameObject.tag == "NOTReferenceFruit" 
            || FruitsOnScene.gameObject.tag == "LastRowCollider")
            {
                Destroy(FruitsOnScene.gameObject);
            }
        }

        GameOverCanvas.SetActive(false);
        // The life continue changes the reference fruit at once, while the ad continue waits for
        // the ad, if one is shown, to close.
        FirstLevelController.ChangeRefFruit = true;
    }

    public void Continue_AdClick()
    {
        isGameOver = false;
        isContinueClicked = true;
        GoogleAnalytics_Handler.isVideoChosed = true;
        GoogleAnalytics_Handler.isCallContinueAnalytics = true;
        FirstLevelController.RandomReferenceFruit_Count--;
        FirstLevelController.SpawnInterval_Count--;

        GameObject[] LeftOverFruits = FindObjectsOfType<GameObject>();
        foreach (GameObject FruitsOnScene in LeftOverFruits)
        {
            if (FruitsOnScene.gameObject.tag == "ReferenceFruit" || FruitsOnScene.gameObject.tag == "NOTReferenceFruit" 
            || FruitsOnScene.gameObject.tag == "LastRowCollider")
            {
                Destroy(FruitsOnScene.gameObject);
            }
        }
        GameOverCanvas.SetActive(false);
        AdMob_Handler.ShowContinueVideoAd = true;
        VideoWatchCount++;
        // Unlike the life continue, this clears ChangeRefFruit; AdMob_Handler sets it when the ad
        // closes or when no ad can be shown.
        FirstLevelController.ChangeRefFruit = false;
    }

    IEnumerator WaitSecondsForVideoFinish(int Seconds)
    {
        yield return StartCoroutine(FirstLevelController.WaitForRealSeconds(Seconds));
        Time.timeScale = 1;
    }

}
