// The game's scenes, made in code as the engine would load them: only what the scripts look up,
// tag or refer to, with the game's own components, wired as in the inspector and the buttons'
// OnClick lists. Sprites and clips are blank placeholders with names.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code when the host loads that build index. Register has to run
/// before the first LoadScene, as Game.Start does, or the host has no builder for the index.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build index 0 is the start screen and 1 the level list. The fifteen levels take indices 2 to
    /// 16, so level n is index n + 1, which matches GeneralMenuHandler.OpenLevel and
    /// FirstLevelController's LevelNo.
    /// </summary>
    public const int StartScreenScene = 0, LevelListScene = 1, FirstLevelScene = 2, Levels = 15;

    public static void Register()
    {
        EngineHost.SceneBuilders[StartScreenScene] = StartScreen;
        EngineHost.SceneBuilders[LevelListScene] = LevelList;
        // All fifteen level indices share the one Level builder, which reads its level number from
        // the active scene's build index.
        for (int index = FirstLevelScene; index < FirstLevelScene + Levels; index++) EngineHost.SceneBuilders[index] = Level;
    }

    /// <summary>
    /// The sprite carries only a name, and that name is what the look command prints for images and
    /// sprite renderers.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// A null parent leaves the object at the root. The position is set in world space, and z is
    /// always 0.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// When text is given, the object gets a Text and no Image. Otherwise it gets an Image whose
    /// sprite stays null when no sprite name is passed, so Look shows nothing for it unless
    /// something sets a sprite later.
    /// </summary>
    static GameObject Ui(string name, Transform parent, string sprite = null, string text = null)
    {
        GameObject g = Make(name, parent, 0, 0, typeof(RectTransform));
        if (text != null) g.AddComponent<Text>().text = text;
        else g.AddComponent<Image>().sprite = sprite == null ? null : Art(sprite);
        return g;
    }

    /// <summary>
    /// The object's name is what the host's click command matches, and only while the button is
    /// interactable. Its Image has no sprite.
    /// </summary>
    static GameObject ButtonObject(string name, Transform parent, Action onClick)
    {
        GameObject g = Ui(name, parent);
        g.AddComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    /// <summary>In every scene: camera, canvas, settings, ads, analytics and the menu handler.</summary>
    static (GeneralMenuHandler menu, GoogleAnalytics_Handler analytics, Transform canvas) Common(bool showLoadingScreen)
    {
        // Camera.main finds the camera by the MainCamera tag, so the tag must be set before the
        // next line reads Camera.main.
        Make("Main Camera", null, 0, 0, typeof(Camera)).tag = "MainCamera";
        // With a size of 8, Look shows objects whose y lies between -8 and 8. StartController gets
        // a world width of 8 * 2 * 720 / 1280 = 9 units from it on the fixed screen.
        Camera.main.orthographicSize = 8;
        Make("PlayerPrefs", null, 0, 0, typeof(_PLAYER_PREFS));
        Transform canvas = Make("Canvas", null, 0, 0, typeof(RectTransform), typeof(Canvas), typeof(_GET_SceneMainCameraForCanvas)).transform;
        var ads = Make("AdMob", null, 0, 0, typeof(AdMob_Handler)).GetComponent<AdMob_Handler>();
        ads.LoadingScreen = Ui("LoadingScreen", canvas, "Loading");
        // The start and level-list scenes call Common(true) and begin with the loading screen
        // showing. Levels call Common(false) and begin with it hidden.
        ads.LoadingScreen.SetActive(showLoadingScreen);
        GameObject analytics = Make("Analytics", null, 0, 0, typeof(GoogleAnalyticsV3), typeof(GoogleAnalytics_Handler));
        // The analytics handler is pointed at the V3 component that sits on the same object.
        analytics.GetComponent<GoogleAnalytics_Handler>().googleAnalytics = analytics.GetComponent<GoogleAnalyticsV3>();
        var menu = Make("Menu", null, 0, 0, typeof(GeneralMenuHandler)).GetComponent<GeneralMenuHandler>();
        // The scene builders wire their buttons to these three objects.
        return (menu, analytics.GetComponent<GoogleAnalytics_Handler>(), canvas);
    }

    static void StartScreen()
    {
        var (menu, analytics, canvas) = Common(true);
        Make("GameMusic", null, 0, 0, typeof(AudioSource), typeof(GameMusicPlayer));
        Make("StartController", null, 0, 0, typeof(StartController));
        // OptionsMenu returns a prefab, and OpenOptions instantiates a fresh copy of it on each
        // press.
        menu.OptionsMenu = OptionsMenu();
        // Play goes to the level list at build index 1.
        ButtonObject("PlayButton", canvas, () => menu.LoadScene(LevelListScene));
        ButtonObject("OptionsButton", canvas, menu.OpenOptions);
        ButtonObject("QuitButton", canvas, analytics.AnalyticsOnGameQuit);
    }

    static GameObject OptionsMenu()
    {
        GameObject menu = Make("OptionsMenu", null, 0, 0, typeof(RectTransform), typeof(OptionsMenuHandler));
        var handler = menu.GetComponent<OptionsMenuHandler>();
        // The Off sprite comes first and On second.
        handler.OnOffButtons = new[] { Art("Off"), Art("On") };
        handler.SoundFx_Button = ButtonObject("SoundFxButton", menu.transform, handler.ToggleSoundFX);
        handler.Tutorial_Button = ButtonObject("TutorialButton", menu.transform, handler.ToggleTutorial);
        handler.GameMusic_Button = ButtonObject("GameMusicButton", menu.transform, handler.ToggleGameMusic);
        ButtonObject("CloseButton", menu.transform, handler.CloseOptions);
        // Everything made above becomes the prefab that is returned.
        return EngineHost.Prefab(menu);
    }

    static void LevelList()
    {
        var (_, _, canvas) = Common(true);
        var levels = Make("LevelsController", null, 0, 0, typeof(LevelsController)).GetComponent<LevelsController>();
        // The count and the button array both hold Levels, which is fifteen.
        levels.LevelsCount = Levels;
        levels.LevelButton = Enumerable.Range(1, Levels).Select(n =>
        {
            GameObject button = Ui("Level" + n, canvas);
            // Each level button's click calls the LevelButtonController on that same object.
            button.AddComponent<Button>().onClick.AddListener(button.AddComponent<LevelButtonController>().OpenLevel);
            // The child text shows the level number, counting from 1.
            Ui("Number", button.transform, text: n.ToString());
            return button;
        }).ToArray();
    }

    static void Level()
    {
        // This runs while the level's own scene is active, so build index 2 gives level 1, and the
        // info text reads "LEVEL 1".
        int level = SceneManager.GetActiveScene().buildIndex - 1;
        var (menu, analytics, canvas) = Common(false);
        var sounds = Make("SoundFX", null, 0, 0, typeof(AudioSource), typeof(SoundFX_Manager)).GetComponent<SoundFX_Manager>();
        // The clips are named after the strings passed to PlaySoundFX, such as
        // "RefFruitChangeSound" in StartPhase.
        sounds.RefFruitChangeSound = new AudioClip { name = "RefFruitChangeSound" };
        sounds.WrongTouchSound = new AudioClip { name = "WrongTouchSound" };
        sounds.SplashSound = new AudioClip { name = "SplashSound" };
        GameObject background = Ui("Background", canvas, "Background");
        // The background's Animator is handed to GameOverOps below as BackGroundCanvas.
        background.AddComponent<Animator>();
        GameObject flashing = Ui("FlashingBackground", canvas, "FlashingBackground");
        GameObject reference = Ui("ReferenceFruit", canvas);
        // y 7 lies inside the camera's view of plus or minus 8. StartPhase swaps the sprite of
        // this image each phase.
        reference.transform.position = new Vector3(0, 7, 0);

        GameObject tutorial = Ui("Tutorial", canvas);
        // The tutorial stays hidden until FirstLevelController.Start activates it, which happens
        // only when the tutorial setting is "On".
        tutorial.SetActive(false);
        var tutorialCanvas = tutorial.AddComponent<TutorialCanvas>();
        GameObject slides = Ui("Slides", tutorial.transform);
        slides.SetActive(false);
        for (int n = 1; n <= 3; n++)
        {
            GameObject slide = Ui("Slides_" + n, slides.transform, "Slides_" + n);
            Ui("Hint", slide.transform, text: "Tip " + n);
            // Of the three slides, only the first starts active.
            slide.SetActive(n == 1);
        }
        // The single entry is the slides container, not the separate slides.
        tutorialCanvas.Levels = new[] { slides };
        tutorialCanvas.NextSlideButton = ButtonObject("NextButton", tutorial.transform, tutorialCanvas.ShowNextSlide);

        GameObject info = Ui("LevelInfo", canvas, text: "LEVEL " + level);
        // FirstLevelController.Update activates the info once ShowLevelInfoText is set, and its Go
        // button calls StartLevel.
        info.SetActive(false);
        info.AddComponent<Rigidbody2D>();
        var infoText = info.AddComponent<LevelInfoText>();
        infoText.GoOnButton = ButtonObject("GoButton", info.transform, infoText.StartLevel);

        GameObject success = Ui("LevelSuccess", canvas);
        // EndPhase activates this canvas between phases while time is stopped. Its Continue button
        // calls ContinueGame.
        success.SetActive(false);
        var successCanvas = success.AddComponent<LevelSuccessCanvas>();
        successCanvas.ScoreText = Ui("SuccessScore", success.transform, text: "");
        successCanvas.PercentText = Ui("SuccessPercent", success.transform, text: "");
        successCanvas.LevelStars = Ui("SuccessStars", success.transform);
        // These sprites stand for one, two and three stars, in that order.
        successCanvas.Stars_Count = new[] { Art("Stars_1"), Art("Stars_2"), Art("Stars_3") };
        ButtonObject("ContinueButton", success.transform, successCanvas.ContinueGame);

        var gameOver = Make("GameOverOps", null, 0, 0, typeof(GameOverOps)).GetComponent<GameOverOps>();
        gameOver.BackGroundCanvas = background;
        gameOver.FlashingBGMusic = flashing;
        gameOver.GameOverCanvas = Ui("GameOverCanvas", canvas);
        // The game-over canvas starts hidden. Its panels hold the restart, level-list and quit
        // buttons and the continue choices.
        gameOver.GameOverCanvas.SetActive(false);
        Transform gameOverCanvas = gameOver.GameOverCanvas.transform;
        gameOver.GameOverCanvas.AddComponent<GameOverCanvas>().ScoreText = Ui("GameOverScore", gameOverCanvas, text: "");
        gameOver.GameOverPanel = Ui("GameOverPanel", gameOverCanvas);
        gameOver.GameOverText = Ui("GameOverText", gameOver.GameOverPanel.transform, text: "GAME OVER");
        ButtonObject("RestartButton", gameOver.GameOverPanel.transform, menu.RestartLevel);
        ButtonObject("LevelsButton", gameOver.GameOverPanel.transform, () => menu.LoadScene(LevelListScene));
        ButtonObject("QuitButton", gameOver.GameOverPanel.transform, analytics.AnalyticsOnGameQuit);
        gameOver.ContinuePanel = Ui("ContinuePanel", gameOverCanvas);
        // This button goes to the controller as ContinueWithLifeButton, and its interactable state
        // follows GameLifes > 0.
        GameObject lifeButton = ButtonObject("LifeButton", gameOver.ContinuePanel.transform, gameOver.Continue_LifeClick);
        gameOver.ContinuePanel_Ad_Button = ButtonObject("AdButton", gameOver.ContinuePanel.transform, gameOver.Continue_AdClick);

        // The level-complete canvas is always there; its animation trigger shows it.
        var complete = Make("LevelCompleteOps", null, 0, 0, typeof(LevelCompleteOps)).GetComponent<LevelCompleteOps>();
        complete.LevelCompleteCanvas = Ui("LevelCompleteCanvas", canvas);
        complete.LevelCompleteCanvas.AddComponent<Animator>();
        complete.ScoreText = Ui("CompleteScore", complete.LevelCompleteCanvas.transform, text: "");
        complete.Stars = Ui("CompleteStars", complete.LevelCompleteCanvas.transform);
        // RestartLevel reloads the active build index, so the whole level scene is built again.
        ButtonObject("ReplayButton", complete.LevelCompleteCanvas.transform, menu.RestartLevel);
        ButtonObject("LevelListButton", complete.LevelCompleteCanvas.transform, () => menu.LoadScene(LevelListScene));

        // The detector lies below the shredder, so a missed reference fruit ends the game before the phase ends.
        foreach (var (tag, y) in new[] { ("BottomShredder", -6f), ("LastRowDetector", -6.5f) })
        {
            // Each object's name equals its tag.
            GameObject bottom = Make(tag, null, 0, y, typeof(BoxCollider2D));
            bottom.tag = tag;
            // At 20 units wide, the strip spans more than the 9-unit world width, so a fruit in
            // any column meets it.
            bottom.GetComponent<BoxCollider2D>().size = new Vector2(20, 0.2f);
        }

        // Made after LevelInfo, so that in a frame its Update comes after LevelInfoText's.
        var controller = Make("LevelController", null, 0, 0, typeof(FirstLevelController)).GetComponent<FirstLevelController>();
        // The fruit prefab holds its own explosion prefab.
        controller.Fruit_Prefab = FruitPrefab();
        controller.TouchCollider_Prefab = EngineHost.Prefab(Make("TouchCollider", null, 0, 0, typeof(BoxCollider2D), typeof(TouchCollider)));
        // FirstLevelController instantiates this 0.2-unit square at a tap and destroys it in the
        // next Update, so a tap can catch only what overlaps it at once.
        controller.TouchCollider_Prefab.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        // The four columns sit at (column - 1.5) * 9 / 4 on the 9-unit width: -3.375, -1.125,
        // 1.125 and 3.375. The last-row collider is spawned at x 0, in the gap between the two
        // middle columns.
        controller.LastRowCollider_Prefab = EngineHost.Prefab(Make("LastRowCollider", null, 0, 0, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(LastRowCollider)));
        controller.LastRowCollider_Prefab.tag = "LastRowCollider";
        // The last-row collider is tagged LastRowCollider and is only 0.02 units square.
        controller.LastRowCollider_Prefab.GetComponent<BoxCollider2D>().size = new Vector2(0.02f, 0.02f);
        controller.Reference_Fruit_Image = reference.GetComponent<Image>();
        controller.Tutorial = tutorial;
        controller.LevelInfo = info;
        controller.LevelSuccess = success;
        controller.ContinueWithLifeButton = lifeButton;
        controller.FlashingBackground = flashing;
    }

    static GameObject FruitPrefab()
    {
        GameObject explosion = Make("Explosion", null, 0, 0, typeof(Light), typeof(DestroyByTime), typeof(DestroyEffect), typeof(csLightControl));
        // The explosion's DestroyByTime is set to 1.5 seconds.
        explosion.GetComponent<DestroyByTime>().seconds = 1.5f;
        // The light control's _lihgt field gets the Light component on the same object.
        explosion.GetComponent<csLightControl>()._lihgt = explosion.GetComponent<Light>();
        GameObject fruit = Make("Fruit", null, 0, 0, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator));
        var controller = fruit.AddComponent<FruitController>();
        // The two children carry the fruit's sprite renderers, and the splash child starts
        // inactive.
        controller.TheFruit = Make("TheFruit", fruit.transform, 0, 0, typeof(SpriteRenderer));
        controller.TheSplash = Make("TheSplash", fruit.transform, 0, 0, typeof(SpriteRenderer));
        controller.TheSplash.SetActive(false);
        // The explosion becomes a prefab before the fruit does, so the fruit prefab refers to a
        // prefab and not to a scene object.
        controller.ExplosionPrefab = EngineHost.Prefab(explosion);
        return EngineHost.Prefab(fruit);
    }
}
