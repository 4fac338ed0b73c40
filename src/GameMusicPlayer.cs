/*
 * Keeps one music player alive across scene loads and mutes or unmutes its AudioSource from the
 * saved music setting, re-reading that setting whenever another script raises the static flag.
 */
using UnityEngine;

public class GameMusicPlayer : MonoBehaviour 
{

	public static bool isUpdateGameMusic=false;

	public static GameMusicPlayer instance=null;

	void Start () 
	{
		if(instance!=null)
		{
			DestroyObject(this.gameObject);
		}else
		{
			instance=this;
			DontDestroyOnLoad(this.gameObject);
		}
		UpdateGameMusic();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isUpdateGameMusic==true)
		{
			UpdateGameMusic();
			isUpdateGameMusic=false;
		}
	
	}

	private void UpdateGameMusic()
	{
		// Any value other than "On" mutes the music.
		if(_PLAYER_PREFS.isGameMusicOn=="On")
		{
			GetComponent<AudioSource>().mute=false;
		}
		else
		{
			GetComponent<AudioSource>().mute=true;
		}
	}
}
