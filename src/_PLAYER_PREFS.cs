/*
 * Loads saved settings, counters and achievement states from PlayerPrefs into static fields in
 * Awake, writing defaults on the first run. Other scripts read and change these statics directly,
 * then raise isUpdatePrefs. Update writes all the statics back to PlayerPrefs on the next frame
 * and clears the flag.
 */
using UnityEngine;

public class _PLAYER_PREFS : MonoBehaviour {
	public static string isTutorialOn,isSoundFXOn,isGameMusicOn;
	public static int FlashingBGCount,TotalGamePoints,LastOpenedLevel;
	public static bool isUpdatePrefs=true;
	/// <summary>
	/// Runs parallel to Achivement_Names: entry i holds the saved value for name i, which starts as
	/// "NotAchieved".
	/// </summary>
	public static string[] GetAchievement;
	//This string holds achievement Group Names
	private string[] Achivement_Names=
		new string[]{"MyFirstGame","FruitSplaser","AGoodStart",
		"Concentration","ConcentrationMaster",
		"EagleEye",
		"JuniorFruitRunner","SeniorFruitRunner","MightyFruitRunner"};
	
	public string isPrefsSavedFirstTime;
	// Use this for initialization
	void Awake () 
	{
		GetAchievement=new string[Achivement_Names.Length];
		isPrefsSavedFirstTime=PlayerPrefs.GetString("isPrefsSavedFirstTime");
		// Any stored value other than "Yes", including a missing key, causes the defaults to be
		// written.
		if(isPrefsSavedFirstTime!="Yes")
		{
			PlayerPrefs.SetString("isPrefsSavedFirstTime","Yes");
			PlayerPrefs.SetString("isTutorialOn","On");
			PlayerPrefs.SetString("isSoundFXOn","On");
			PlayerPrefs.SetString("isGameMusicOn","On");
			PlayerPrefs.SetInt("FlashingBGCount",0);
			PlayerPrefs.SetInt("TotalGamePoints",0);
			PlayerPrefs.SetInt("LastOpenedLevel",1);
			foreach( string item in Achivement_Names)
			{
				PlayerPrefs.SetString(item,"NotAchieved");				
			}
		}
		
		isTutorialOn=PlayerPrefs.GetString("isTutorialOn");
		isSoundFXOn=PlayerPrefs.GetString("isSoundFXOn");
		isGameMusicOn=PlayerPrefs.GetString("isGameMusicOn");
		FlashingBGCount=PlayerPrefs.GetInt("FlashingBGCount");
		TotalGamePoints=PlayerPrefs.GetInt("TotalGamePoints");
		LastOpenedLevel=PlayerPrefs.GetInt("LastOpenedLevel");
		for (int i=0;i<Achivement_Names.Length;i++)
		{
			GetAchievement[i]=PlayerPrefs.GetString(Achivement_Names[i]);
		}
		// Writes the just-loaded values straight back; because isUpdatePrefs starts true, Update
		// writes them again on the first frame.
		UpdatePrefs();
	}
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isUpdatePrefs==true)
		{
			UpdatePrefs();
			isUpdatePrefs=false;
		}
	}
	
	
	private void UpdatePrefs()
	{
		
		PlayerPrefs.SetString("isTutorialOn",isTutorialOn);
		PlayerPrefs.SetString("isSoundFXOn",isSoundFXOn);
		PlayerPrefs.SetString("isGameMusicOn",isGameMusicOn);
		PlayerPrefs.SetInt("FlashingBGCount",FlashingBGCount);
		PlayerPrefs.SetInt("TotalGamePoints",TotalGamePoints);
		PlayerPrefs.SetInt("LastOpenedLevel",LastOpenedLevel);
		for (int i=0;i<Achivement_Names.Length;i++)
		{
			PlayerPrefs.SetString(Achivement_Names[i],GetAchievement[i]);
		}
	}
	
}
