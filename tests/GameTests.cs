/*
 * Drives the game end to end through Program.Run, the same command path the console uses, then
 * checks the resulting fields, texts, positions and printed output. xUnit makes a new GameTests
 * for each fact, so the constructor points Console at a fresh StringWriter and rebuilds the scene,
 * which also empties Engine's static lists. Because Console and Engine are static, the facts of
 * this class rely on xUnit running them one after another, as it does within a class.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

// Each test builds the start's scene and types the start's commands, as a player would.
public class GameTests
{
    /// <summary>
    /// Collects everything printed, including FMOD lines, game logs and the messages of failed
    /// commands, for the Contains and regex checks.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly RoundSystem round;
    readonly SpawnItem spawner;

    public GameTests()
    {
        Console.SetOut(output);
        Scene.Build();
        round = GameObject.Find("GameManager").GetComponent<RoundSystem>();
        spawner = round.GetComponent<SpawnItem>();
    }

    /// <summary>
    /// Each string is one console line, so each gets its own frame or frames.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);

    /// <summary>
    /// Drafts the toggle's item, switches to placing, moves the cursor and clicks: four commands,
    /// so four frames.
    /// </summary>
    static void Place(int toggle, string mouse) => Run($"toggle {toggle}", "call GameManager setItem", "mouse " + mouse, "key Mouse0");

    static Transform Items => GameObject.Find("ItemParent").transform;

    static Color Colour(GameObject o) => o.GetComponent<MeshRenderer>().sharedMaterials[0].color;

    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f), Red = new Color(1, 0, 0);

    /// <summary>
    /// Passing true includes inactive labels, so the texts are read whichever canvas is shown.
    /// </summary>
    string[] Labels() => spawner.ItemToggles.GetComponentsInChildren<TMP_Text>(true).Select(t => t.text).ToArray();

    ItemData Data(string name) => spawner.items.Single(i => i.name == name).GetComponent<ItemData>();

    /// <summary>
    /// Gives names in prefab order. Labels is compared with this as a whole, so the toggles must be
    /// built in that same order.
    /// </summary>
    string[] TopicItems() => spawner.items.Select(i => i.GetComponent<ItemData>()).Where(d => d.itemCategory == round.currentCategory).Select(d => d.itemName).ToArray();

    [Fact]
    public void StartGivesPcPlayersNoPointsAndOpensPlayerOnesTurn()
    {
        Run("start 3");
        // With three players there are two entries here, one per PC player.
        Assert.Equal(new[] { 0, 0 }, round.playerPoints);
        Assert.Equal("Player 1", round.currentPlayerText.text);
        Assert.True(round.PlayerCanvas.activeSelf);
        Assert.False(round.VrPlayerCanvas.activeSelf);
        Assert.Equal("1", round.RoundNumberText.text);
        Assert.Equal(round.currentCategory.ToString(), round.RoundCategoryText.text);
        Assert.Equal(TopicItems(), Labels());
        Assert.All(round.PointDisplay, p => Assert.False(p.activeSelf));
    }

    [Fact]
    public void NewTopicRebuildsTheTogglesForItsCategory()
    {
        Run("start 3");
        GameObject old = spawner.ItemToggles.transform.GetChild(0).gameObject;
        Run("call GameManager changeTopic");
        // The check reads through Object's bool conversion, which is false once Engine has removed
        // the object at the end of the frame.
        Assert.False(old);
        Assert.Equal(TopicItems(), Labels());
        Assert.Equal("2", round.RoundNumberText.text);
    }

    [Fact]
    public void ToggleDraftsItsOwnItemAndReplacesTheLastDraft()
    {
        Run("start 3", "toggle 1");
        GameObject first = spawner.currentItem;
        Assert.Equal(Labels()[1], first.name);
        Assert.Same(spawner.TempParent, first.transform.parent);
        Assert.False(first.GetComponent<followMouse>().allowFollow);
        Assert.False(first.GetComponent<BoxCollider>().enabled);
        Assert.True(first.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0, first.GetComponent<playerInformation>().player);

        Run("toggle 0");
        Assert.False(first);
        Assert.Equal(Labels()[0], spawner.currentItem.name);
        Assert.Equal(1, spawner.TempParent.childCount);

        // An index past the items prints an error and leaves no draft behind.
        Run("call GameManager spawn 99");
        Assert.Contains("Invalid item index", output.ToString());
        Assert.Equal(0, spawner.TempParent.childCount);
    }

    [Fact]
    public void ColoursChangeOnlyTheDraftsOwnChangeableMaterial()
    {
        Run("start 3");
        // Each category has one item of each kind, so both FindIndex calls find a toggle.
        Run($"toggle {Array.FindIndex(Labels(), l => !Data(l).changeableMaterial)}", "call GameManager changecolor RedSwatch");
        Assert.Equal(Grey, Colour(spawner.currentItem));

        Run($"toggle {Array.FindIndex(Labels(), l => Data(l).changeableMaterial)}", "call GameManager changecolor RedSwatch");
        GameObject item = spawner.currentItem;
        Assert.Equal(Red, Colour(item));
        // The prefab stays grey, showing that recolouring touched only the clone's own material.
        Assert.Equal(Grey, Colour(Data(item.name).gameObject));
        Run("call GameManager ChangeRandomColor");
        Color random = Colour(item);
        Assert.NotEqual(Red, random);
        Run("call GameManager setItem", "key C");
        Assert.NotEqual(random, Colour(item));
    }

    [Fact]
    public void PlacingRestsOnTableOrFloorUnderTheCursorAndAClickEndsTheTurn()
    {
        Run("start 3", "toggle 0", "call GameManager setItem");
        Transform item = Items.GetChild(0);
        Assert.True(spawner.SetCanvas.activeSelf);
        Assert.False(spawner.DraftCanvas.activeSelf);
        Run("mouse 580 300");
        // Mouse x 580 maps to x 3, over the table whose top is 1, so the one-unit box centres at
        // 1.5. Mouse x 200 maps to -3.33, over the floor, with its centre at 0.5.
        Assert.Equal("(3, 1.5, 0)", item.position.ToString());
        Run("mouse 200 300", "key LeftArrow");
        Assert.Equal("(-3.33, 0.5, 0)", item.position.ToString());
        Assert.Equal(-90, item.eulerAngles.y);

        Run("key Mouse0");
        Assert.Equal("(-3.33, 5.5, 0)", item.position.ToString());
        Assert.True(item.GetComponent<BoxCollider>().enabled);
        Assert.Equal("Player 2", round.currentPlayerText.text);
        Assert.True(spawner.DraftCanvas.activeSelf);
    }

    [Fact]
    public void TimerCountsDownThenPlacesOnlyTheFollowingItem()
    {
        Run("start 4");
        Place(0, "580 300");
        string first = Items.GetChild(0).position.ToString();
        Run("toggle 1", "call GameManager setItem", "mouse 200 300", "wait 1.5");
        Assert.Equal("Time: 28", round.TimerText.text);

        // These 28.5 seconds run out the 30-second turn. The item still following the cursor is
        // placed at its last spot, x -3.33, while the first item keeps its place.
        Run("wait 28.5");
        Transform second = Items.GetChild(1);
        Assert.Equal(first, Items.GetChild(0).position.ToString());
        Assert.Equal("(-3.33, 5.5, 0)", second.position.ToString());
        Assert.False(second.GetComponent<followMouse>().allowFollow);
        Assert.True(second.GetComponent<BoxCollider>().enabled);
        Assert.Equal("Player 3", round.currentPlayerText.text);
    }

    [Fact]
    public void VrTurnShowsTheItemsThenTheyFallWithOneHitEffectEach()
    {
        Run("start 3");
        Place(0, "580 300");
        Place(1, "200 300");
        Assert.Equal(-2, round.pcCamera.depth);
        Assert.True(round.VrPlayerCanvas.activeSelf);
        Assert.False(round.PlayerCanvas.activeSelf);
        Assert.Equal("Player 3", round.currentPlayerText.text);
        Assert.Equal("2", round.RoundNumberText.text);
        Assert.Equal(TopicItems(), Labels());

        // Ten frames are enough for both items to settle, one on the table and one on the floor.
        Run("wait 1");
        Assert.Equal("(3, 1.5, 0)", Items.GetChild(0).position.ToString());
        Assert.Equal("(-3.33, 0.5, 0)", Items.GetChild(1).position.ToString());
        foreach (Transform item in Items)
        {
            Assert.Equal(9, item.gameObject.layer);
            Assert.Single(item.Cast<Transform>(), c => c.gameObject.name == "SpawnParticle");
            Assert.Single(item.Cast<Transform>(), c => c.gameObject.name == "HitParticle");
        }

        // Without a pick, the VR turn times out back to player 1.
        Run("wait 30");
        Assert.Equal("Player 1", round.currentPlayerText.text);
        Assert.Equal(0, round.pcCamera.depth);
    }

    [Fact]
    public void VrPickScoresTheMakerOnceAndPassesPlayOn()
    {
        Run("start 3");
        Place(0, "580 300");
        Place(1, "200 300");
        Run("use 1");
        // Item 1 was placed by the second PC player, whose entry at index 1 gets the point. After
        // the pick, every placed item's maker is cleared to -1.
        Assert.Equal(new[] { 0, 1 }, round.playerPoints);
        Assert.Single(Items.GetChild(1).Cast<Transform>(), c => c.gameObject.name == "ChooseParticle");
        Assert.All(GameObject.Find("Room").GetComponentsInChildren<playerInformation>(), p => Assert.Equal(-1, p.player));
        Assert.Equal("Player 1", round.currentPlayerText.text);

        // With the makers cleared, picking again adds nothing.
        Run("use 0");
        Assert.Equal(new[] { 0, 1 }, round.playerPoints);
    }

    [Fact]
    public void MaximumPointsShowTheWinnerAndStopTheTimer()
    {
        Run("start 3");
        // Each pass adds two items, so items 0, 2 and 4 are always the first of a new pair, each
        // placed by player 1. Three picks reach the 3-point maximum.
        for (int pick = 0; pick < 6; pick += 2)
        {
            Place(0, "580 300");
            Place(1, "200 300");
            Run($"use {pick}");
        }
        ScoreLabelManager view = round.ScoreView.GetComponent<ScoreLabelManager>();
        Assert.True(round.ScoreView.activeSelf);
        Assert.Equal("Player1", view.winningPlayer.text);
        Assert.Equal("3", view.winningScore.text);
        Assert.Contains("event:/Objects/EndOfGameCheers", output.ToString());
        // After the win, the timer text is expected to stay fixed through 20 more frames.
        string time = round.TimerText.text;
        Run("wait 2");
        Assert.Equal(time, round.TimerText.text);
    }

    [Fact]
    public void AmbienceRotatorCameraMaskAndRemoveChildrenShowTheirEffect()
    {
        // 0.5 s is short of the one-second StartDelay.
        Run("wait 0.5");
        Assert.DoesNotContain("event:/Atmo/Atmo", output.ToString());
        Run("wait 2");
        Assert.Single(Regex.Matches(output.ToString(), "event:/Atmo/Atmo"));
        // 25 frames of 0.1 s have run, and the fan's y angle is expected at 2.5, to two decimals.
        Assert.Equal(2.5, GameObject.Find("Fan").transform.eulerAngles.y, 2);
        // The mask should hold every bit except 9, the VrVisible layer.
        Assert.Equal(~(1 << 9), round.pcCamera.cullingMask);
        // Destroy is deferred, so the next frame removes the object and sends OnDestroy. That is
        // expected to stop the event and then release it, in that order.
        GameObject.Destroy(GameObject.Find("Ambience"));
        Run("wait 0.1");
        Assert.Contains("event:/Atmo/Atmo stops" + Environment.NewLine + "FMOD: event:/Atmo/Atmo released", output.ToString());

        Run("start 3");
        Place(0, "580 300");
        // Clears every placed item under ItemParent.
        Run("call ItemParent removeChildren");
        Assert.Equal(0, Items.childCount);
    }
}
