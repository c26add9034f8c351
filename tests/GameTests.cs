/*
 * xUnit tests drive the static scene through Program.Play with the same command lines as the host,
 * then check the transforms, panels, line and sprites left behind. The constructor rebuilds the
 * scene before each test, so each starts from Build's state. Click and Drop bundle common command
 * sequences on the photo's screen spot.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

// One class, so that tests of the one static scene run one after another.
public class GameTests
{
    /// <summary>
    /// Shadows Program.photo with its transform, so the component itself is written Program.photo.
    /// </summary>
    static Transform photo => Program.photo.transform;

    public GameTests() => Program.Build();

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{expected} != {actual}");
    static Vector3 World(float x, float y) => Camera.main.ScreenToWorldPoint(new Vector3(x, y));
    /// <summary>
    /// Plays the lines in order and keeps only the last state string.
    /// </summary>
    static string Play(params string[] lines) => lines.Select(Program.Play).ToArray()[^1];

    // The photo is at (2, 0), on screen (1176, 540).
    static void Click() => Play("down 1176 540", "up 1176 540");
    /// <summary>
    /// The wait 4 plays four more frames, 0.2 s at the fixed 0.05 step, after the release.
    /// </summary>
    static void Drop(int x, int y) => Play("down 1176 540", $"move {x} {y}", $"up {x} {y}", "wait 4");

    [Fact]
    public void ClickShowsDetailsAndNoDialogueWhileOpen()
    {
        Click();
        Assert.Contains("detail Grandpa: At the lake. | dialogue closed", Play("wait 2"));
        Assert.Equal("photo", manager.itemDetailPanel.transform.GetChild(0).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ClosedDetailsStartDialogueWhichStopsDragsAndSettling()
    {
        Click();
        Assert.Contains("dialogue He loved that watch.", Play("close", "wait 10", "down 1176 540", "move 1500 800"));
        Assert.True(manager.isStarted);
        // (2.25, 0.25) is the centre of the 0.5 grid cell (4, 0), which holds the start (2, 0), so
        // the drag to about (5, 2.41) must not move it.
        Near(new Vector3(2.25f, 0.25f), photo.position);
        Assert.Null(photo.parent);
    }

    [Fact]
    public void ClosedDialogueSettlesPhotoUnderParent()
    {
        Click();
        Play("close", "close", "wait 10");
        Assert.Equal(Program.photo.parent, photo.parent);
        Assert.Equal(Quaternion.identity, photo.rotation);
        // The album at (5, 3) plus finalPosition (0.5, -0.5).
        Near(new Vector3(5.5f, 2.5f), photo.position);
        Assert.False(Program.photo.enabled);
    }

    [Fact]
    public void DraggedPhotoFollowsMouseAtZeroZ()
    {
        Play("down 1176 540", "move 1500 800");
        // The world point carries the camera's z of -10; casting through Vector2 sets it to 0.
        Assert.Equal((Vector3)(Vector2)World(1500, 800), photo.position);
    }

    [Fact]
    public void DropOnPairedItemLinksThemWithFollowingRedLine()
    {
        // (1392, 324) maps to world (4, -2), the watch's spot.
        Drop(1392, 324);
        Assert.True(Program.photo.isMatched && pairedItem.isMatched);
        Assert.False(manager.MatchItem(1, 11));
        var line = Line();
        Assert.Equal(Color.red, line.endColor);
        pairedItem.transform.position = new Vector3(3, -3);
        Play("wait 1");
        Assert.Equal(photo.position, line.GetPosition(0));
        Assert.Equal(new Vector3(3, -3), line.GetPosition(1));
    }

    [Fact]
    public void PairsMatchInEitherOrderUntilSolved()
    {
        Assert.True(manager.MatchItem(11, 1));
        Assert.False(manager.MatchItem(1, 12));
        manager.Solved(11, 1);
        Assert.False(manager.MatchItem(1, 11));
    }

    [Fact]
    public void DropOnTableSnapsToGridCellClampedAtEdges()
    {
        Drop(1500, 800);
        // (1500, 800) maps to about (5, 2.41), in cell (10, 4), whose centre is (5.25, 2.25).
        Near(new Vector3(5.25f, 2.25f), photo.position);
        Play("down 1527 783", "move 1900 1070", "up 1900 1070", "wait 4");
        // The pointer ends near (8.70, 4.91), in cell (17, 9); the expected (6.75, 4.25) is the
        // centre of cell (13, 8).
        Near(new Vector3(6.75f, 4.25f), photo.position);
    }

    [Fact]
    public void DropOnUnmatchedItemGoesBack()
    {
        // (852, 756) maps to (-1, 2), the letter, whose id 12 has no pair.
        Drop(852, 756);
        Assert.False(Program.photo.isMatched || otherItem.isMatched);
        Near(new Vector3(2, 0), photo.position);
    }

    [Fact]
    public void DropInLeftThirdGoesToItemBox()
    {
        // x 600 is under 640, a third of the 1920 width, and maps to about -3.33.
        Drop(600, 540);
        Assert.InRange(Vector3.Distance(new Vector3(-7, -3), photo.position), 0, 0.5f);
        Assert.Equal(0, photo.position.z);
    }

    [Fact]
    public void PawFollowsMouseOnWobblingArm()
    {
        var paw = hand.catPaw;
        var line = hand.line;
        Time.time = 0;
        Play("down 300 900", "wait 10");
        Assert.Equal("closed", hand.handSpriteRenderer.sprite.name);
        Assert.Equal((Vector3)(Vector2)World(300, 900), paw.position);
        Assert.Equal(hand.anchor.position, line.GetPosition(0));
        Near(paw.position + paw.rotation * hand.pawBaseLocalOffset, line.GetPosition(19));
        Near((line.GetPosition(19) - line.GetPosition(18)).normalized, paw.rotation * Vector3.up);
        var middle = line.GetPosition(10);
        Play("up 300 900");
        Assert.True(Vector3.Distance(middle, line.GetPosition(10)) > 0.001f, "no wobble");
        Assert.Equal("open", hand.handSpriteRenderer.sprite.name);
    }

    [Fact]
    public void DepthItemsMoveWithMouseSwappedWhereSet()
    {
        Play("move 1400 300");
        var mouse = World(1400, 300);
        var items = parallax.depthItems;
        // The mouse's z of -10 counts too, giving -0.5 in z for the first item.
        Assert.Equal(mouse * 0.05f + new Vector3(0, 1), items[0].target.position);
        Assert.Equal(new Vector3(mouse.y, mouse.x, mouse.z) * -0.1f + new Vector3(0, -1), items[1].target.position);
    }

    [Fact]
    public void ShuffleReordersKeepingEveryItem()
    {
        var list = Enumerable.Range(0, 50).ToList();
        list.Shuffle();
        // Fifty items left in order by chance is very unlikely; sorting them back shows none was
        // lost or doubled.
        Assert.NotEqual(Enumerable.Range(0, 50), list);
        Assert.Equal(Enumerable.Range(0, 50), list.OrderBy(i => i));
    }
}
