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
    /// Only logs the button's text component; nothing is opened.
    /// </summary>
    public void OpenLevel()
    { 
        Text buttonText = GetComponentInChildren<Text>();
        Debug.Log(buttonText);
    }

}
