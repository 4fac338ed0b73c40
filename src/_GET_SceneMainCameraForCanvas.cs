/*
 * Points this canvas at the scene's MainCamera-tagged camera during Awake.
 */
using UnityEngine;

public class _GET_SceneMainCameraForCanvas : MonoBehaviour
{
	
	// Use this for initialization
	void Awake () 
	{
		GetComponent<Canvas>().worldCamera=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}
}
