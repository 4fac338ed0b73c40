using UnityEngine;

/// <summary>
/// Start screen: loads the art and reads the screen and the network once for the scenes after it.
/// </summary>
public class StartController : MonoBehaviour 
{
	public static Object[] Fruit_Sprites, Splash_Sprites, Star_Images;
	public static float ScreenWidthRatio;
	public static bool isInternetActive;

	void Awake () 
	{
		// Fruit sprites are named "<fruit>_<shape>" and splashes "<fruit>_Splash"; stars go from one to three.
		Fruit_Sprites = Resources.LoadAll("Fruits", typeof(Sprite));
		Splash_Sprites = Resources.LoadAll("Splashes", typeof(Sprite));
		Star_Images = Resources.LoadAll("Stars", typeof(Sprite));
		// The width of the screen in world units.
		ScreenWidthRatio = Camera.main.orthographicSize * 2 * Screen.width / Screen.height;
		isInternetActive = Application.internetReachability != NetworkReachability.NotReachable;
	}
}
