/*
 * Each time the canvas is enabled, it writes FirstLevelController.GamePoints into the score text.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GameOverCanvas : MonoBehaviour
{
    public GameObject ScoreText;
    public GameObject PercentText;

    private void OnEnable()
    {
        ScoreText.GetComponent<UnityEngine.UI.Text>().text = FirstLevelController.GamePoints.ToString();
    }
}
