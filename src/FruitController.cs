/*
 * Drives one falling fruit. Awake sizes it from StartController.ScreenWidthRatio and
 * FirstLevelController.Spawn_Rows_Distance. It then becomes the reference fruit if
 * Reference_Fruit_Prefab is set, consuming that flag; otherwise it picks another sprite by the
 * level's rules. Each frame it compares TouchedFruitID, written by TouchCollider, with its own
 * instance ID. A match starts OnClickFruit, which scores a reference fruit or, on wrong-touch
 * levels, starts game over. A reference fruit that reaches the BottomShredder starts game over on
 * missed-fruit levels.
 */
using UnityEngine;
using System.Collections;
public class FruitController : MonoBehaviour {

    public SoundFX_Manager SoundEffects;                            // Sound Controller Script
    public float speed;                                             // Speed of the Fruits
    public GameObject TheFruit;                                     // Fruit GameObject For Text, Sprite
    public GameObject TheSplash;                                    // Splash Animation
    private int SplashAnimHash = Animator.StringToHash("IsSplashed");
    private int WrongTouchHash = Animator.StringToHash("WrongTouch");
    private int ReturnFruitIdleHash = Animator.StringToHash("ReturnFruitIdle");
    private int[] FruitSpriteAnimHashes = {Animator.StringToHash("RotateClockwise"),Animator.StringToHash("RotateCounterClockwise"),
    Animator.StringToHash("UpAndDown") , Animator.StringToHash("DownAndUp")}; 
    /// <summary>
    /// TouchCollider stores the instance ID of whatever it hits, so equality with this value means
    /// this fruit was touched.
    /// </summary>
    private int thisPrefabID;
	private bool isReferenceFruit;                      
    private bool isOnClickFruitStarted;
    public GameObject ExplosionPrefab;                              // Particle on fruit touched when level is "DoublePoints".
    private float touchToleranceY;
    private float touchToleranceX;

    void Awake() {
        SoundEffects = FindObjectOfType<SoundFX_Manager>();
        thisPrefabID = gameObject.GetInstanceID();
        // The collider height is just under half the row spacing; for example, a spacing of 2
        // gives 0.99.
        touchToleranceY = FirstLevelController.Spawn_Rows_Distance / 2 - 0.01f;
        touchToleranceX = StartController.ScreenWidthRatio * 0.12f;
        GetComponent<BoxCollider2D>().size = new Vector2(1.2f, touchToleranceY);
        speed = FirstLevelController.Fruit_Speed;
        // Uniform scale of a fifth of ScreenWidthRatio; for example, a ratio of 5 gives scale 1.
        transform.localScale = new Vector3(StartController.ScreenWidthRatio / 5, StartController.ScreenWidthRatio / 5, 1);
        if (FirstLevelController.Reference_Fruit_Prefab) {
            isReferenceFruit = true;
            TheFruit.GetComponent<SpriteRenderer>().sprite = StartController.Fruit_Sprites[FirstLevelController.Ref_Fruit_Index] as Sprite;
            // Sprite names are split on '_'. The first part is compared as the fruit name, and the
            // second part is what the four-same modes match on. For a sprite named A_B, the splash
            // looked up is A_Splash.
            string[] SplitTheName = StartController.Fruit_Sprites[FirstLevelController.Ref_Fruit_Index].name.Split('_');
            string TheSplashName = SplitTheName[0] + "_Splash";
            foreach (UnityEngine.Object Splash_Ref_Name in StartController.Splash_Sprites) {
                if (Splash_Ref_Name.name == TheSplashName) {
                    TheSplash.GetComponent<SpriteRenderer>().sprite = Splash_Ref_Name as Sprite;
                }
            }
            gameObject.tag = "ReferenceFruit";
            // Clearing the flag means only one spawned fruit takes the reference branch until the
            // controller sets the flag again.
            FirstLevelController.Reference_Fruit_Prefab = false;
        } else {
            isReferenceFruit = false;
            int NonRefRandomIndex;
            NonRefRandomIndex = UnityEngine.Random.Range(0, StartController.Fruit_Sprites.Length);
            while (NonRefRandomIndex == FirstLevelController.Ref_Fruit_Index) {
                NonRefRandomIndex = UnityEngine.Random.Range(0, StartController.Fruit_Sprites.Length);
            }
            string[] RandomSpriteName = StartController.Fruit_Sprites[NonRefRandomIndex].name.Split('_');
            // Below level 5, the drawn sprite must also have a first name part different from
            // Reference_Fruit_Name.
            if (FirstLevelController.LevelNo < 5) {
                while (RandomSpriteName[0] == FirstLevelController.Reference_Fruit_Name) {
                    NonRefRandomIndex = UnityEngine.Random.Range(0, StartController.Fruit_Sprites.Length);
                    RandomSpriteName = StartController.Fruit_Sprites[NonRefRandomIndex].name.Split('_');
                }
            }

            // These modes replace the random draw. Same-shapes picks sprites whose second part
            // matches the reference and whose first part differs from Reference_Fruit_Name.
            // Same-fruits picks sprites with that first part and a different second part.
            if (FirstLevelController.isFourSameShapes) {
                System.Collections.Generic.List<int> NonRefShapeList = new System.Collections.Generic.List<int>(); 
                string[] RefFruitName = StartController.Fruit_Sprites[FirstLevelController.Ref_Fruit_Index].name.Split('_');
                for (int i = 0; i < StartController.Fruit_Sprites.Length; i++) {
                    RandomSpriteName = StartController.Fruit_Sprites[i].name.Split('_');
                    if (RandomSpriteName[0] != FirstLevelController.Reference_Fruit_Name && RandomSpriteName[1] == RefFruitName[1])
                    {
                        NonRefShapeList.Add(i);
                    }
                }
               
                // Integer Random.Range excludes its upper bound, so every list index can be
                // chosen; an empty list makes this indexing throw.
                NonRefRandomIndex = NonRefShapeList[UnityEngine.Random.Range(0, NonRefShapeList.Count)];

            } else if (FirstLevelController.isFourSameFruits) {
                System.Collections.Generic.List<int> NonRefFruitList = new System.Collections.Generic.List<int>();
                string[] RefFruitName = StartController.Fruit_Sprites[FirstLevelController.Ref_Fruit_Index].name.Split('_');
                for (int i = 0; i < StartController.Fruit_Sprites.Length; i++) {
                    RandomSpriteName = StartController.Fruit_Sprites[i].name.Split('_');
                    if (RandomSpriteName[0] == FirstLevelController.Reference_Fruit_Name && RandomSpriteName[1] != RefFruitName[1])
                    {
                        NonRefFruitList.Add(i);
                    }
                }
                
                NonRefRandomIndex = NonRefFruitList[UnityEngine.Random.Range(0, NonRefFruitList.Count)];
              
            }
            TheFruit.GetComponent<SpriteRenderer>().sprite = StartController.Fruit_Sprites[NonRefRandomIndex] as Sprite;
            gameObject.tag = "NOTReferenceFruit";
        }
        if (FirstLevelController.isRotationAnimationsOn) {
            int RandomSpriteAnim = UnityEngine.Random.Range(0, FruitSpriteAnimHashes.Length);
            GetComponent<Animator>().SetTrigger(FruitSpriteAnimHashes[RandomSpriteAnim]);
        }
    }

    void Start() {
        GetComponent<Rigidbody2D>().velocity = new Vector3(0, -speed, 0);
    }

    void Update() {
        // A touched reference fruit records its x in ignoreColumn, and a non-reference fruit
        // touched at that same x is ignored. isOnClickFruitStarted keeps a fruit from starting
        // OnClickFruit twice.
        if (FirstLevelController.TouchedFruitID == thisPrefabID && !isOnClickFruitStarted && gameObject.tag == "ReferenceFruit") {
            StartCoroutine(OnClickFruit());
            FirstLevelController.ignoreColumn = transform.position.x;
            isOnClickFruitStarted = true;
        } else if (FirstLevelController.TouchedFruitID == thisPrefabID && !isOnClickFruitStarted && gameObject.tag == "NOTReferenceFruit") {
            if (FirstLevelController.ignoreColumn != transform.position.x) {
                StartCoroutine(OnClickFruit());
                isOnClickFruitStarted = true;
            }
        }

        // Once the game is over, every fruit except the touched one stops.
        if (GameOverOps.isGameOver && FirstLevelController.TouchedFruitID != thisPrefabID) {
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        }
    }

    IEnumerator OnClickFruit() {
        if (isReferenceFruit && !GameOverOps.isGameOver) {
            // The fruit drops to 40% of its speed while the splash plays, then it is destroyed
            // after 0.2 seconds.
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, -speed * 0.4f, 0);
            // Splash Animation 
            GetComponent<Animator>().SetTrigger(SplashAnimHash);
            if (!FirstLevelController.isDoublePoints) {
                SoundEffects.PlaySoundFX("SplashSound");
            } else {
                Instantiate(ExplosionPrefab, gameObject.transform.position, Quaternion.identity);
            }

            FirstLevelController.ChangeGamePoints = true;
            FirstLevelController.Splashed_Ref_Fruit_Count++;
            FirstLevelController.FruitsTapped++;

            yield return new WaitForSeconds(0.2f);
            Destroy(gameObject);
        } else if (!isReferenceFruit && !GameOverOps.isGameOver && FirstLevelController.isWrongTouchGameOver) {
            GetComponent<Animator>().SetTrigger(ReturnFruitIdleHash);
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            SoundEffects.PlaySoundFX("WrongTouchSound");
            GetComponent<Animator>().SetTrigger(WrongTouchHash);

            GameOverOps.StartGameOverOps = true;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "BottomShredder" && !GameOverOps.isGameOver && isReferenceFruit && FirstLevelController.isMissedFruitGameOver) {
            GetComponent<Animator>().SetTrigger(ReturnFruitIdleHash);
            SoundEffects.PlaySoundFX("WrongTouchSound");
            // The missed fruit is moved to the shredder's x at y -7 and stopped, then game over
            // starts through the flag that GameOverOps polls.
            transform.position = new Vector3(other.gameObject.transform.position.x, -7f, other.gameObject.transform.position.z);
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            GetComponent<Animator>().SetTrigger(WrongTouchHash);
            GameOverOps.StartGameOverOps = true;
        }
    }
}
