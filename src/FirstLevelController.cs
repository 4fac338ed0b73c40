using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Runs a level: each phase shows a reference fruit and drops rows of four fruits, one of them the
/// reference. Other scripts talk to it through the static flags, which it handles in Update.
/// </summary>
public class FirstLevelController : MonoBehaviour 
{
	public static int LevelNo, GamePoints, GameLifes, Ref_Fruit_Index, RandomReferenceFruit_Count, SpawnInterval_Count;
	public static int Splashed_Ref_Fruit_Count, FruitsTapped, TouchedFruitID, splash_percentage;
	public static float Fruit_Speed = 4f, Spawn_Rows_Distance = 2f, ignoreColumn;
	public static string Reference_Fruit_Name;
	public static bool ChangeRefFruit, ChangeGamePoints, Reference_Fruit_Prefab, isTouchColliderCreated, isLevelStart, isLevelFinished;
	public static bool isLevelSuccess, isStopChangingFruits, isCheckForGameLives, isStopFlashingBg, ShowLevelInfoText, isTutorialFinished;
	public static bool isDoublePoints, isFourSameShapes, isFourSameFruits, isRotationAnimationsOn, isWrongTouchGameOver, isMissedFruitGameOver;

	public SoundFX_Manager SoundEffects;							// Sound Controller Script
	public GameObject Fruit_Prefab, TouchCollider_Prefab, LastRowCollider_Prefab;
	public Image Reference_Fruit_Image;								// Shows the fruit to tap in this phase
	public GameObject Tutorial, LevelInfo, LevelSuccess;			// Tutorial, level info and between-phases canvases
	public GameObject ContinueWithLifeButton;
	public GameObject FlashingBackground;

	private const int Phases = 3, RowsPerPhase = 5, StartingLifes = 1, Columns = 4;
	private const float SpawnHeight = 9f, NoColumn = -100f;
	private bool isSpawning;
	private float NextRowTime;
	private int FinishedPhasesSplashes;
	private GameObject TouchColliderObject;

	/// <summary>
	/// Statics outlive the scene, so every level start resets them. Level scenes are build indices
	/// 2 to 16 for levels 1 to 15.
	/// </summary>
	void Awake () 
	{
		SoundEffects = FindObjectOfType<SoundFX_Manager>();
		LevelNo = SceneManager.GetActiveScene().buildIndex - 1;
		isWrongTouchGameOver = LevelNo == 7 || LevelNo >= 13;
		isMissedFruitGameOver = LevelNo == 8 || LevelNo >= 14;
		// Every third level counts double, every fourth rotates its fruits, and from level 5 up the
		// decoys share the reference's shape on odd levels and its fruit on even ones.
		isDoublePoints = LevelNo % 3 == 0;
		isRotationAnimationsOn = LevelNo % 4 == 0;
		isFourSameShapes = LevelNo >= 5 && LevelNo % 2 == 1;
		isFourSameFruits = LevelNo >= 5 && LevelNo % 2 == 0;

		GamePoints = RandomReferenceFruit_Count = SpawnInterval_Count = Splashed_Ref_Fruit_Count = FruitsTapped = splash_percentage = 0;
		TouchedFruitID = 0;
		ignoreColumn = NoColumn;
		ChangeRefFruit = ChangeGamePoints = Reference_Fruit_Prefab = isTouchColliderCreated = isLevelStart = isLevelFinished = false;
		isStopChangingFruits = isCheckForGameLives = isStopFlashingBg = ShowLevelInfoText = isTutorialFinished = false;
		isLevelSuccess = true;
		GameLifes = StartingLifes;
	}

	void Start () 
	{
		if (_PLAYER_PREFS.isTutorialOn == "On")
		{
			// The tutorial's last slide restores time and asks for the level info.
			Time.timeScale = 0;
			TutorialCanvas.Level_No = LevelNo;
			Tutorial.SetActive(true);
		}
		else
		{
			ShowLevelInfoText = true;
		}
	}

	void Update () 
	{
		if (ShowLevelInfoText)
		{
			isTutorialFinished = true;
			LevelInfo.SetActive(true);
			ShowLevelInfoText = false;
		}

		// A touch collider that met no fruit in its frame is removed, so it cannot catch a fruit
		// falling into it later.
		if (isTouchColliderCreated)
		{
			Destroy(TouchColliderObject);
			isTouchColliderCreated = false;
		}
		if (Input.GetMouseButtonDown(0))
		{
			ignoreColumn = NoColumn;
			Vector3 TouchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			TouchColliderObject = Instantiate(TouchCollider_Prefab, new Vector3(TouchPoint.x, TouchPoint.y, 0), Quaternion.identity);
			isTouchColliderCreated = true;
		}

		if (ChangeRefFruit)
		{
			ChangeRefFruit = false;
			EndPhase();
		}
		if (isLevelStart)
		{
			isLevelStart = false;
			StartPhase();
		}
		if (ChangeGamePoints)
		{
			GamePoints = CountPoints();
			ChangeGamePoints = false;
		}
		if (isCheckForGameLives)
		{
			ContinueWithLifeButton.GetComponent<Button>().interactable = GameLifes > 0;
			isCheckForGameLives = false;
		}
		if (isStopFlashingBg)
		{
			FlashingBackground.SetActive(false);
			isStopFlashingBg = false;
		}
		if (isSpawning && !GameOverOps.isGameOver && Time.time >= NextRowTime)
		{
			SpawnRow();
		}
	}

	/// <summary>
	/// The first call and a continue start a phase at once; after the last phase the level is
	/// finished; otherwise time pauses on the success canvas until its continue button.
	/// </summary>
	void EndPhase ()
	{
		if (RandomReferenceFruit_Count == 0 || GameOverOps.isContinueClicked)
		{
			StartPhase();
			return;
		}
		FinishedPhasesSplashes += Splashed_Ref_Fruit_Count;
		if (RandomReferenceFruit_Count >= Phases)
		{
			isLevelFinished = true;
			return;
		}
		splash_percentage = Splashed_Ref_Fruit_Count * 100 / RowsPerPhase;
		Time.timeScale = 0;
		LevelSuccess.SetActive(true);
	}

	/// <summary>
	/// A continue has stepped the phase count back, so the interrupted phase is played again from
	/// its first row, and its splashes count anew.
	/// </summary>
	void StartPhase ()
	{
		RandomReferenceFruit_Count++;
		isStopChangingFruits = RandomReferenceFruit_Count == Phases;
		Ref_Fruit_Index = Random.Range(0, StartController.Fruit_Sprites.Length);
		Reference_Fruit_Name = StartController.Fruit_Sprites[Ref_Fruit_Index].name.Split('_')[0];
		Reference_Fruit_Image.sprite = StartController.Fruit_Sprites[Ref_Fruit_Index] as Sprite;
		SoundEffects.PlaySoundFX("RefFruitChangeSound");
		SpawnInterval_Count = 0;
		Splashed_Ref_Fruit_Count = 0;
		GamePoints = CountPoints();
		NextRowTime = Time.time;
		isSpawning = true;
	}

	/// <summary>
	/// One row a Spawn_Rows_Distance apart; the phase's last row brings the last-row collider with it.
	/// </summary>
	void SpawnRow ()
	{
		int RefColumn = Random.Range(0, Columns);
		for (int Column = 0; Column < Columns; Column++)
		{
			if (Column == RefColumn)
			{
				Reference_Fruit_Prefab = true;
			}
			float ColumnX = (Column - (Columns - 1) / 2f) * StartController.ScreenWidthRatio / Columns;
			Instantiate(Fruit_Prefab, new Vector3(ColumnX, SpawnHeight, 0), Quaternion.identity);
		}
		SpawnInterval_Count++;
		NextRowTime += Spawn_Rows_Distance / Fruit_Speed;
		if (SpawnInterval_Count == RowsPerPhase)
		{
			// Between the two middle columns, so a tap on a fruit does not reach it.
			Instantiate(LastRowCollider_Prefab, new Vector3(0, SpawnHeight, 0), Quaternion.identity);
			isSpawning = false;
		}
	}

	/// <summary>
	/// The share of the level's reference fruits splashed, 0 to 100; a splash counts twice on
	/// double-points levels.
	/// </summary>
	int CountPoints ()
	{
		int Splashes = (FinishedPhasesSplashes + Splashed_Ref_Fruit_Count) * (isDoublePoints ? 2 : 1);
		return System.Math.Min(100, Splashes * 100 / (Phases * RowsPerPhase));
	}

	/// <summary>
	/// Waits in unscaled time, so it runs out while Time.timeScale is 0.
	/// </summary>
	public static IEnumerator WaitForRealSeconds (float Seconds)
	{
		float EndTime = Time.realtimeSinceStartup + Seconds;
		while (Time.realtimeSinceStartup < EndTime)
		{
			yield return null;
		}
	}
}
