/*
 * Enables level buttons up to _PLAYER_PREFS.LastOpenedLevel and loads scene 0 on Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelsController : MonoBehaviour {

    public GameObject[] LevelButton;
    public int LevelsCount;

	// Use this for initialization
	void Start () {
	    // Starts at 1, so button 0 keeps its inspector state; LevelsCount must not exceed the
	    // LevelButton length.
	    for (int x = 1; x < LevelsCount; x++)
		{
			if (x > _PLAYER_PREFS.LastOpenedLevel)
			{
				LevelButton[x].gameObject.GetComponent<Button>().interactable = false;
			}
			else
			{
				LevelButton[x].gameObject.GetComponent<Button>().interactable = true;
			}
		} 
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
	}
}
