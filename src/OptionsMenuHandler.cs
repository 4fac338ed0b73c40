/*
 * Drives an options menu for three on/off settings stored as "On"/"Off" strings in _PLAYER_PREFS.
 * Each toggle flips its string, sets _PLAYER_PREFS.isUpdatePrefs so the values get written to
 * PlayerPrefs, and sets a static flag so the next Update redraws the button sprites. The music
 * toggle also flags GameMusicPlayer to re-mute or unmute.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuHandler : MonoBehaviour 
{
	public static bool isUpdateButtons=false;
	public GameObject SoundFx_Button,Tutorial_Button,GameMusic_Button;
	/// <summary>
	/// Index 0 is the Off sprite and index 1 the On sprite.
	/// </summary>
	public Sprite[] OnOffButtons=new Sprite[2];
	// Use this for initialization
	void Start () 
	{
		OnOffToggleButton();

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isUpdateButtons==true)
		{
			OnOffToggleButton();
			isUpdateButtons=false;
		}
	
	}

	private void OnOffToggleButton()
	{
		// A value that is neither "On" nor "Off" leaves the sprite unchanged.
		if(_PLAYER_PREFS.isSoundFXOn=="On")
		{
			SoundFx_Button.GetComponent<Image>().sprite= OnOffButtons[1];		
		}
		else if(_PLAYER_PREFS.isSoundFXOn=="Off")
		{
			SoundFx_Button.GetComponent<Image>().sprite= OnOffButtons[0];		
		}

		if(_PLAYER_PREFS.isTutorialOn=="On")
		{
			Tutorial_Button.GetComponent<Image>().sprite= OnOffButtons[1];		
		}
		else if(_PLAYER_PREFS.isTutorialOn=="Off")
		{
			Tutorial_Button.GetComponent<Image>().sprite= OnOffButtons[0];		
		}
		
		if(_PLAYER_PREFS.isGameMusicOn=="On")
		{
			GameMusic_Button.GetComponent<Image>().sprite= OnOffButtons[1];		
		}
		else if(_PLAYER_PREFS.isGameMusicOn=="Off")
		{
			GameMusic_Button.GetComponent<Image>().sprite= OnOffButtons[0];		
		}
	}
	public void ToggleTutorial()
	{
		Debug.Log("_PLAYER_PREFS.isTutorialOn "+_PLAYER_PREFS.isTutorialOn);
		// A value other than "On" or "Off" is left as it is, but saving and redrawing are still
		// requested.
		if(_PLAYER_PREFS.isTutorialOn=="On")
		{
			_PLAYER_PREFS.isTutorialOn="Off";
		}
		else if(_PLAYER_PREFS.isTutorialOn=="Off")
		{
			_PLAYER_PREFS.isTutorialOn="On";
		}
		_PLAYER_PREFS.isUpdatePrefs=true;
		isUpdateButtons=true;
	}

	public void ToggleSoundFX()
	{
		if(_PLAYER_PREFS.isSoundFXOn=="On")
		{
			_PLAYER_PREFS.isSoundFXOn="Off";
		}
		else if(_PLAYER_PREFS.isSoundFXOn=="Off")
		{
			_PLAYER_PREFS.isSoundFXOn="On";
		}
		_PLAYER_PREFS.isUpdatePrefs=true;
		isUpdateButtons=true;
	}
	
	public void ToggleGameMusic()
	{
		if(_PLAYER_PREFS.isGameMusicOn=="On")
		{
			_PLAYER_PREFS.isGameMusicOn="Off";
		}
		else if(_PLAYER_PREFS.isGameMusicOn=="Off")
		{
			_PLAYER_PREFS.isGameMusicOn="On";
		}
		_PLAYER_PREFS.isUpdatePrefs=true;
		isUpdateButtons=true;
		GameMusicPlayer.isUpdateGameMusic=true;
	}

	public void CloseOptions()
	{
		Destroy(gameObject);
	}
}
