/*
 * Runs the game headless on the stubbed engine and checks it through what a player would see. Each
 * test resets the engine and the game's statics, starts the game and drives it with text commands:
 * click, wait, tap and key. It then asserts on the active objects and their texts and sprites, on
 * saved PlayerPrefs, on log lines and on analytics hits. Objects are looked up by name among
 * active ones only, so a null lookup means the object is hidden or gone. Play is the one helper
 * that reacts to the screen: it taps reference fruits frame by frame and clicks through the
 * success canvases between phases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's commands, as a player would, each test from a fresh run.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Clears the engine, the analytics hits and the statics that an earlier test could leave set,
    /// and GameOverCount starts again at 1. Going offline comes after Reset, because Reset restores
    /// local-network reachability. A positive savedLastOpenedLevel writes the prefs before
    /// Game.Start, so the game reads them as an earlier run's progress, with the tutorial off.
    /// </summary>
    static void NewRun(bool online = true, int savedLastOpenedLevel = 0)
    {
        EngineHost.Reset();
        GoogleAnalyticsV3.Hits.Clear();
        GoogleAnalytics_Handler.isSessionStarted = false;
        GameOverOps.GameOverCount = 1;
        if (!online) Application.internetReachability = NetworkReachability.NotReachable;
        if (savedLastOpenedLevel > 0)
        {
            // Progress saved by an earlier run, with the tutorial already seen.
            PlayerPrefs.SetString("isPrefsSavedFirstTime", "Yes");
            PlayerPrefs.SetString("isTutorialOn", "Off");
            PlayerPrefs.SetString("isSoundFXOn", "On");
            PlayerPrefs.SetString("isGameMusicOn", "On");
            PlayerPrefs.SetInt("LastOpenedLevel", savedLastOpenedLevel);
        }
        Game.Start();
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands) Game.Do(command);
    }

    static void OpenLevel(int level, bool online = true)
    {
        // Saves Scenes.Levels as the last opened level with the tutorial off, then goes from the
        // start screen through the level list and presses Go. The second of waiting at the end
        // lets fruits come on screen before the test looks for them.
        NewRun(online, Scenes.Levels);
        Do("click PlayButton", "click Level" + level, "wait 0.1", "click GoButton", "wait 1");
    }

    /// <summary>
    /// FindObjectsOfType searches only active, undestroyed objects, so this gives null for a hidden
    /// or removed object. When several objects share a name, the first one found wins.
    /// </summary>
    static GameObject Shown(string name) => Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
    /// <summary>
    /// Throws when the object is not shown or has no Text component.
    /// </summary>
    static string TextOf(string name) => Shown(name).GetComponent<Text>().text;
    /// <summary>
    /// Gives null for an Image with no sprite, but throws when the object is not shown.
    /// </summary>
    static string SpriteOf(string name) => Shown(name).GetComponent<Image>().sprite?.name;
    /// <summary>
    /// Counts only exact, whole-line matches, so a line that merely contains the text does not
    /// count.
    /// </summary>
    static int Logged(string line) => EngineHost.Lines.Count(l => l == line);
    static int Hits(string hit) => GoogleAnalyticsV3.Hits.Count(h => h == hit);
    /// <summary>
    /// The stub Animator keeps only its last trigger, so this is true once LevelComplete was the
    /// last trigger set on the canvas. It throws when the canvas is not shown.
    /// </summary>
    static bool Completed => Shown("LevelCompleteCanvas").GetComponent<Animator>().trigger == "LevelComplete";

    /// <summary>The fruits of that tag on screen.</summary>
    static FruitController[] Fruits(string tag) =>
        Object.FindObjectsOfType<FruitController>().Where(f => f.gameObject.tag == tag && Math.Abs(f.transform.position.y) < 6).ToArray();

    /// <summary>
    /// The invariant culture makes the coordinates always use a decimal point in the command. The
    /// 0.02 s wait runs two frames of 1/60 s: Run stops once t reaches about 0.033, so the host
    /// sees the tap and one more frame follows.
    /// </summary>
    static void Tap(FruitController fruit) =>
        Do(FormattableString.Invariant($"tap {fruit.transform.position.x} {fruit.transform.position.y}"), "wait 0.02");

    static void TapWrongFruit()
    {
        // The first wait lets decoys come on screen, and indexing [0] throws if none have
        // appeared. The two seconds after the tap give the game time to react before the panels
        // are checked.
        Do("wait 1");
        Tap(Fruits("NOTReferenceFruit")[0]);
        Do("wait 2");
    }

    /// <summary>
    /// Plays until the level is complete or the game is over, tapping up to the given number of
    /// reference fruits in each phase; returns the percent and stars of each success canvas.
    /// </summary>
    static List<string> Play(params int[] tapsPerPhase)
    {
        var successes = new List<string>();
        var tapped = new HashSet<FruitController>();
        int taps = 0;
        // 3600 frames are 60 s of game time at timeScale 1. The loop ends early once the game over
        // canvas shows or the level completes.
        for (int frame = 0; frame < 3600 && !Shown("GameOverCanvas") && !Completed; frame++)
        {
            // Remembered fruits are skipped, so each fruit object is tapped at most once, even if
            // it is still on screen after the tap.
            FruitController fruit = Fruits("ReferenceFruit").FirstOrDefault(f => !tapped.Contains(f));
            // A success canvas ends a phase. Its percent and stars are recorded, Continue is
            // clicked and the tap count starts over, so tapsPerPhase[n] limits phase n. Indexing
            // throws if a fruit is waiting after more success canvases than there are entries
            // minus one.
            if (Shown("LevelSuccess"))
            {
                successes.Add(TextOf("SuccessPercent") + " " + SpriteOf("SuccessStars"));
                Do("click ContinueButton");
                taps = 0;
            }
            else if (fruit != null && taps < tapsPerPhase[successes.Count])
            {
                tapped.Add(fruit);
                taps++;
                Tap(fruit);
            }
            else EngineHost.Frame();
        }
        return successes;
    }

    [Fact]
    public void StartScreenLoadsTheArtHidesTheLoadingScreenAndStartsOneSession()
    {
        NewRun();
        // Escape from the level list returns to build index 0. By then the art arrays are filled
        // and the loading screen is hidden, and the session hit is counted once.
        Do("wait 0.1", "click PlayButton", "key Escape", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(new[] { "Apple_Heart", "Apple_Round", "Lemon_Heart", "Lemon_Round" }, StartController.Fruit_Sprites.Select(s => s.name));
        Assert.Equal(2, StartController.Splash_Sprites.Length);
        Assert.Equal(3, StartController.Star_Images.Length);
        Assert.Null(Shown("LoadingScreen"));
        Assert.Equal(2, Logged("Ad destroyed: YOUR_BANNER_AD_UNIT_ID"));
        Assert.Equal(1, Hits("Session start"));
    }

    [Fact]
    public void FirstRunWritesTheDefaultsAndAChangedSettingIsWrittenBack()
    {
        NewRun();
        Do("wait 0.1");
        Assert.Equal("On", PlayerPrefs.GetString("isTutorialOn"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastOpenedLevel"));
        Assert.Equal("NotAchieved", PlayerPrefs.GetString("EagleEye"));
        // The tutorial setting is written to PlayerPrefs as soon as its button is clicked, without
        // closing the options.
        Do("click OptionsButton", "click TutorialButton");
        Assert.Equal("Off", PlayerPrefs.GetString("isTutorialOn"));
    }

    [Fact]
    public void OptionsToggleEachSettingAndItsButtonMuteTheMusicAndOpenAgain()
    {
        NewRun();
        Do("click OptionsButton", "wait 0.1");
        // The setting buttons' sprites are named On and Off, so the sprite name shows each
        // setting.
        Assert.Equal("On", SpriteOf("SoundFxButton"));
        Do("click SoundFxButton", "click TutorialButton", "click GameMusicButton", "wait 0.1");
        Assert.Equal(new[] { "Off", "Off", "Off" }, new[] { "SoundFxButton", "TutorialButton", "GameMusicButton" }.Select(SpriteOf));
        Assert.Equal(new[] { "Off", "Off", "Off" }, new[] { _PLAYER_PREFS.isSoundFXOn, _PLAYER_PREFS.isTutorialOn, _PLAYER_PREFS.isGameMusicOn });
        Assert.True(Shown("GameMusic").GetComponent<AudioSource>().mute);
        Do("click CloseButton");
        // The options menu is an instantiated copy, which is why it carries the (Clone) name.
        // After Close it is no longer found.
        Assert.Null(Shown("OptionsMenu(Clone)"));
        Do("click OptionsButton", "click GameMusicButton", "wait 0.1");
        Assert.Equal("On", SpriteOf("GameMusicButton"));
        Assert.False(Shown("GameMusic").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void LevelListLocksLevelsAboveTheLastOpenedOpensALevelAndGoesBackOnEscape()
    {
        NewRun();
        Do("click PlayButton", "key Escape", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Do("click PlayButton");
        Assert.True(Shown("Level2").GetComponent<Button>().interactable);
        Assert.False(Shown("Level3").GetComponent<Button>().interactable);
        // LastOpenedLevel is 1 after a first run, which leaves Level3 locked. The host skips
        // clicks on non-interactable buttons, so clicking Level3 keeps build index 1, while Level2
        // loads index 3.
        Do("click Level3", "wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Do("click Level2", "wait 0.1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelStartShowsTheTutorialToItsEndThenTheLevelInfoAndGoStartsPlay()
    {
        NewRun();
        Do("click PlayButton", "click Level1", "wait 0.5");
        // Time is stopped while the tutorial shows. Three Next clicks walk through the slides and
        // close it, and the setting is then saved as Off.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Shown("Slides_1"));
        Do("click NextButton");
        Assert.Null(Shown("Slides_1"));
        Assert.NotNull(Shown("Slides_2"));
        Do("click NextButton", "click NextButton");
        Assert.Null(Shown("Tutorial"));
        Assert.Equal("Off", PlayerPrefs.GetString("isTutorialOn"));
        Assert.Equal("LEVEL 1", TextOf("LevelInfo"));
        Do("click GoButton", "wait 1");
        Assert.Equal(1, Logged("Sound: RefFruitChangeSound"));
        Assert.NotNull(SpriteOf("ReferenceFruit"));
        Assert.NotEmpty(Fruits("ReferenceFruit"));
    }

    [Fact]
    public void EachRowHoldsOneReferenceFruitAndTappingItScores()
    {
        OpenLevel(1);
        Do("wait 0.6");
        // Fruits are grouped into rows by exact y. The tags are sorted, so each row must hold
        // three decoys and one reference fruit in any order.
        var rows = Fruits("ReferenceFruit").Concat(Fruits("NOTReferenceFruit")).GroupBy(f => f.transform.position.y).ToList();
        Assert.True(rows.Count > 1);
        Assert.All(rows, row => Assert.Equal(new[] { "NOTReferenceFruit", "NOTReferenceFruit", "NOTReferenceFruit", "ReferenceFruit" }, row.Select(f => f.gameObject.tag).OrderBy(t => t)));
        Tap(Fruits("ReferenceFruit")[0]);
        Do("wait 0.5");
        Assert.Equal(6, FirstLevelController.GamePoints);
        Assert.Equal(1, Logged("Sound: SplashSound"));
    }

    [Fact]
    public void ATapOnNoFruitLeavesNothingToCatchAFruitFallingThereLater()
    {
        OpenLevel(1);
        // This taps at y -4 in a reference fruit's column, where no fruit is yet. Three seconds
        // later nothing has splashed, so the empty tap was not kept to catch a fruit that fell
        // there later.
        Do(FormattableString.Invariant($"tap {Fruits("ReferenceFruit")[0].transform.position.x} -4"), "wait 3");
        Assert.Equal(0, FirstLevelController.Splashed_Ref_Fruit_Count);
        Tap(Fruits("ReferenceFruit")[0]);
        Assert.Equal(1, FirstLevelController.Splashed_Ref_Fruit_Count);
    }

    [Theory]
    [InlineData(7, "YOU TOUCHED WRONG FRUIT")]
    [InlineData(8, "YOU MISSED A FRUIT!")]
    public void AWrongTapOrAMissedFruitEndsTheGameOnItsLevels(int level, string text)
    {
        OpenLevel(level, online: false);
        // Level 7 ends on a decoy tap, and level 8 plays with no taps, so a reference fruit falls
        // past. The test runs offline and expects no continue panel.
        if (level == 7) TapWrongFruit();
        else Play(0, 0, 0);
        Do("wait 0.1");
        Assert.NotNull(Shown("GameOverPanel"));
        Assert.Null(Shown("ContinuePanel"));
        Assert.Equal(text, TextOf("GameOverText"));
        Assert.Null(Shown("FlashingBackground"));
    }

    [Fact]
    public void UnderSeventyPointsAtTheEndIsGameOverAndTheScoreIsSaved()
    {
        OpenLevel(1);
        // With at most two reference fruits tapped in each phase, the run ends below 70 points,
        // and the score is saved both as the high score and as the total.
        Play(2, 2, 2);
        Assert.Equal("GET AT LEAST 70 POINTS!", TextOf("GameOverText"));
        Assert.Null(Shown("ContinuePanel"));
        Assert.Equal("40", TextOf("GameOverScore"));
        Do("wait 0.1");
        Assert.Equal(40, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(40, PlayerPrefs.GetInt("TotalGamePoints"));
        Assert.Equal(1, Hits("Event: Game Stats / Level Success / Failed Score in 1th Level / 40"));
    }

    [Fact]
    public void ContinueWithALifeThenAnAdReplaysThePhaseAndThenNoContinueIsOffered()
    {
        // The life is used first, after which its button stays disabled, and an ad is used next.
        // After both, a third wrong tap offers no continue.
        OpenLevel(7);
        TapWrongFruit();
        Assert.NotNull(Shown("ContinuePanel"));
        Do("click LifeButton", "wait 1");
        // Each continue replays the phase: the reference-fruit count goes back to 1 and the change
        // sound plays again.
        Assert.Equal(1, FirstLevelController.RandomReferenceFruit_Count);
        Assert.Equal(2, Logged("Sound: RefFruitChangeSound"));
        TapWrongFruit();
        Assert.False(Shown("LifeButton").GetComponent<Button>().interactable);
        Do("click AdButton", "wait 1");
        Assert.Equal(1, Logged("Ad shown: YOUR_CONTINUE_VIDEO_AD_UNIT_ID"));
        Assert.Equal(1, FirstLevelController.RandomReferenceFruit_Count);
        Assert.Equal(3, Logged("Sound: RefFruitChangeSound"));
        Assert.Equal(1, Hits("Event: Game Stats / Continue Preference / Showing Ad / 1"));
        TapWrongFruit();
        Assert.Null(Shown("ContinuePanel"));
        Assert.Equal("YOU TOUCHED WRONG FRUIT", TextOf("GameOverText"));
    }

    [Fact]
    public void AnAdContinueWithNoAdLoadedStillReplaysThePhase()
    {
        NewRun(savedLastOpenedLevel: Scenes.Levels);
        Do("click PlayButton");
        // Going offline only after the start screen has loaded means no ad is loaded when the ad
        // continue is clicked, yet the phase still replays.
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("click Level7", "wait 0.1", "click GoButton", "wait 1");
        TapWrongFruit();
        Do("click AdButton", "wait 1");
        Assert.Equal(2, Logged("Sound: RefFruitChangeSound"));
        Assert.NotEmpty(Fruits("ReferenceFruit"));
    }

    [Fact]
    public void WinningShowsTheSuccessCanvasBetweenPhasesAndCompletesTheLevel()
    {
        NewRun(savedLastOpenedLevel: 1);
        // A saved LastOpenedLevel of 1 lets Level2 open. Three entries cover the two success
        // canvases and the final phase, and completing the level unlocks Level3 only.
        Do("click PlayButton", "click Level2", "wait 0.1", "click GoButton");
        Assert.Equal(new[] { "% 100 Stars_3", "% 100 Stars_3" }, Play(5, 5, 5));
        Assert.True(Completed);
        Assert.Equal("100 %", TextOf("CompleteScore"));
        Assert.Equal("Star_3", SpriteOf("CompleteStars"));
        Do("click LevelListButton", "wait 0.1");
        Assert.True(Shown("Level3").GetComponent<Button>().interactable);
        Assert.False(Shown("Level4").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ARestartIsLoggedOnceAndQuitLogsTheGameOverCount()
    {
        // Two continues around one restart: the restart event is sent once, and the quit hit
        // carries a game over count of 3.
        OpenLevel(7);
        TapWrongFruit();
        Do("click AdButton", "wait 1");
        TapWrongFruit();
        Do("click RestartButton", "wait 0.1", "click GoButton");
        TapWrongFruit();
        Do("click LifeButton", "wait 0.1");
        Assert.Equal(1, Hits("Event: Game Stats / Continue Preference / 7th Level Restart / 1"));
        TapWrongFruit();
        Do("click AdButton", "wait 1");
        TapWrongFruit();
        Do("click QuitButton");
        Assert.Equal(1, Hits("Event: Game Stats / Game Over / Game Over Count Before Quit / 3"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void DoublePointsExplosionFadesAndIsRemovedAfterItsTimeOrByAKey()
    {
        OpenLevel(3);
        // The explosion's light is checked mid-fade after one second and is gone by 1.6 s. A
        // second reference tap's explosion is removed at once by the Z key.
        Tap(Fruits("ReferenceFruit")[0]);
        Light light = Shown("Explosion(Clone)").GetComponent<Light>();
        Do("wait 1");
        Assert.InRange(light.intensity, 0.01f, 0.99f);
        Do("wait 0.6");
        Assert.Null(Shown("Explosion(Clone)"));
        Assert.Equal(13, FirstLevelController.GamePoints);
        Do("wait 0.5");
        Tap(Fruits("ReferenceFruit")[0]);
        Do("key Z");
        Assert.Null(Shown("Explosion(Clone)"));
    }

    [Theory]
    [InlineData(4, false, null)]
    [InlineData(5, false, true)]
    [InlineData(6, true, false)]
    public void DecoysFollowTheLevelsRule(int level, bool sameFruit, bool? sameShape)
    {
        OpenLevel(level);
        // Sprite names have the form fruit_shape, as in Apple_Heart, so [0] is the fruit and [1]
        // is the shape. A null sameShape, as on level 4, leaves the shape unchecked.
        string[] reference = SpriteOf("ReferenceFruit").Split('_');
        FruitController[] decoys = Fruits("NOTReferenceFruit");
        Assert.NotEmpty(decoys);
        foreach (string[] decoy in decoys.Select(f => f.TheFruit.GetComponent<SpriteRenderer>().sprite.name.Split('_')))
        {
            Assert.Equal(sameFruit, decoy[0] == reference[0]);
            if (sameShape != null) Assert.Equal(sameShape, decoy[1] == reference[1]);
        }
    }

    [Theory]
    [InlineData(new[] { 5, 4, 3 }, "% 100 Stars_3", "% 80 Stars_2", "80 %", "Star_1")]
    [InlineData(new[] { 3, 5, 5 }, "% 60 Stars_1", "% 100 Stars_3", "86 %", "Star_2")]
    public void StarsFollowTheScoreBands(int[] taps, string firstPhase, string secondPhase, string score, string stars)
    {
        OpenLevel(1);
        // In the expected data, 5, 4 and 3 taps give phase percents of 100, 80 and 60. The third
        // phase shows no success canvas, so its taps appear only in the complete score.
        Assert.Equal(new[] { firstPhase, secondPhase }, Play(taps));
        Assert.Equal(score, TextOf("CompleteScore"));
        Assert.Equal(stars, SpriteOf("CompleteStars"));
    }

    [Fact]
    public void ABannerThatFailsToLoadOfflineStillHidesTheLoadingScreen()
    {
        NewRun(online: false);
        // Offline the banner fails to load, and the loading screen is still hidden afterwards.
        Do("wait 0.1");
        Assert.Equal(1, Logged("Ad failed to load: YOUR_BANNER_AD_UNIT_ID"));
        Assert.Null(Shown("LoadingScreen"));
    }

    [Fact]
    public void SoundEffectsOffPlayNoSound()
    {
        NewRun(savedLastOpenedLevel: 1);
        // Sound effects are switched off in the options before the level starts. The tap still
        // splashes a fruit, but no Sound: line is logged.
        Do("click OptionsButton", "click SoundFxButton", "click CloseButton", "click PlayButton", "click Level1", "wait 0.1", "click GoButton", "wait 1");
        Tap(Fruits("ReferenceFruit")[0]);
        Assert.Equal(1, FirstLevelController.Splashed_Ref_Fruit_Count);
        Assert.True(Shown("SoundFX").GetComponent<AudioSource>().mute);
        Assert.DoesNotContain(EngineHost.Lines, line => line.StartsWith("Sound:"));
    }
}
