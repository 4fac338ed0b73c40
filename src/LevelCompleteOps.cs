/*
 * Checks a level-finished flag each frame and then grades the level's points. Below 70 hands
 * control to game over; otherwise it picks a one-to-three star sprite, saves progress, plays the
 * completion animation and shows the score as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class LevelCompleteOps : MonoBehaviour {
	public GameObject LevelCompleteCanvas;

	public GameObject ScoreText;

	public GameObject Stars;
	double GamePointRatio;
	int LevelCompleteHash=Animator.StringToHash("LevelComplete");
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(FirstLevelController.isLevelFinished)
		{
			StartCoroutine(LevelCompleteOperations());
			// Clearing the flag after starting the coroutine runs it once per finish; if the flag
			// stayed set, a new coroutine would start every frame.
			FirstLevelController.isLevelFinished=false;
		}
	}

	IEnumerator LevelCompleteOperations()
	{
		GamePointRatio=FirstLevelController.GamePoints;
		if(GamePointRatio<70)
		{
			FirstLevelController.isLevelSuccess=false;
			GameOverOps.StartGameOverOps=true;
			GoogleAnalytics_Handler.isCallAnalyticsOnLevelSucces=true;
			yield break;
		}
		else if(GamePointRatio<=80 && GamePointRatio >=70)
		{
			Stars.GetComponent<Image>().sprite=StartController.Star_Images[0] as Sprite;
		}
		else if(GamePointRatio>80 && GamePointRatio<90)
		{
			Stars.GetComponent<Image>().sprite=StartController.Star_Images[1] as Sprite;
		}
		else if(GamePointRatio>=90)
		{
			Stars.GetComponent<Image>().sprite=StartController.Star_Images[2] as Sprite;
		}
		GoogleAnalytics_Handler.isCallAnalyticsOnLevelSucces=true;
		_PLAYER_PREFS.LastOpenedLevel=FirstLevelController.LevelNo;
		_PLAYER_PREFS.isUpdatePrefs=true;
		LevelCompleteCanvas.GetComponent<Animator>().SetTrigger(LevelCompleteHash);
		ScoreText.GetComponent<Text>().text=FirstLevelController.GamePoints.ToString()+" %";
		yield return new WaitForSeconds(1);
	}
}
