/*
 * Plays each job of the example end to end: the splash, the main menu, choosing a group and a
 * level, the game board, settings, exit, the level generator, the level tester and the test
 * system. Tests drive the game only through GameTest's Load, Play, Board and Run helpers. They
 * then read back scene names, found objects, shown texts, saved settings and achievements, and the
 * captured console output. Most timed checks use two waits, one just short of the change and one
 * just past it, so the delay is pinned down. Entities builds a small scene that RuleTests reuses.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the scenes as the example joins them.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void SplashPicksASkyboxAndHandsOverToTheMenuAfterThreeSeconds()
    {
        // Load steps the engine once, so the splash has already chosen its skybox before any wait.
        Load("SplashScene");
        Assert.StartsWith("CloudyCrown_", RenderSettings.skybox.name);
        // After 2.9 seconds the splash is still active; 0.2 more brings the total to 3.1, past
        // three seconds, and the menu is active.
        Run("wait 2.9");
        Assert.Equal("SplashScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Run("wait 0.2");
        Assert.Equal("MainMenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MainMenuDropsOldSelectionsAndPlaySlidesToTheGroups()
    {
        // These stand for choices left from an earlier visit; loading the menu must remove both
        // keys, not just blank them.
        SettingManager.DefaultManager().AddSettings("selectedGroupIndex", "1");
        SettingManager.DefaultManager().AddSettings("selectedLevelIndex", "2");
        Load("MainMenuScene");
        Assert.Null(Setting("selectedGroupIndex"));
        Assert.Null(Setting("selectedLevelIndex"));
        // Half a second into the slide the menu panel still exists. By one second it is gone and
        // the group panel sits at x = 0, so the slide ends between 0.5 and 1 second.
        Run("click Play", "wait 0.5");
        Assert.NotNull(GameObject.Find("PanelMainMenu"));
        Run("wait 0.5");
        Assert.Null(GameObject.Find("PanelMainMenu"));
        Assert.Equal(0, GameObject.Find("PanelSelectGroup").transform.localPosition.x);
    }

    [Fact]
    public void GroupSelectStoresTheGroupAndOpensItsLevelsAndBackReturnsToTheMenu()
    {
        Load("MainMenuScene");
        // Group buttons are named by their zero-based index, and the choice is stored as the
        // string "4".
        Run("click Play", "wait 1", "click 4", "wait 1");
        Assert.Equal("4", Setting("selectedGroupIndex"));
        Assert.Null(GameObject.Find("PanelSelectGroup"));
        // Level buttons are found by path under the level panel, and one is named 12.
        Assert.NotNull(GameObject.Find("PanelSelectLevel/PanelButtonsContainer/12"));
        // The first Back leaves the levels for the groups, and the second leaves the groups for
        // the menu.
        Run("click Back", "wait 1", "click Back", "wait 1");
        Assert.NotNull(GameObject.Find("PanelMainMenu"));
        Assert.Null(GameObject.Find("PanelSelectGroup"));
    }

    [Fact]
    public void LevelSelectOpensTheGameAndBackForgetsTheGroup()
    {
        Load("MainMenuScene");
        // Going back from the levels must drop the stored group, as well as showing the groups
        // again.
        Run("click Play", "wait 1", "click 2", "wait 1", "click Back", "wait 1");
        Assert.Null(Setting("selectedGroupIndex"));
        Assert.NotNull(GameObject.Find("PanelSelectGroup"));
        // There is no wait after the level click: the game scene is active at once, and the level
        // is stored as "1".
        Run("click 2", "wait 1", "click 1");
        Assert.Equal("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("1", Setting("selectedLevelIndex"));
    }

    [Fact]
    public void GameBoardHasSixWallsAroundTheEdgeAndTheLevelsBlocks()
    {
        Play(1, 4);
        Run("wait 0.1");
        // levelArray is indexed from zero, so group 1, level 4 is levelArray[1, 3].
        int[,,] level = GameObject.Find("Director").GetComponent<DirectorsSetup>().levelArray[1, 3].blocks;
        Assert.Equal(4, level.GetLength(0));
        Assert.Equal(6, GameObject.Find("SystemPool").GetComponent<BoundarySystem>().boundaries.Count);
        // With an edge of 4 cells (0 to 3), the walls sit half a cell outside, at 3.5 and -0.5,
        // centred at 1.5 on the other two axes.
        Assert.Equal(new Vector3(3.5f, 1.5f, 1.5f), GameObject.Find("BoundaryXPlus").transform.position);
        Assert.Equal(new Vector3(1.5f, 1.5f, -0.5f), GameObject.Find("BoundaryZMinus").transform.position);
        // There is one block per non-zero cell, each at its array coordinates and with that cell's
        // value.
        Assert.Equal(level.Cast<int>().Count(value => value != 0), Blocks().Length);
        Assert.All(Blocks(), block => Assert.Equal(level[(int)block.transform.position.x, (int)block.transform.position.y, (int)block.transform.position.z], block.value));
        Assert.Equal("Moves: 0", Shown("TextMovesCounter"));
    }

    [Fact]
    public void WallClickSlidesBlocksToItAndCountsTheMoveOnce()
    {
        Play(0, 2);
        Run("wait 0.1");
        // The level has exactly one block that can't move, and it must not move.
        Vector3 grey = Blocks().Single(block => !block.moveable).transform.position;
        // The second click comes while the first slide is still running. It is not counted, so the
        // moves show 1 and Move plays once. The blocks end at the z = 2 side, so the first click
        // is the one taken.
        Run("click BoundaryZPlus", "click BoundaryXPlus", "wait 1");
        Assert.Equal("Moves: 1", Shown("TextMovesCounter"));
        Assert.Single(Regex.Matches(output.ToString(), "plays Move"));
        Assert.Equal(grey, Blocks().Single(block => !block.moveable).transform.position);
        // Every block that can move now lies against the far wall or another block.
        Vector3[] taken = Blocks().Select(block => block.transform.position).ToArray();
        // A block counts as stopped if it lies on the last z cell or has a block directly in front
        // of it.
        Assert.All(Blocks().Where(block => block.moveable), block => Assert.True(block.transform.position.z == 2 || taken.Contains(block.transform.position + Vector3.forward)));
    }

    [Fact]
    public void LinesAndBombsClearWithTheirSounds()
    {
        // In group 3, level 1 a single downward slide clears every block, including the value-7
        // one, and plays both sounds.
        Play(3, 1);
        Run("wait 0.1");
        Assert.Contains(Blocks(), block => block.value == 7);
        Run("click BoundaryYMinus", "wait 1");
        Assert.Empty(Blocks());
        Assert.Contains("plays Explode", output.ToString());
        Assert.Contains("plays Match", output.ToString());
    }

    [Fact]
    public void WinShowsThePanelAfterASecondAndSavesTheNextLevelOpen()
    {
        // There is no wait between Play and the click, so the board takes the click at once.
        Play(0, 1);
        // Win plays within half a second, but the panel appears only after the next second.
        Run("click BoundaryYMinus", "wait 0.5");
        Assert.Contains("plays Win", output.ToString());
        Assert.Null(GameObject.Find("WinPanel"));
        Run("wait 1");
        Assert.NotNull(GameObject.Find("WinPanel"));
        // A wall click after the win adds no move.
        Run("click BoundaryXPlus");
        Assert.Equal("Moves: 1", Shown("TextMovesCounter"));
        Assert.Equal("2", Setting("selectedLevelIndex"));
        // The progress must come back from the save, not from memory. Group 0 maps to letter A, as
        // in Play.
        NextRun();
        Assert.Equal(1, Achievement("clear-level-A-1"));
        Assert.Equal(1, Achievement("access-level-A-2"));
    }

    [Fact]
    public void GameButtonsOpenHowToRestartGoOnAndLeave()
    {
        // This is group 9, level 12, since the level index is zero-based.
        Play(9, 11);
        // While How To is open, the wall click does not count as a move.
        Run("click HowTo", "click BoundaryYMinus", "wait 1");
        Assert.Equal("Moves: 0", Shown("TextMovesCounter"));
        Run("click Close", "click BoundaryYMinus", "wait 0.1");
        Assert.Null(GameObject.Find("HowToPanel"));
        Assert.Equal("Moves: 1", Shown("TextMovesCounter"));
        Run("click Restart");
        Assert.Equal("Moves: 0", Shown("TextMovesCounter"));
        // Winning and clicking NextLevel on the last level of group 9 rebuilds that same level:
        // its block count matches levelArray[9, 11].
        Run("click BoundaryYMinus", "wait 2", "click NextLevel");
        int[,,] level = GameObject.Find("Director").GetComponent<DirectorsSetup>().levelArray[9, 11].blocks;
        Assert.Equal(level.Cast<int>().Count(value => value != 0), Blocks().Length);
        Run("click MainMenu");
        Assert.Equal("MainMenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsToggleSoundAndMusicKeepThemAndAreFollowed()
    {
        Load("MainMenuScene");
        Run("click Settings", "wait 1");
        // The first lookup uses the full path; the later ones use the bare name "Button".
        Assert.Equal("Sound: On", Shown("PanelSettings/PanelButtonsContainer/Button"));
        Assert.Equal("Music: On", Shown("Button (1)"));
        // The music is the AudioSource on Managers, and turning Music off stops it.
        Assert.True(GameObject.Find("Managers").GetComponent<AudioSource>().isPlaying);
        Run("click Button", "click Button (1)", "wait 0.1");
        Assert.Equal("Sound: Off", Shown("Button"));
        Assert.False(GameObject.Find("Managers").GetComponent<AudioSource>().isPlaying);
        Run("click Back", "wait 1");
        Assert.NotNull(GameObject.Find("PanelMainMenu"));

        // After a new run, both toggles must show Off, read from the saved settings.
        NextRun();
        Load("MainMenuScene");
        Run("click Settings", "wait 1");
        Assert.Equal("Sound: Off", Shown("Button"));
        Assert.Equal("Music: Off", Shown("Button (1)"));
        Run("click Back", "wait 1");
        // The output is cleared so that only this level's output is searched; with sound off, no
        // line may contain "plays".
        output.GetStringBuilder().Clear();
        Play(0, 1);
        Run("click BoundaryYMinus", "wait 1");
        Assert.DoesNotContain("plays", output.ToString());
    }

    [Fact]
    public void ExitQuits()
    {
        Load("MainMenuScene");
        // Exit sets the flag that the GameTest constructor clears.
        Run("click Exit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void LevelGeneratorWritesARandomBoardInSetsOfThree()
    {
        // level.txt is written to the current directory, so that is moved into this test's
        // temporary folder.
        Environment.CurrentDirectory = Application.persistentDataPath;
        UnityEngine.SceneManagement.SceneManager.builders["Generator"] = () => new GameObject("Generator").AddComponent<LevelGenerator>();
        Load("Generator");
        // This is a second step after the one in Load; the file is read only after it.
        Engine.Step();
        int[] cells = Regex.Matches(File.ReadAllText("level.txt"), "[0-9]+").Select(match => int.Parse(match.Value)).ToArray();
        // The board is 12 × 12 × 12 = 1728 cells, with 36 greys (6). Three to five distinct
        // colours from 1 to 5 appear, each a multiple of three times.
        Assert.Equal(12 * 12 * 12, cells.Length);
        Assert.Equal(36, cells.Count(value => value == 6));
        Assert.InRange(cells.Where(value => value >= 1 && value <= 5).Distinct().Count(), 3, 5);
        Assert.All(cells.Where(value => value >= 1 && value <= 5).GroupBy(value => value), colour => Assert.Equal(0, colour.Count() % 3));
    }

    [Fact]
    public void LevelTesterClicksRandomWallsAndReloadsAfterAThousand()
    {
        // The GameScene builder is wrapped, so the tester joins the usual game scene.
        Action game = UnityEngine.SceneManagement.SceneManager.builders["GameScene"];
        UnityEngine.SceneManagement.SceneManager.builders["GameScene"] = () =>
        {
            game();
            new GameObject("LevelTester").AddComponent<LevelTester>();
        };
        Play(3, 2);
        GameObject board = GameObject.Find("Board");
        // The first automatic click comes between 1.9 and 2.1 seconds.
        Run("wait 1.9");
        Assert.Equal(0, Game().moves);
        Run("wait 0.2");
        Assert.Equal(1, Game().moves);
        Assert.True(Application.runInBackground);
        // At 331.6 seconds in total the same Board object remains; by 332.1 it has been replaced,
        // so the scene was rebuilt.
        Run("wait 329.5");
        Assert.Same(board, GameObject.Find("Board"));
        Run("wait 0.5");
        Assert.NotSame(board, GameObject.Find("Board"));
    }

    [Fact]
    public void TestSystemPicksUpTestEntitiesAndLogsOnceWhenInitiated()
    {
        UnityEngine.SceneManagement.SceneManager.builders["Entities"] = Entities;
        Load("Entities");
        // Two steps run, yet "testing" must be printed only once.
        Engine.Step();
        Assert.Single(Regex.Matches(output.ToString(), "testing"));
        // Three of the four pooled entities are taken.
        Assert.Equal(3, GameObject.Find("SystemPool").GetComponent<TestSystem>().entities.Count);
    }

    /// <summary>
    /// Entities with a TestComponent, both markers, neither, and an inactive one with the second.
    /// </summary>
    public static void Entities()
    {
        // SystemPool holds TestSystem, and each entity hangs under EntityPool.
        Transform pool = new GameObject("EntityPool").AddComponent<EntityPool>().transform;
        new GameObject("SystemPool").AddComponent<SystemPool>().gameObject.AddComponent<TestSystem>();
        Entity(pool, "One").AddComponent<TestComponent>();
        Entity(pool, "Both").AddComponent<TestComponent>().gameObject.AddComponent<TestTwoComponent>();
        Entity(pool, "Neither");
        // The inactive entity checks that matching still finds entities switched off.
        GameObject hidden = Entity(pool, "Hidden");
        hidden.AddComponent<TestTwoComponent>();
        hidden.SetActive(false);
    }

    /// <summary>
    /// Each entity is parented to the pool and given the Entity component.
    /// </summary>
    static GameObject Entity(Transform pool, string name)
    {
        GameObject entity = new GameObject(name);
        entity.transform.parent = pool;
        entity.AddComponent<Entity>();
        return entity;
    }
}
