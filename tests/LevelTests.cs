using System;
using System.Collections.Generic;
using System.Linq;
using NodeModules;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Playing a level (build, dial drawing, movement, win, death, retry, modifiers) on the shipped levels.
public class LevelTests : GameTest
{
    /// <summary>
    /// The four moves by grid direction: L is left (negative x), U is up, R is right, D is down
    /// (negative y).
    /// </summary>
    const MoveAction L = MoveAction.XNegative, U = MoveAction.YPositive, R = MoveAction.XPositive, D = MoveAction.YNegative;

    static GameHandler Game => GameHandler.Instance;
    static NodeSet Level => Game.GameState.CurrentLevelInstance;
    /// <summary>
    /// Hides GameTest.Player (the host player) with the level's grid mover. Tests here mean the
    /// mover.
    /// </summary>
    static new GridMover Player => Game.PlayerGridMover;
    /// <summary>
    /// Indexed [x, y] with y 0 as the bottom row. For example, in world 1 level 2 the start is N(0,
    /// 0), bottom left.
    /// </summary>
    static Node N(int x, int y) => Level.Nodes[x, y];
    static Edge E(string name) => Level.Edges.Single(e => e.name == name);
    static Node StartNode => Game.GetStartNodeModifier.CurrentStartNode;
    static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;

    /// <summary>
    /// One frame is about 1/30 s. Until allows seconds * 30 frames, so the default 5 s gives 150
    /// frames.
    /// </summary>
    void Frame() => Run("wait 0.034");

    void Until(Func<bool> done, float seconds = 5)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++) Frame();
        // The check is repeated after the loop, so a timeout fails instead of passing silently.
        Assert.True(done());
    }

    // Into a level through the map; other than world 1 level 1 it is unlocked first with the world-map debugger
    // (key 3 = unlock on tap, key 5 = back to normal taps), world 2 is reached by a swipe first. Waits for the spawn.
    void Enter(int world, int level, bool waitForPlayer = true)
    {
        Start();
        Run("click UIEvents.MapWindow", "wait 0.5");
        if (world > 1) Run("swipe -800 0", "wait 1");
        if (world > 1 || level > 1) Run("key D", "key 3", $"tap {world} {level}", "key 5");
        Run($"tap {world} {level}");
        // A Unity object converts to false when it is null or destroyed, so this waits for a live
        // mover.
        if (waitForPlayer) Until(() => Player);
    }

    // A finger put on the first dial button and moved over the others, not lifted (the host's draw also lifts).
    void Finger(params int[] ids)
    {
        var data = new PointerEventData { pointerId = 0, position = GameScene.DialPoint(ids[0]) };
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = data.position });
        ((IPointerDownHandler)GameScene.Dial.inputButtons[ids[0]]).OnPointerDown(data);
        Frame();
        // The touch stays down as Stationary, so the chain is not sent. Only Cancel or the host's
        // draw ends it.
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = data.position });
        foreach (int id in ids.Skip(1))
        {
            ((IPointerEnterHandler)GameScene.Dial.inputButtons[id]).OnPointerEnter(data);
            // One frame per button, so the dial and the preview update after each step as they
            // would under a real finger.
            Frame();
        }
    }

    // The finger's touch gone (cancelled): the chain clears, the preview stays.
    void Cancel()
    {
        Input.SetTouches();
        Frame();
    }

    /// <summary>
    /// Reads the private inputChain by name. Renaming that field breaks every chain check.
    /// </summary>
    static string Chain => string.Join("-", ((LinkedList<InputButton>)GameScene.Get(GameScene.Dial, "inputChain")).Select(b => b.InputId));

    /// <summary>
    /// The field name gameObjectsBeginUsed is looked up as it stands. Only active objects count,
    /// matched by name prefix.
    /// </summary>
    static List<GameObject> Preview(string kind) => ((List<GameObject>)GameScene.Get(Player.navigater, "gameObjectsBeginUsed"))
        .Where(g => g.activeSelf && g.name.StartsWith(kind)).ToList();

    static bool PreviewAt(string kind, Vector3 position) => Preview(kind).Any(g => Near(g.transform.position, position));

    // The edges the player runs along (one entry per edge taken towards a node), until the level is won or it dies.
    List<string> EdgesRun(float seconds = 4)
    {
        var edges = new List<string>();
        (Edge, Node) last = (null, null);
        // Stops early once the level is won or the player is gone, so a short run does not use the
        // whole time.
        for (int i = 0; i < seconds * 30 && Player && !Game.LevelWon; i++)
        {
            // An entry is added only when the edge or its target node changes. In world 1 level 2,
            // going left then right over edge 5 gives "5", "5".
            if (Player.CurrentEdge && (Player.CurrentEdge, Player.NextNode) != last) edges.Add(Player.CurrentEdge.name);
            last = (Player.CurrentEdge, Player.NextNode);
            Frame();
        }
        return edges;
    }

    static string Sprite(Edge e) => e.SpriteRenderer.sprite.name;

    // ---- build ----

    [Fact]
    public void LevelIsBuiltFromTheFeedStringsWithItsModifiers()
    {
        Enter(1, 3); // "NBNSNE" / "NNNNWOC", buttonwall "B,C,O"
        // Length of a 2D array counts every cell: 3 columns by 2 rows give 6 nodes. There are 2
        // rows of 2 horizontal edges plus 3 vertical edges, 7 in all.
        Assert.Equal((6, 7), (Level.Nodes.Length, Level.Edges.Length));
        Assert.Same(N(0, 0), StartNode);
        Assert.Equal("StartNode", N(0, 0).SpriteRenderer.sprite.name);
        Assert.Equal("StandardNode", N(1, 0).SpriteRenderer.sprite.name);
        Assert.IsType<NodeWinEnter>(N(2, 0).EnterModule);
        Assert.IsType<NodeButtonEnter>(N(1, 1).EnterModule);
        Assert.Equal(new[] { "StandardEdge", "StandardEdge", "StandardEdge", "StandardEdge", "WallEdge", "edge", "wall" },
            Level.Edges.OrderBy(e => int.Parse(e.name)).Select(Sprite));
    }

    [Fact]
    public void BuildAnimationCascadesFromTheStartNodeOverEdgesAndNodes()
    {
        Enter(1, 1, false);
        Until(() => Level != null);
        var builtAt = new Dictionary<Node, int>();
        // Stops once the player spawns, which happens only after the build.
        for (int frame = 0; frame < 150 && !Player; frame++)
        {
            foreach (var node in Level.Nodes)
                if (node.AnimationModule.IsBuilded && !builtAt.ContainsKey(node)) builtAt[node] = frame;
            Frame();
        }
        Assert.Equal(0, builtAt[StartNode]);
        // The start node's two neighbours are built in the same frame, and each further step comes
        // later.
        Assert.True(builtAt[N(0, 1)] > 0 && builtAt[N(1, 0)] == builtAt[N(0, 1)]);
        Assert.True(builtAt[N(1, 1)] > builtAt[N(1, 0)] && builtAt[N(2, 1)] > builtAt[N(1, 1)]);
        Assert.All(Level.Edges, e => Assert.True(e.AnimationModule.IsBuilded && e.SpriteRenderer.enabled));
    }

    [Fact]
    public void PlayerSpawnsOnTheStartNodeAndTheDialOpensOnceBuilt()
    {
        Enter(1, 2, false);
        Until(() => Level != null);
        Assert.Null(Player);
        Assert.False(GameScene.Dial.gameObject.activeSelf);
        Until(() => Player);
        Assert.All(Level.Nodes.Cast<Node>(), n => Assert.True(n.AnimationModule.IsBuilded));
        Assert.True(Near(Player.transform.position, StartNode.Position) && Player.ReadyToStart && !Player.runningUpdate);
        Assert.True(GameScene.Dial.gameObject.activeSelf);
    }

    // ---- draw ----

    [Fact]
    public void FingerOverNeighboursFormsTheChain()
    {
        Enter(1, 1);
        Finger(3, 4, 1);
        Assert.Equal("3-4-1", Chain);
        Assert.True(Player.ReadyToStart); // nothing is sent before the finger lifts
    }

    [Fact]
    public void NonNeighbourIsIgnored()
    {
        Enter(1, 1);
        Finger(3, 4, 8, 2, 1); // 8 and 2 are diagonal to 4
        Assert.Equal("3-4-1", Chain);
    }

    [Fact]
    public void BackStepRemovesTheLastButton()
    {
        Enter(1, 1);
        Finger(3, 4, 5, 4);
        Assert.Equal("3-4", Chain);
        Assert.Empty(Preview("Cross")); // redrawn for right alone: right, right left the grid
    }

    [Fact]
    public void NavigatorPreviewsThePathWhileDrawing()
    {
        Enter(1, 1);
        Finger(3, 4, 1); // right, up; the preview runs the list twice (repeats 1)
        Assert.Equal(3, Preview("LongLine").Count);
        Assert.True(PreviewAt("LongLine", N(0, 0).Edges[(int)R].Position) && PreviewAt("LongLine", N(1, 0).Edges[(int)U].Position)
            && PreviewAt("LongLine", N(1, 1).Edges[(int)R].Position));
        Assert.True(PreviewAt("NotDone", N(1, 1).Position) && PreviewAt("NotDone", N(2, 1).Position));
        Assert.Empty(Preview("Cross"));
    }

    [Fact]
    public void LiftingTheFingerSendsTheMovesToThePlayer()
    {
        Enter(1, 1);
        string line = Run("draw 3 4 1");
        Assert.Contains("player (-1.2, 1.8) moving right up | dial 3-4-1 | preview 3 LongLine, 2 NotDone", line);
        Assert.Equal(new[] { R, U }, Player.ActionList);
        Assert.True(Player.runningUpdate && !Player.ReadyToStart);
    }

    [Fact]
    public void ASecondFingersChainIsSentAfterTheFirstFingerLifts()
    {
        Enter(1, 1);
        var data = new PointerEventData { pointerId = 1, position = GameScene.DialPoint(3) };
        // Finger 0 rests away from the dial while finger 1 draws.
        Touch first = new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = new Vector2(540, 1500) };
        Input.SetTouches(first, new Touch { fingerId = 1, phase = TouchPhase.Began, position = data.position });
        ((IPointerDownHandler)GameScene.Dial.inputButtons[3]).OnPointerDown(data);
        Frame();
        ((IPointerEnterHandler)GameScene.Dial.inputButtons[4]).OnPointerEnter(data);
        ((IPointerEnterHandler)GameScene.Dial.inputButtons[1]).OnPointerEnter(data);
        // Finger 0 vanishes mid-drawing. Finger 1's chain must survive it without an error.
        Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Stationary, position = data.position });
        Assert.DoesNotContain("ERROR", Run("wait 0.034"));
        Assert.Equal("3-4-1", Chain);
        Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Ended, position = data.position });
        Frame();
        Assert.Equal(new[] { R, U }, Player.ActionList);
        Assert.True(Player.runningUpdate);
    }

    // ---- move and win ----

    [Fact]
    public void PlayerRepeatsTheMoveListAlongTheEdges()
    {
        Enter(1, 2); // right, up, left twice: the walls on the left column stop going straight up
        Run("draw 3 4 1 0");
        // The moves are R, U, L, then R, U, L again. From (0,0) the first lap ends at (0,1), and
        // the second goes back over edge 5 and ends at (0,2), the end node.
        Assert.Equal(new[] { "10", "8", "5", "5", "3", "0" }, EdgesRun());
        Assert.True(Game.LevelWon);
    }

    [Fact]
    public void ReachingTheEndNodeWins()
    {
        Enter(1, 1);
        Run("draw 3 4 1");
        Until(() => Game.LevelWon);
        Assert.Empty(GridMover.AllGridMovers);
        Assert.Equal("", Chain); // the dial clears on the win
        Assert.True(Game.GamePlaying);
    }

    [Fact]
    public void WinSavesTheLevelCompleted()
    {
        Enter(1, 1);
        Run("draw 3 4 1");
        Until(() => Game.LevelWon);
        Run("wait 0.5"); // LevelComplete 0.45 s after the win
        Assert.True(Game.GameState.CurrentLevelSaveState.Completed);
        Assert.Contains("maps 1[C U L* L L]", Start());
    }

    [Fact]
    public void WonLevelFoldsAwayAndEndGameZoomsOutToTheMap()
    {
        Enter(1, 1);
        Run("draw 3 4 1");
        Until(() => Game.LevelWon);
        var nodes = Level.Nodes.Cast<Node>().ToList();
        // Waits until every node has scaled below 0.01.
        Until(() => nodes.All(n => n.Scale.x < 0.01f)); // the build in reverse
        Assert.NotNull(Level);
        Until(() => Level == null);
        Assert.False(Game.GamePlaying || GameScene.Dial.gameObject.activeSelf);
        Assert.Contains("[MapWindow] | world 1, not playing, won", Run("wait 1"));
    }

    // ---- death and retry ----

    [Fact]
    public void WallKillsThePlayerHalfway()
    {
        Enter(1, 2);
        Vector3 wall = N(0, 0).Edges[(int)U].Position;
        Run("draw 6 3"); // up, into the wall
        Until(() => !Player.runningUpdate);
        // The mover stops between the wall edge and the midpoint of the wall and the next node. It
        // never passes the wall.
        Assert.InRange(Player.transform.position.y, wall.y - 0.01f, (wall.y + N(0, 1).Position.y) / 2);
        Assert.False(Player.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void LeavingTheGridKillsThePlayerOutOfBounds()
    {
        Enter(1, 1);
        Run("draw 3 4"); // right, right, right: off the grid at (2,0)
        Until(() => !Player.runningUpdate);
        Assert.True(Near(Player.transform.position, N(2, 0).Position));
        Run("wait 0.35");
        float outside = Player.distanceOutBounds * Player.ControllerScale;
        // The full outside distance is distanceOutBounds * ControllerScale. Reaching only 0.8 of
        // it after 0.35 s also passes.
        Assert.InRange(Player.transform.position.x - N(2, 0).Position.x, 0.8f * outside, outside);
        Assert.Equal(N(2, 0).Position.y, Player.transform.position.y);
        Assert.False(Player.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void DeadPlayerRespawnsOnTheStartNodeAfterTheDeathWait()
    {
        Enter(1, 2);
        Run("draw 6 3");
        Until(() => !Player.runningUpdate);
        var dead = Player;
        // The respawn comes between 0.4 and 0.6 s after death. Until then the dead mover is still
        // the player.
        Run("wait 0.4");
        Assert.Same(dead, Player);
        Run("wait 0.2");
        Assert.NotSame(dead, Player);
        Assert.True(Near(Player.transform.position, StartNode.Position) && Player.ReadyToStart);
        Assert.Equal("", Chain);
        Run("draw 3 4 1 0"); // a new drawing starts over
        Until(() => Game.LevelWon);
    }

    [Fact]
    public void ResetLevelRebuildsTheLevel()
    {
        Enter(1, 1);
        Run("draw 3 4");
        var old = Level;
        Run("click GameHandler.ResetLevel");
        Assert.NotSame(old, Level);
        // A destroyed mover tests false even while the reference is kept.
        Assert.True(!Player);
        Assert.False(N(2, 1).AnimationModule.IsBuilded);
        Until(() => Player);
        Assert.True(Near(Player.transform.position, StartNode.Position) && Player.ReadyToStart);
        Assert.Single(GridMover.AllGridMovers);
    }

    // ---- modifiers ----

    [Fact]
    public void ButtonSwapsItsWallAndNormalEdges()
    {
        Enter(1, 3); // B at (1,1); edge 6 (C) a wall until pressed, edge 5 (O) open until pressed
        Run("draw 3 0 1 4 5"); // up, right (on B), down, right through C
        Assert.Equal(new[] { "2", "0", "3", "6" }, EdgesRun());
        Assert.True(Game.LevelWon);
        Assert.Equal(("edge", "wall"), (Sprite(E("6")), Sprite(E("5"))));
    }

    [Fact]
    public void ButtonSwapsTheWallsInThePreviewToo()
    {
        Enter(1, 3);
        Finger(3, 4, 5); // right, right: C is still a wall
        Assert.True(PreviewAt("Cross", E("6").Position));
        Cancel();
        Finger(3, 0, 1, 4, 5); // over B first: C is open
        Assert.Empty(Preview("Cross"));
        Assert.True(PreviewAt("LongLine", E("6").Position) && PreviewAt("NotDone", N(2, 0).Position));
    }

    [Fact]
    public void TeleportEdgeCarriesThePlayerToItsPartner()
    {
        Enter(1, 4); // T edges 5: (0,0)-(1,0) and 1: (1,1)-(2,1)
        Run("draw 0 3 4"); // down, right
        Assert.Equal(new[] { "2", "5", "1" }, EdgesRun());
        Assert.True(Game.LevelWon);
    }

    [Fact]
    public void TelePortalPlacesThePlayerOnThePartnerNode()
    {
        Enter(1, 5); // P nodes (2,2) and (0,1)
        Run("draw 0 1 2 5"); // right, right, down
        Assert.Equal(new[] { "0", "1", "7", "10", "11" }, EdgesRun());
        Assert.True(Game.LevelWon);
    }

    [Fact]
    public void SplitMakesAMirroredCloneThatCanWin()
    {
        Enter(2, 1); // Y at (1,1), E at (0,1)
        Run("draw 7 4 5"); // up, right
        Until(() => GridMover.AllGridMovers.Count == 2);
        var clone = GridMover.AllGridMovers.Single(m => m != Player);
        Assert.Equal(new[] { U, L }, clone.ActionList); // arrived going up: its X moves mirrored
        Assert.Equal(new[] { U, R }, Player.ActionList);
        Until(() => Game.LevelWon);
        // The clone is destroyed on the win, so it tests false even though the reference is not
        // null.
        Assert.False(clone);
        Assert.True(Player); // the player still runs off the grid
    }

    [Fact]
    public void MultiEndNeedsEveryEndNode()
    {
        Enter(2, 2); // M at (1,2) and (1,0), Y at (1,1)
        foreach (var alone in new[] { "draw 3 0 1", "draw 3 6 7" }) // up, right to M (1,2); down, right to M (1,0)
        {
            var player = Player;
            Run(alone);
            // Allows 3 s for the respawn. A win here would fail the test.
            Until(() => Player != player, 3); // one end reached alone: the player is taken away and respawns
            Assert.False(Game.LevelWon);
        }
        Run("draw 3 4 1"); // right (split), up: player up to one M, the clone down to the other
        Until(() => GridMover.AllGridMovers.Count == 2);
        Assert.Equal(new[] { R, D }, GridMover.AllGridMovers.Single(m => m != Player).ActionList); // arrived going right: Y mirrored
        Until(() => Game.LevelWon);
        Run("wait 0.5");
        Assert.True(Game.GameState.CurrentLevelSaveState.Completed);
    }

    [Fact]
    public void ContainerContentsTakeColorMastersColours()
    {
        Enter(2, 3); // container "b,c,d" (button wall) then "t" (teleport)
        Color purple = new Color(0.5294118f, 0.007843138f, 0.5294118f, 1);
        Assert.Equal(new[] { Color.white, Color.white, purple, purple },
            new[] { "5", "3", "1", "11" }.Select(n => E(n).SpriteRenderer.color));
        Assert.Equal(("wall", "edge"), (Sprite(E("5")), Sprite(E("3"))));
        Run("draw 0 3 4"); // down (on b), right through c, ..., through t
        Assert.Equal(new[] { "2", "5", "8", "11", "1" }, EdgesRun());
        Assert.True(Game.LevelWon);
    }

    // ---- rules ----

    [Fact]
    public void FeedStringsIndexNodesRowsFromTheTopAndEdgesInReadingOrder()
    {
        Enter(1, 2); // "ENNNNNSNN" / "NNWNNNNWNNNN": E top left, S bottom left, walls under (0,2) and (0,1)
        Assert.IsType<NodeWinEnter>(N(0, 2).EnterModule);
        Assert.Same(N(0, 0), StartNode);
        // Edges are numbered in reading order from the top row: 2 horizontals, then the 3
        // verticals below them, so each row adds 5. For example, N(0, 1)'s right edge is 5.
        Assert.Equal(new[] { "0", "1", "5", "6", "10", "11" }, new[] { N(0, 2), N(1, 2), N(0, 1), N(1, 1), N(0, 0), N(1, 0) }.Select(n => n.Edges[(int)R].name));
        Assert.Equal(new[] { "2", "3", "4", "7", "8", "9" }, new[] { N(0, 2), N(1, 2), N(2, 2), N(0, 1), N(1, 1), N(2, 1) }.Select(n => n.Edges[(int)D].name));
        Assert.Equal(new[] { "2", "7" }, Level.Edges.Where(e => Sprite(e) == "WallEdge").Select(e => e.name).OrderBy(s => s));
        var up = N(0, 0).Edges[(int)U];
        Assert.Equal((N(0, 0), N(0, 1), N(0, 1)), (up.Node1, up.Node2, up.GetNodeFromMoveAction(U)));
        // Edges off the grid are null, not wall edges.
        Assert.Equal(new Edge[] { null, null, null }, new[] { N(0, 0).Edges[(int)L], N(2, 2).Edges[(int)R], N(0, 2).Edges[(int)U] });
        // Neighbouring nodes are one TileWidth apart across and one TileHeight apart up, so two
        // steps make twice each.
        Assert.True(Near(N(2, 2).Position - N(0, 0).Position, new Vector3(2 * LevelCreator.Instance.TileWidth, 2 * LevelCreator.Instance.TileHeight)));
    }

    [Fact]
    public void DialChainTurnsIntoMovesAndSkipsButtonsAlreadyInIt()
    {
        Enter(1, 1);
        // Ten buttons with 0 repeated give 9 kept buttons and 8 moves. After 3, the chain goes on
        // to 4, which gives the final R.
        Run("draw 0 1 2 5 8 7 6 3 0 4"); // 0 is already in the chain
        Assert.Equal(new[] { R, R, D, D, L, L, U, R }, Player.ActionList);
    }

    [Fact]
    public void SingleButtonSendsNothing()
    {
        Enter(1, 1);
        Run("draw 4");
        Assert.True(Player.ReadyToStart && !Player.runningUpdate);
        Assert.Equal("", Chain);
    }

    [Fact]
    public void DrawingWhileMovingStartsOverFromTheStartNode()
    {
        Enter(1, 1);
        // Half a second into the first run, a new drawing replaces the mover rather than appending
        // moves.
        Run("draw 3 4", "wait 0.5");
        var first = Player;
        Run("draw 3 4 1");
        Assert.NotSame(first, Player);
        Assert.Equal(new[] { R, U }, Player.ActionList);
        Until(() => Game.LevelWon);
    }

    [Fact]
    public void PreviewDrawsAWallAsAShortLineAndACross()
    {
        Enter(1, 2);
        Finger(6, 3); // up into the wall
        var wall = N(0, 0).Edges[(int)U];
        // The short line ends halfway from the node to the wall, and the cross sits on the wall.
        Assert.True(PreviewAt("Cross", wall.Position) && PreviewAt("ShortLine", (N(0, 0).Position + wall.Position) / 2));
        Assert.Empty(Preview("LongLine"));
    }

    [Fact]
    public void PreviewDrawsACrossOutOfBounds()
    {
        Enter(1, 1);
        Finger(3, 4, 5); // right, right: the second lap leaves the grid at (2,0)
        // The cross sits one outside distance (distanceOutBounds * ControllerScale) to the right
        // of the last node.
        Assert.True(PreviewAt("Cross", N(2, 0).Position + Vector3.right * Player.distanceOutBounds * Player.ControllerScale));
        Assert.Equal(2, Preview("LongLine").Count);
    }

    [Fact]
    public void PreviewStopsAfterItsRepeatsWithANotDoneMark()
    {
        Enter(1, 1);
        Finger(3, 4); // right: two laps shown, not the third that leaves the grid
        Assert.Equal(2, Preview("LongLine").Count);
        Assert.True(PreviewAt("NotDone", N(1, 0).Position) && PreviewAt("NotDone", N(2, 0).Position));
        Assert.Empty(Preview("Cross"));
    }
}
