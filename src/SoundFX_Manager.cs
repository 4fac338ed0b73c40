using UnityEngine;
using System.Collections.Generic;

public class SoundFX_Manager : MonoBehaviour 
{

	public static string SoundToPlay=null;	
	public static bool isSoundPlay;
	//Dicitionary to store scene SoundFX Independent AudioClips in a dictionary
	Dictionary<string,AudioClip> SoundFX_AudioClips=new Dictionary<string, AudioClip>();
	// These sounds are not connected directly to any prefab or game object
	[Header("Sound FX Independent AudioClips (These clips are not directly used in a prefab or game object)")]
	public AudioClip RefFruitChangeSound;
	//RefFruit Change on right touch
	public AudioClip WrongTouchSound;
	//Player gest touches wrong fruit rather than RefFruit 
	public AudioClip SplashSound;
	// Use this for initialization


	void Awake ()
	{
		// Keys must match the names passed to PlaySoundFX; an unknown name makes the dictionary
		// lookup throw KeyNotFoundException.
		SoundFX_AudioClips.Add("RefFruitChangeSound",RefFruitChangeSound);		
		SoundFX_AudioClips.Add("WrongTouchSound",WrongTouchSound);		
		SoundFX_AudioClips.Add("SplashSound",SplashSound);
		
		// Reads the static setting, so _PLAYER_PREFS must have loaded it first; without an
		// AudioSource nothing changes.
		if(_PLAYER_PREFS.isSoundFXOn=="On" && GetComponent<AudioSource>())
		{
		GetComponent<AudioSource>().mute=false;
		}
		else if(_PLAYER_PREFS.isSoundFXOn=="Off" && GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().mute=true;
		}
	}
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void PlaySoundFX (string AudioClip_Name)
	{
		if(_PLAYER_PREFS.isSoundFXOn=="On")
		{
			// PlayClipAtPoint plays through a temporary source, so this component's mute does not
			// reach it; the On check does.
			AudioSource.PlayClipAtPoint(SoundFX_AudioClips[AudioClip_Name],transform.position);
		}
	}
}
