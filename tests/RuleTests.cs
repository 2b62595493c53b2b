/*
 * Checks the rules the jobs rest on, mostly on small hand-made boards built by Board, where each
 * block is given as x, y, z, value and 6 marks a block that can't move. The rules covered are
 * notification routing, default and saved settings and progress, entity matching, sliding stops,
 * line and bomb clearing, wins on a group's twelfth level, and the marks and locks in the menus.
 * NextRun stands for a new program run, so only saved data may carry over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on: notifications, saved settings and progress, matching entities,
/// sliding, clearing, winning and the menus' marks and locks.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void NotificationReachesTheHandlerOfItsNameAndPassesOverAnObserverWithout()
    {
        GameObject observers = new GameObject("Observers");
        // BlockSystem is registered first under the same name; the post must still reach
        // TestSystem, which prints "testing" exactly once.
        NotificationManager.DefaultManager().AddObserver("OnMouseOverInteractableModule", observers.AddComponent<BlockSystem>());
        NotificationManager.DefaultManager().AddObserver("OnMouseOverInteractableModule", observers.AddComponent<TestSystem>());
        NotificationManager.DefaultManager().PostNotification("OnMouseOverInteractableModule", this);
        Assert.Single(Regex.Matches(output.ToString(), "testing"));
    }

    [Fact]
    public void SettingsAndProgressStartFromTheDefaultsAndComeBackAsSaved()
    {
        Assert.Equal(new ManagersSetup().GetDefaultSettings(), SettingManager.DefaultManager().settings);
        Assert.Equal(new ManagersSetup().GetDefaultAchievements(), AchievementManager.DefaultManager().achievements);
        // Adding a key that already exists throws; UpdateSetting is the way to change it.
        Assert.Throws<ArgumentException>(() => SettingManager.DefaultManager().AddSettings("soundtracks-play", "false"));
        SettingManager.DefaultManager().UpdateSetting("soundtracks-play", "false");
        SettingManager.DefaultManager().SaveSettings();
        AchievementManager.DefaultManager().AddAchievement("clear-level-B-3", 1);
        AchievementManager.DefaultManager().SaveAchievements();
        // Only the saved changes come back. An untouched default stays "true", and a level never
        // added reads 0.
        NextRun();
        Assert.Equal("false", Setting("soundtracks-play"));
        Assert.Equal("true", Setting("soundeffects-play"));
        Assert.Equal(1, Achievement("clear-level-B-3"));
        Assert.Equal(0, Achievement("clear-level-B-4"));
    }

    [Fact]
    public void EntityMatcherTakesEntitiesWithAllOrAnyOfTheTypesInactiveOnesIncluded()
    {
        UnityEngine.SceneManagement.SceneManager.builders["Entities"] = JobTests.Entities;
        Load("Entities");
        List<Type> types = new List<Type> { typeof(TestComponent), typeof(TestTwoComponent) };
        // AllOf needs both markers, so only Both qualifies. AnyOf gives One, Both and the inactive
        // Hidden, in creation order, and leaves out Neither.
        Assert.Equal(new[] { "Both" }, EntityMatcher.AllOfComponents(types).Select(entity => entity.gameObject.name));
        Assert.Equal(new[] { "One", "Both", "Hidden" }, EntityMatcher.AnyOfComponents(types).Select(entity => entity.gameObject.name));
    }

    [Fact]
    public void BlocksStopAtTheWallAgainstBlocksPlacedThisMoveAndAgainstGreys()
    {
        // The grey at x = 3 stays put. The 2 stops against it at x = 2, and the 1 stops against
        // the 2's new place at x = 1. The 3 on row y = 1 meets nothing and reaches x = 3.
        Board(1, new[] { 3, 0, 0, 6 }, new[] { 0, 0, 0, 1 }, new[] { 1, 0, 0, 2 }, new[] { 0, 1, 0, 3 });
        Run("click BoundaryXPlus", "wait 1");
        Assert.Equal(new Vector3(3, 0, 0), At(6));
        Assert.Equal(new Vector3(2, 0, 0), At(2));
        Assert.Equal(new Vector3(1, 0, 0), At(1));
        Assert.Equal(new Vector3(3, 1, 0), At(3));
    }

    [Fact]
    public void LinesOfThreeOrMoreClearOnceEachAndGreysNever()
    {
        // The row of four 1s and the L of five 2s, which shares the corner (0,0,2), each clear
        // whole. The three greys in a row stay, and the lone 3 stays.
        Board(2,
            new[] { 0, 1, 0, 1 }, new[] { 1, 1, 0, 1 }, new[] { 2, 1, 0, 1 }, new[] { 3, 1, 0, 1 },
            new[] { 0, 0, 2, 2 }, new[] { 1, 0, 2, 2 }, new[] { 2, 0, 2, 2 }, new[] { 0, 1, 2, 2 }, new[] { 0, 2, 2, 2 },
            new[] { 0, 0, 4, 6 }, new[] { 1, 0, 4, 6 }, new[] { 2, 0, 4, 6 },
            new[] { 4, 4, 4, 3 });
        Run("click BoundaryYMinus", "wait 1");
        Assert.Equal(new[] { 6, 6, 6, 3 }, Blocks().Select(block => block.value));
        // blocks is 1 with three greys still on the board, so greys are not counted, and the level
        // is not won.
        Assert.Equal(1, Game().blocks);
        Assert.False(Game().won);
    }

    [Fact]
    public void BombClearsTheBlocksWithinOneCellClippedAtTheEdgeButNotGreys()
    {
        // The bomb sits in the corner (0,0,0). The 1 at (1,0,1) and the 2 at (0,1,0) are within
        // one cell and clear. The grey at (1,0,0) stays, as do the 3 two cells away and the 4 at
        // (3,3,3).
        Board(1,
            new[] { 0, 0, 0, 7 }, new[] { 1, 0, 1, 1 }, new[] { 0, 1, 0, 2 }, new[] { 1, 0, 0, 6 },
            new[] { 2, 0, 0, 3 }, new[] { 3, 3, 3, 4 });
        Run("click BoundaryYMinus", "wait 1");
        Assert.Equal(new[] { 6, 3, 4 }, Blocks().Select(block => block.value));
        Assert.Equal(2, Game().blocks);
        Assert.Contains("plays Explode", output.ToString());
    }

    [Theory]
    [InlineData(2, "3", "1", "GameScene")]
    [InlineData(9, "9", "12", "MainMenuScene")]
    [InlineData(11, "11", "12", "MainMenuScene")]
    public void WinningLevelTwelveUnlocksSteamAndMovesToTheNextGroupUntilGroupNine(int group, string nextGroup, string nextLevel, string nextScene)
    {
        // Group 2 moves on to group 3, level 1. Groups 9 and 11 keep their own group with level
        // 12, and NextLevel returns to the menu.
        Play(group, 12);
        Run("click BoundaryYMinus", "wait 2");
        Assert.Contains("Steam achievement unlocked: NEW_ACHIEVEMENT_1_" + group, output.ToString());
        Assert.Equal(nextGroup, Setting("selectedGroupIndex"));
        Assert.Equal(nextLevel, Setting("selectedLevelIndex"));
        Run("click NextLevel");
        Assert.Equal(nextScene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenusMarkClearedGroupsAndLevelsAndLockClosedLevels()
    {
        // All 12 levels of group B, index 1, are cleared.
        for (int level = 1; level <= 12; level++)
        {
            AchievementManager.DefaultManager().AddAchievement("clear-level-B-" + level, 1);
        }
        Load("MainMenuScene");
        Run("click Play", "wait 1");
        // Only the fully cleared group shows its mark.
        Assert.True(GameObject.Find("PanelSelectGroup/PanelButtonsContainer/1/Image").GetComponent<Image>().enabled);
        Assert.False(GameObject.Find("PanelSelectGroup/PanelButtonsContainer/0/Image").GetComponent<Image>().enabled);
        Run("click 1", "wait 1");
        // Level buttons are named by level number, so button 2 is level 2.
        Assert.True(GameObject.Find("PanelSelectLevel/PanelButtonsContainer/2/Image").GetComponent<Image>().enabled);
        Run("click Back", "wait 1", "click 0", "wait 1");
        // In group A, level 2 was never opened. Its button is not interactable, it shows the
        // disable sprite and no mark, while level 1 shows enable.
        GameObject locked = GameObject.Find("PanelSelectLevel/PanelButtonsContainer/2");
        Assert.False(locked.GetComponent<Button>().interactable);
        Assert.Equal("disable", locked.GetComponent<Image>().sprite.name);
        Assert.False(locked.transform.Find("Image").GetComponent<Image>().enabled);
        Assert.Equal("enable", GameObject.Find("PanelSelectLevel/PanelButtonsContainer/1").GetComponent<Image>().sprite.name);
        // Clicking the locked button must leave the menu scene active.
        Run("click 2");
        Assert.Equal("MainMenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
