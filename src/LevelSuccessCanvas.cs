/*
 * When enabled, shows the score, the splash percentage and a star sprite. ContinueGame restores
 * timeScale, flags the level start and hides the canvas.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class LevelSuccessCanvas : MonoBehaviour
{
    public GameObject ScoreText;
    public GameObject PercentText;
    public GameObject LevelStars;
    public Sprite[] Stars_Count = new Sprite[3]; // 0, 1, 2(max) image sprites as Star count

    private void OnEnable()
    {
        // Star bands: above 49 and below 61 gives sprite 0, above 60 and below 81 sprite 1, and
        // above 80 sprite 2. A value of 49 or less leaves the image's previous sprite in place.
        if (FirstLevelController.splash_percentage > 49 && FirstLevelController.splash_percentage < 61)
        {
            LevelStars.GetComponent<UnityEngine.UI.Image>().sprite = Stars_Count[0];
        }
        else if (FirstLevelController.splash_percentage > 60 && FirstLevelController.splash_percentage < 81)
        {
            LevelStars.GetComponent<UnityEngine.UI.Image>().sprite = Stars_Count[1];
        }
        else if (FirstLevelController.splash_percentage > 80)
        {
            LevelStars.GetComponent<UnityEngine.UI.Image>().sprite = Stars_Count[2];
        }

        ScoreText.GetComponent<UnityEngine.UI.Text>().text = FirstLevelController.GamePoints.ToString();
        PercentText.GetComponent<UnityEngine.UI.Text>().text = "% " + FirstLevelController.splash_percentage.ToString();
    }

    public void ContinueGame()
    {
        Time.timeScale = 1;
        FirstLevelController.isLevelStart = true;
        gameObject.SetActive(false);
    }
}
