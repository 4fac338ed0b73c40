using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers that move between the screens.
/// </summary>
public class GeneralMenuHandler : MonoBehaviour 
{
	public static bool isRestart;
	public GameObject OptionsMenu;									// Prefab, since closing the options menu destroys it

	public void LoadScene(int BuildIndex)
	{
		SceneManager.LoadScene(BuildIndex);
	}

	/// <summary>
	/// Levels start after the start and level list screens, so level n is build index n + 1.
	/// </summary>
	public void OpenLevel(int LevelNo)
	{
		SceneManager.LoadScene(LevelNo + 1);
	}

	/// <summary>
	/// The restart is logged by the analytics handler before the scene is loaded again.
	/// </summary>
	public void RestartLevel()
	{
		isRestart = true;
		GoogleAnalytics_Handler.isCallContinueAnalytics = true;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void OpenOptions()
	{
		Instantiate(OptionsMenu);
	}
}
