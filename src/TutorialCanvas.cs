using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialCanvas : MonoBehaviour
{
    public GameObject[] Levels;                 // The children of this object which are the group of levels instructions
    public GameObject NextSlideButton;          // To switch between the sides of the same level
    public static int Level_No;                 // The index to call the right child GameObject of this instruction screen
    // Use this for initialization
    void Start()
    {
    }

    private void OnEnable()
    {
        // Only the first level group is switched on here; Level_No is not used to choose one.
        FirstLevelController.isTutorialFinished = false;
        Levels[0].SetActive(true);

        NextSlideButton.SetActive(true);
    }

    /// <summary>
    /// Slide children are named "&lt;level&gt;_&lt;n&gt;"; this shows slide n and hides the current
    /// one, then NextPageNo becomes the current slide's number plus one.
    /// </summary>
    public void ShowNextSlide()
    {
        int NextPageNo = 0;         // No slide is numbered 0, so the shown slide counts as the current one
        int childCount = 0;
        foreach (GameObject level in Levels)
        {
            if (level.activeSelf)
            {
                foreach (RectTransform ChildRect in level.GetComponentsInChildren<RectTransform>(true))
                {
                    if (ChildRect.parent == level.transform) {    // Slides only, not the elements inside them
                        childCount++;
                        if (!ChildRect.gameObject.activeSelf && ChildRect.name == level.name + "_" + NextPageNo.ToString())
                        {
                            ChildRect.gameObject.SetActive(true); //Sets the next GameObject from Screen List
                        }

                        if (ChildRect.gameObject.activeSelf && ChildRect.name != level.name + "_" + NextPageNo.ToString())
                        {
                            string[] SplitterNames = ChildRect.name.Split('_');
                            // A child name without '_' or with a non-numeric second part makes
                            // this throw.
                            NextPageNo = short.Parse(SplitterNames[1]) + 1;
                            ChildRect.gameObject.SetActive(false); //Sets the current GameObject from Screen List
                        }
                    }
                }
                _PLAYER_PREFS.isTutorialOn = "Off"; // Ones tutorial is shown at one time, "Off" Once Clicked From Levels List.
                _PLAYER_PREFS.isUpdatePrefs = true;
            }
        }

        // childCount counts the slides of the active group; when NextPageNo passes it, the last
        // slide has been shown.
        if (NextPageNo > childCount) // means no other panels exist after the last one so close
        {
            // Restores time, which the tutorial must have paused.
            Time.timeScale = 1;
            FirstLevelController.ShowLevelInfoText = true;
            gameObject.SetActive(false);
        }
    }

}
