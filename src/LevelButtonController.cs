using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButtonController : MonoBehaviour
{
    /// <summary>
    /// Creating a MonoBehaviour with new leaves it with no GameObject.
    /// </summary>
    GeneralMenuHandler MenuHandler = new GeneralMenuHandler();
    
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    /// <summary>
    /// Opens the level whose number the button's text shows.
    /// </summary>
    public void OpenLevel()
    { 
        Text buttonText = GetComponentInChildren<Text>();
        MenuHandler.OpenLevel(int.Parse(buttonText.text));
    }

}
