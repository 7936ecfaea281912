/*
 * Drives the running game through scripted commands to check the world map: start-up from saves,
 * browsing world pages, entering levels, progress unlocking nodes, persistence and the node
 * debugger. It then checks the rules beneath: the schematic parser, each lock kind, save tags and
 * the ad counter. The helpers take the second-to-last output line as the state line and cut its
 * maps segment out, where each world prints as a bracket of node letters. Saves are seeded before
 * the map that reads them is built: before Start for the shipped worlds, before Build for the
 * custom one.
 */
using System;
using System.IO;
using System.Linq;
using SequenceWorldMap;
using SequenceWorldMap.Debugging;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The world map on the shipped worlds (World1: 1:start-2, 2|3:lockcount(2):superhintreward-4, 4|5:end;
// World2: 1:start:lockspecific(0.2)-2-3:end, all else lockany(1)), then the rules under it.
public class WorldMapTests : GameTest
{
    // ---- helpers ----

    static string State(string output) => output.Split('\n')[^2];
    /// <summary>
    /// The maps segment is whatever sits between " | maps " and the next " | ". Per node, C is
    /// completed, U unlocked and L locked, and a trailing * marks an unclaimed reward, which level
    /// 3 of World1 loses once claimed.
    /// </summary>
    static string Maps(string output) => State(output).Split(" | maps ")[1].Split(" | ")[0];
    /// <summary>
    /// World and level are 1-based here, as in the tap commands, and are shifted to the 0-based
    /// indexes the handlers use.
    /// </summary>
    static MapNode Node(int world, int level) => WorldHandler.Instance.GetWorld(world - 1).InstantiatedMap.GetNodeAtIndex(level - 1);
    static GameState Game => GameHandler.Instance.GameState;
    static Vector3 CameraAt => Camera.main.transform.position;

    // A level state as HintButton and World write it: file "<world>.txt", tag "level_<index>".
    static void SaveLevel(string world, int index, bool completed = true) =>
        SaveHandler.Save(new LevelSaveState(index, completed, 0, completed, false, false), world, ".txt", "level_" + index);

    /// <summary>
    /// Reads straight through ES2 with its tag query rather than SaveHandler, so the test checks
    /// the exact file and tag the game wrote.
    /// </summary>
    static LevelSaveState Saved(string world, int index) =>
        ES2.Load<LevelSaveState>(SaveHandler.SAVE_FOLDER_DIRECTORY + world + ".txt?tag=level_" + index);

    static int SavedEntries() => SaveHandler.Load("Stats", ".txt", "TotalLevelsPlayed", 0);

    /// <summary>
    /// Reads the private asset field of the first shipped world, so custom maps use the same
    /// assets.
    /// </summary>
    static MapAssets ShippedAssets() => (MapAssets)GameScene.Get(GameScene.Worlds[0], "_mapAssets");

    // A world of our own (saves in "Custom.txt") whose map is built from this schematic in the running scene.
    World custom;
    Map Build(params string[] lines)
    {
        // Created once per test instance, so every Build in a test shares the name Custom and
        // therefore the Custom.txt saves.
        if (custom == null)
        {
            custom = ScriptableObject.CreateInstance<World>();
            GameScene.Set(custom, "_name", "Custom");
            GameScene.Set(custom, "_mapAssets", ShippedAssets());
        }
        // Only the schematic is replaced on each call, so a test can rebuild the same layout after
        // changing saves.
        GameScene.Set(custom, "_mapSchematic", new TextAsset(string.Join(Environment.NewLine, lines)));
        return custom.RetrieveMap(false);
    }

    // ---- the map in play ----

    [Fact]
    public void Start_BuildsEveryMapFromTheSavesWithTheCameraOnWorld1()
    {
        // Level 1 (index 0) is saved as completed, so the start shows it as C and level 2 as
        // unlocked.
        SaveLevel("World1", 0);
        string start = Start();
        Assert.DoesNotContain("ERROR", start);
        Assert.Equal("1[C U L* L L] 2[L L L]", Maps(start));
        Assert.Equal(0, Game.CurrentWorldIndex);
        Assert.Equal(7.5f, CameraAt.x, 2);
        Assert.True(Saved("World1", 2).HasUnclaimedReward); // first-time setup saved the reward node's reward
        Assert.False(SaveHandler.Load("Stats", ".txt", "FirstTimeSetup", true));
    }

    [Fact]
    public void Start_PutsTheCameraOnTheWorldOfTheLevelPlayedLast()
    {
        // World index 1 is World2, so the camera should sit on its page at x 15 instead of 7.5.
        SaveHandler.Save(new PreviousLevelPlayed(1, 2), "Settings", ".txt", "PreviousLevelPlayed");
        Start();
        Assert.Equal(1, Game.CurrentWorldIndex);
        Assert.Equal(15f, CameraAt.x, 2);
    }

    [Fact]
    public void Browse_AHorizontalSwipeTurnsTheWorldPageAndStaysAtTheLast()
    {
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5");
        // A swipe of -600 in x turns one page; a second swipe at the last world leaves the camera
        // at 15.
        Assert.Contains("world 2, not playing", State(Run("swipe -600 0", "wait 1")));
        Assert.Equal(15f, CameraAt.x, 2);
        Assert.Contains("world 2, not playing", State(Run("swipe -600 0", "wait 1")));
        Assert.Equal(15f, CameraAt.x, 2);
    }

    [Fact]
    public void Browse_AVerticalSwipeScrollsThenSnapsBackIntoTheWorld()
    {
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5");
        Run("swipe 0 -600");
        Assert.True(CameraAt.y > 1f, "scrolled to " + CameraAt.y);
        Assert.Contains("world 1, not playing", State(Run("wait 1")));
        Assert.Equal(0f, CameraAt.y, 2);
        Assert.Equal(7.5f, CameraAt.x, 2);
    }

    [Fact]
    public void Enter_AnUnlockedNodeStartsItsLevelALockedOneDoesNothing()
    {
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5");
        // Level 2 is locked because level 1 is not completed, so the tap starts nothing and the
        // entry counter stays 0.
        Assert.Contains("world 1, not playing", State(Run("tap 1 2", "wait 3")));
        Assert.Null(Game.CurrentLevelInstance);
        Assert.Equal(0, SavedEntries());
        Assert.Contains("world 1 level 1, playing | player", State(Run("tap 1 1", "wait 3")));
        Assert.Equal(1, SavedEntries());
    }

    [Fact]
    public void Enter_TheFifthEntryAsksForTheAdAndWithNoneReadyTheLevelStartsAnyway()
    {
        // Seeding 4 makes this tap the fifth entry; no test ad state is set, so the level must
        // start without an ad.
        SaveHandler.Save(4, "Stats", ".txt", "TotalLevelsPlayed");
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5");
        Assert.Contains("world 1 level 1, playing", State(Run("tap 1 1", "wait 3")));
        Assert.Equal(5, SavedEntries());
    }

    [Fact]
    public void Progress_AWonLevelUnlocksItsNeighboursAcrossWorldsAndClaimsTheReward()
    {
        SaveLevel("World1", 0);
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5", "tap 1 2", "wait 3");
        // Winning level 2 makes two completed World1 levels, which meets level 3's lockcount(2).
        // It also completes the level named by World2 level 1's lockspecific(0.2).
        string won = Run("draw 3 4 1 0", "wait 8");
        Assert.Contains("Was newly unlocked", won);                // W2 L1 lockspecific(0.2) through WorldUnlockAnimation
        Assert.Equal("1[C C U* L L] 2[U L L]", Maps(won));         // W1 L3 lockcount(2)
        Assert.True(Saved("World1", 1).PreviouslyCompleted);

        // Level 3 is the reward node, so winning it opens the super hint window. It also completes
        // a neighbour of level 4, which meets level 4's lockany(1).
        won = Run("tap 1 3", "wait 3", "draw 3 0 1 4 5", "wait 8");
        Assert.StartsWith("[MapWindow, SuperHintRewardWindow]", State(won));
        Assert.Contains("super 1", State(won));
        Assert.Equal("1[C C C U L] 2[U L L]", Maps(won));          // W1 L4 lockany(1) through MapNodeSpriteUpdateAnimation
        Assert.False(Saved("World1", 2).HasUnclaimedReward);
    }

    [Fact]
    public void Saves_ProgressSurvivesARestartAndRemoveWorldSavesWipesIt()
    {
        Start();
        // With the debugger on (D) and the action set to Complete (4), tapping level 1 completes
        // it without playing, and the restart must still show that.
        Run("click UIEvents.MapWindow", "wait 0.5", "key D", "key 4", "tap 1 1", "wait 2");
        Assert.Equal("1[C U L* L L] 2[L L L]", Maps(Start()));
        // After the wipe the maps match a first start, with level 3's reward star back.
        Run("click WorldHandler.RemoveWorldSaves");
        Assert.Empty(Directory.GetFiles(Path.Combine(Saves, SaveHandler.SAVE_FOLDER_DIRECTORY)));
        Assert.Equal("1[U L L* L L] 2[L L L]", Maps(Start()));
    }

    [Fact]
    public void Debugger_KeyDTogglesItAndReportAndCompleteActOnTheTappedNode()
    {
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5");
        // Toggling on attaches a debugger to the nodes of both worlds, checked here on World2
        // level 3.
        Assert.Contains("Click action: NormalInteraction (x2)", Run("key D"));
        Assert.True(Node(2, 3).GetComponent<WorldmapNodeDebugger>());

        Assert.Contains("Click action: Report", Run("key 2"));
        string report = Run("tap 1 4");
        // The report prints the 0-based index, so tapping level 4 shows Index 3.
        Assert.Contains("Index: 3\nLock: SequenceWorldMap.LockAny", report);
        Assert.Contains("Unlocked: False", report);

        Assert.Contains("Click action: Complete", Run("key 4"));
        Assert.Equal("1[C U L* L L] 2[L L L]", Maps(Run("tap 1 1", "wait 2")));
        Assert.True(Saved("World1", 0).Completed);

        // Toggling off removes the components, and a normal tap then enters level 2, which the
        // Complete action unlocked.
        Run("key D");
        Assert.False(Node(1, 2).GetComponent<WorldmapNodeDebugger>());
        Assert.Contains("world 1 level 2, playing", State(Run("tap 1 2", "wait 3")));
    }

    [Fact]
    public void Debugger_Keys3And5And1UnlockRestoreTheNormalTapAndEnterAnyLevel()
    {
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5", "key D");
        // Unlock (3) opens level 5 even though none of its neighbours is completed.
        Assert.Contains("Click action: Unlock", Run("key 3", "tap 1 5"));
        Assert.True(Node(1, 5).IsUnlocked);
        Assert.Contains("Click action: NormalInteraction", Run("key 5"));
        // With NormalInteraction back (5), locked level 4 does not start; EnterLevel (1) then
        // enters it anyway.
        Assert.Contains("world 1, not playing", State(Run("tap 1 4", "wait 3")));
        Assert.Contains("Click action: EnterLevel", Run("key 1"));
        Assert.Contains("world 1 level 4, playing", State(Run("tap 1 4", "wait 3")));
        Assert.StartsWith("[MapWindow] | world 1, not playing", State(Run("click UIEvents.Back", "wait 3")));
    }

    // ---- the rules ----

    [Fact]
    public void Schematic_OptionsLineAndGridCellsAreReadByColumnAndRow()
    {
        var assets = new MapAssets();
        // The extra option token "note" is ignored and cells are trimmed. The short row "3" is
        // padded with empty cells, and the third row is dropped since h=2.
        var schematic = new SchematicsInterpretor().CreateSchematic(new TextAsset(string.Join(Environment.NewLine,
            "w=3,h=2,lockDefault=lockcount(2),note", " 1:start , - ,2:end", "3", "9,9,9")), assets);
        Assert.Equal(3, schematic.Options.Width);
        Assert.Equal(2, schematic.Options.Height);
        Assert.Equal(2, Assert.IsType<LockCount>(schematic.Options.DefaultLock).TotalUnlocks);
        Assert.Same(assets, schematic.Options.MapAssetToUse);
        // The grid is indexed [column, row], here 3 columns by 2 rows.
        Assert.Equal(new[] { 3, 2 }, new[] { schematic.Grid.GetLength(0), schematic.Grid.GetLength(1) });
        Assert.Equal(new[] { "1:start", "-", "2:end", "3", "", "" },
            new[] { schematic.Grid[0, 0], schematic.Grid[1, 0], schematic.Grid[2, 0], schematic.Grid[0, 1], schematic.Grid[1, 1], schematic.Grid[2, 1] });
    }

    [Fact]
    public void Schematic_TheBuiltMapHasItsNodesEdgesAndPartsWhereTheGridSays()
    {
        Start();
        // Node 2 sits at column 2 row 0 and node 3 at column 2 row 2. The "-" joins 1 and 2 and
        // the "|" in row 1 joins 2 and 3, which gives two edges.
        var map = Build("w=3,h=3,lockDefault=none", "1:start,-,2:end", ",,|", ",,3:superhintreward");
        MapNode n1 = map.GetNodeAtIndex(0), n2 = map.GetNodeAtIndex(1), n3 = map.GetNodeAtIndex(2);
        Assert.Equal(new Vector2(2, 2), n3.GridPosition);
        Assert.Same(n1, map.StartNode);
        Assert.Same(n2, map.EndNode);
        Assert.Equal(2, map.Edges.Count);
        Assert.Equal(new[] { n1, n3 }, n2.NeighbourNodeList.OrderBy(n => n.LevelIndex));
        Assert.True(n3.HasReward && !n2.HasReward);
        Assert.True(n1.IsUnlocked && n2.IsUnlocked && n3.IsUnlocked); // an unknown default lock is no lock
    }

    [Fact]
    public void LockAny_OpensWhenEnoughNeighboursAreCompletedAndANewOneWaitsForTheAnimation()
    {
        Start();
        SaveLevel("Custom", 0);
        SaveLevel("Custom", 1);
        // Node 3 at column 0 row 2 links up to node 1 and right to node 4; node 4 also links up to
        // node 2. The saves mark nodes 1 and 2 completed.
        string[] schematic = { "w=3,h=3,lockDefault=lockany(1)", "1:start,-,2", "|,,|", "3,-,4:lockany(2)" };
        var map = Build(schematic);
        Assert.True(map.GetNodeAtIndex(2).IsUnlocked);  // default lockany(1): neighbour 1 completed
        Assert.False(map.GetNodeAtIndex(3).IsUnlocked); // lockany(2): only neighbour 2 completed

        // Completing node 3 meets node 4's lockany(2), but UpdateElements queues the lock for the
        // sprite update animation instead of opening it.
        SaveLevel("Custom", 2);
        map.UpdateElements();
        var queued = ((MapNodeSpriteUpdateAnimation)GameScene.Get(WorldHandler.Instance, "_mapNodeSpriteUpdateAnimation")).LocksToUnlock;
        Assert.False(map.GetNodeAtIndex(3).IsUnlocked);
        Assert.Contains(map.GetNodeAtIndex(3).Lock, queued);

        Assert.True(Build(schematic).GetNodeAtIndex(3).IsUnlocked);
        // Label 5 gives index 4, because labels are 1-based and indexes 0-based; lockany(0) needs
        // no completed neighbour.
        Assert.True(Build("w=3,h=1,lockDefault=none", "1:start,-,5:lockany(0)").GetNodeAtIndex(4).IsUnlocked); // none needed
    }

    [Fact]
    public void LockCount_OpensWhenEnoughLevelsOfItsWorldAreCompleted()
    {
        Start();
        SaveLevel("Custom", 0);
        // Node 3 has no edge, so only lockcount(2) decides, and a single completed level keeps it
        // shut.
        var map = Build("w=5,h=1,lockDefault=lockany(1)", "1:start,-,2,,3:lockcount(2)");
        Assert.False(map.GetNodeAtIndex(2).IsUnlocked);
        SaveLevel("Custom", 1);
        map.UpdateElements();
        Assert.True(map.GetNodeAtIndex(2).IsUnlocked); // no neighbour: the world's count alone, straight away
    }

    [Fact]
    public void LockSpecific_OpensWhenEveryNamedLevelOfAnotherWorldIsCompleted()
    {
        SaveLevel("World1", 0);
        Start();
        // In lockspecific, 0.1 means World1 level 1. With only that level completed, node 3 opens,
        // while node 2, which also needs 0.2, stays shut.
        var map = Build("w=5,h=1,lockDefault=lockany(1)", "1:start,,2:lockspecific(0.1+0.2),,3:lockspecific(0.1)");
        Assert.False(map.GetNodeAtIndex(1).IsUnlocked);
        Assert.True(map.GetNodeAtIndex(2).IsUnlocked);
    }

    [Fact]
    public void SaveTags_EachWorldReadsAndWritesItsOwnFileUnderLevelIndex()
    {
        SaveLevel("World2", 1);
        Start();
        // Completing World2 level 2 unlocks World2 level 3 and leaves World1 untouched, because
        // each world reads its own file.
        Assert.Equal("1[U L L* L L] 2[L C U]", Maps(Run("wait 0.1")));
        Assert.False(WorldHandler.Instance.GetWorld(0).LoadLevelSaveState(1).Completed);

        // Passing true writes to World1.txt under level_4, so the hint count can be read back from
        // disk.
        WorldHandler.Instance.GetWorld(0).SaveLevelSaveState(new LevelSaveState(4, true, 2, false, false, false), true);
        Assert.Equal(2, Saved("World1", 4).AmountOfHintsUsed);
        WorldHandler.Instance.GetWorld(0).SaveLevelSaveState(new LevelSaveState(3, true, 0, false, false, false), false);
        Assert.False(WorldHandler.Instance.GetWorld(0).LoadLevelSaveState(3).Completed); // not to file: nothing kept
    }

    [Fact]
    public void AdTracker_EveryFifthEntryCountedAcrossRestartsAsksForTheAd()
    {
        Start();
        // After a fresh start three calls return false. After a restart the count carries on from
        // 3, so the fifth call overall returns true and the sixth false.
        Assert.Equal(new[] { false, false, false }, Enumerable.Range(0, 3).Select(_ => AdTracker.Instance.WatchedFiveAdsAfterIncrement()));
        Start();
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(_ => AdTracker.Instance.WatchedFiveAdsAfterIncrement()));
    }

    [Fact]
    public void AdTracker_AReadyAdOpensTheFifthEntryAndACompletedLevelIsNotCounted()
    {
        // Level 1 is seeded completed and the counter at 4. Entering level 1 leaves the count at
        // 4, while entering uncompleted level 2 with a finished test ad raises it to 5 and starts
        // the level.
        SaveHandler.Save(4, "Stats", ".txt", "TotalLevelsPlayed");
        SaveLevel("World1", 0);
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5");
        Assert.Contains("world 1 level 1, playing", State(Run("tap 1 1", "wait 3")));
        Assert.Equal(4, SavedEntries());
        Run("click UIEvents.Back", "wait 3");
        Advertisement.SetTestState(true, ShowResult.Finished);
        Assert.Contains("world 1 level 2, playing", State(Run("tap 1 2", "wait 3")));
        Assert.Equal(5, SavedEntries());
    }
}
