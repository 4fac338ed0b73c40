using UnityEngine;

public class LevelInfoText : MonoBehaviour 
{
	private bool isStartLevel;
	public GameObject GoOnButton;
	// Use this for initialization
	void Start () 
	{
		GoOnButton.SetActive(true);	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isStartLevel==true)
		{
			StartLevel();
			isStartLevel=false;
		}
	}

	/// <summary>
	/// Sends this panel downward at 15 units per second, hides the button and asks for a new
	/// reference fruit.
	/// </summary>
	public void StartLevel()
	{
		GetComponent<Rigidbody2D>().velocity=new Vector2(0,-15);
		GoOnButton.SetActive(false);
		isStartLevel=true;
		FirstLevelController.ChangeRefFruit=true;
	}
}
