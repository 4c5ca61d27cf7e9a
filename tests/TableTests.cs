/*
 * Checks the table program by playing it: each test sends command lines through Program.Do, then
 * reads what "show" printed or the game's singletons and fields. xUnit builds a new instance for
 * each test, so the constructor restarts Program and routes standard error into a buffer that
 * Dispose requires to be empty. Game clicks the player-count button, types each name and waits one
 * second. The position and order helpers read transforms and sorting groups, so cards can be found
 * by where they lie.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class TableTests : IDisposable
{
    private readonly StringWriter errors = new StringWriter();

    public TableTests()
    {
        Console.SetError(errors);
        // Start is the reset between tests: it clears quit and gives Engine its scenes again.
        Program.Start();
    }

    public void Dispose()
    {
        Assert.Equal("", errors.ToString());
    }

    /// <summary>
    /// Each line is one Do, so each takes at least one frame; only "show" adds to the returned
    /// text.
    /// </summary>
    private static string Play(params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (string line in lines)
        {
            Program.Do(line);
        }
        return output.ToString();
    }

    private static void Game(params string[] names)
    {
        // The count button is picked by how many names there are; four names would index past the
        // array.
        Play(new[] { "button One Player", "button Two Players", "button Three Players" }[names.Length - 1]);
        Play(names.Select(name => "type " + name).Append("wait 1").ToArray());
    }

    private static Player[] Players => SpawnPlayer.Instance.playerList.ToArray();

    private static Card[] Cards => Program.Shown<Card>().ToArray();

    /// <summary>
    /// Single throws unless exactly one card is at that rounded point.
    /// </summary>
    private static Card At(float x, float y) => Cards.Single(card => Position(card) == (x, y));

    /// <summary>
    /// Rounding to two decimals lets a position with float drift still equal literals such as -5.2.
    /// </summary>
    private static (float, float) Position(Component component) => (MathF.Round(component.transform.position.x, 2), MathF.Round(component.transform.position.y, 2));

    private static string State(Card card) => card.GetComponent<Animator>().state;

    private static int Order(Component component) => component.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder;

    [Fact]
    public void CountButtonsSetThePlayerCountAndShowTheNaming()
    {
        string shown = Play("button Three Players", "show");
        Assert.Equal(3, LobbyManager.Instance.playerCount);
        Assert.DoesNotContain("button: One Player", shown);
        Assert.Contains("text: Name of Player number 1", shown);
    }

    [Fact]
    public void NamesAreTakenInOrderAndTheLobbyIsMadeAfterTheLast()
    {
        Play("button Two Players", "type Ann");
        Assert.Contains("text: Name of Player number 2", Play("show"));
        PlayerCreation creation = PlayerCreation.Instance;
        Play("type Bob");
        Assert.Equal(new[] { "Ann", "Bob" }, creation.playerNames);
        Assert.Equal("Loading...", Program.Get<TextMeshProUGUI>(creation, "playerNumberText").text);
        Assert.Equal(new[] { ("Ann", (-9f, 3f)), ("Bob", (3f, 3f)) }, Players.Select(player => (player.playerName.text, Position(player))));
    }

    [Fact]
    public void PickedIconReachesItsPlayerAndACancelledDialogChangesNothing()
    {
        string path = Path.Combine(Path.GetTempPath(), "ann.png");
        // The bytes only make the file exist; the stub WWW uses just the file name.
        File.WriteAllBytes(path, new byte[] { 137, 80, 78, 71 });
        Play("button Two Players");
        // Standard input answers both icon clicks: first the path, then an empty line, a cancel
        // that must leave Ann's icon as it is; Bob never picks, so he keeps "default".
        Console.SetIn(new StringReader(path + "\n\n"));
        Play("button Icon", "button Icon", "type Ann", "type Bob");
        Assert.Equal(new[] { "ann.png", "default" }, Players.Select(player => player.playerIcon.texture.name));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void LobbyLoadsTheTableAndTheLoadingScreenPlaysAfterItsTime(int players)
    {
        Game(new[] { "Ann", "Bob" }.Take(players).ToArray());
        // Game has already waited a second; 0.4 s later the loading screen has not played, and by
        // 0.6 s it has.
        Play("wait 0.4");
        Assert.Null(SpawnPlayer.Instance.loadingScreen.state);
        Play("wait 0.2");
        Assert.Equal("LoadingScreen", SpawnPlayer.Instance.loadingScreen.state);
        Assert.Equal(players == 1 ? 0 : 2, Players.Length);
    }

    [Fact]
    public void DeckIsNamedAndShuffledAndDealtFromTheTop()
    {
        Game("Ann", "Bob");
        Assert.Equal(91, Cards.Select(card => Program.Get<TextMeshPro>(card, "cardNameText").text).Distinct().Count());
        // The start card lies alone at (0, 1), and every unowned card is sorted below it.
        Card start = At(0f, 1f);
        Assert.True(start.startCard);
        Assert.All(Cards.Where(card => card != start && card.GetCardOwner() == null), card => Assert.True(Order(card) < Order(start)));
    }

    [Fact]
    public void ChipsAreSpawnedOfEachKindIntoTheList()
    {
        Game("Ann", "Bob");
        Chip[] chips = Program.Shown<Chip>().ToArray();
        Assert.Equal(20, chips.Count(chip => chip.point == 1 && chip.chipColor[0].color.r == 1f));
        Assert.Equal(20, chips.Count(chip => chip.point == 5 && chip.chipColor[0].color.b == 1f));
        Assert.Equal(30, TarotChips.Instance.chips.Count);
    }

    [Fact]
    public void DealGivesEachPlayerCardsAndChipsAndLaysTheStartCardFaceUp()
    {
        Game("Ann", "Bob");
        foreach (Player player in Players)
        {
            // Five cards spaced 0.5 apart, 1.8 to 3.8 right of the player; they are sorted because
            // hand order is not checked.
            Assert.Equal(new[] { 1.8f, 2.3f, 2.8f, 3.3f, 3.8f }, player.ownedCards.Select(card => MathF.Round(card.transform.position.x - player.transform.position.x, 2)).Order());
            Assert.All(player.ownedCards, card => Assert.Same(player, card.GetCardOwner()));
            Assert.Equal(5, player.ownedChips.Count(chip => chip.owner == player && Order(chip) > 16001));
            Assert.Equal("Points: 25", Program.Get<TextMeshPro>(player, "playerPointsText").text);
        }
        // The 10 chips dealt to both players have distinct orders, so no two of them tie.
        Assert.Equal(10, Players.SelectMany(player => player.ownedChips).Select(Order).Distinct().Count());
        Assert.Equal("RotateToBack", State(At(0f, 1f)));
    }

    [Fact]
    public void PassGivesTheTurnInOrderOnceASecond()
    {
        Game("Ann", "Bob");
        // Two passes in a row give Ann the turn with "DONE (Ann)"; her cards sit on RotateToBack
        // at order 16000.
        Assert.Contains("text: DONE (Ann)", Play("button Pass", "button Pass", "show"));
        Assert.Same(Players[0], TurnScript.Instance.playersTurn);
        Assert.True(Program.Get<GameObject>(Players[0], "turnImage").activeSelf);
        Assert.All(Players[0].ownedCards, card => Assert.Equal(("RotateToBack", 16000), (State(card), Order(card))));
        // After two clicks on her card, a second of waiting and a pass, Ann's cards turn by
        // RotateToFront below 16000 and the turn goes to Bob.
        Play("down -4.9 3", "up", "down -4.9 3", "up", "wait 1", "button Pass");
        Assert.Same(Players[1], TurnScript.Instance.playersTurn);
        Assert.False(Program.Get<GameObject>(Players[0], "turnImage").activeSelf);
        Assert.All(Players[0].ownedCards, card => Assert.True(State(card) == "RotateToFront" && Order(card) < 16000));
        Play("wait 1", "button Pass");
        Assert.Same(Players[0], TurnScript.Instance.playersTurn);
        Assert.All(Players[0].ownedCards, card => Assert.Equal("RotateToBack", State(card)));
    }

    [Fact]
    public void OnlyTheCardsOfThePlayerOnTurnOrOfNobodyAreDragged()
    {
        Game("Ann", "Bob");
        Card annsCard = At(-5.2f, 3f);
        Card bobsCard = At(6.8f, 3f);
        // Before any pass neither hand can be dragged; after one pass, Ann's card moves but Bob's
        // does not.
        Play("down -4.8 3", "move -4.8 0", "up");
        Assert.Equal((-5.2f, 3f), Position(annsCard));
        Play("button Pass", "down 7.2 3", "move 7.2 0", "up");
        Assert.Equal((6.8f, 3f), Position(bobsCard));
        Play("down -4.8 3", "move -4.8 2.5");
        Assert.Equal((-5.2f, 2.5f), Position(annsCard));
        Assert.True(Order(annsCard) > 16000);
        // The top deck card is the highest-ordered card at (0, -1); once dragged, it rises above
        // every card not on turn.
        Card top = Cards.Where(card => Position(card) == (0f, -1f)).MaxBy(Order);
        Play("up", "down 0 -1", "move -2 -1");
        Assert.Equal((-2f, -1f), Position(top));
        Assert.Equal(Cards.Where(card => !card.isOnTurn).Max(Order), Order(top));
    }

    [Fact]
    public void InteractFlipsTurnsAndSetsUpright()
    {
        Game("Me");
        Card top = Cards.MaxBy(Order);
        Play("down 0 1", "up", "down 0 1", "up");
        Assert.Equal("RotateToBack", State(top));
        // Holding ctrl while pressing rotates the card and disables its Animator until the button
        // is released.
        Play("wait 0.5", "hold ctrl", "down 0 1");
        Assert.Equal(0.71f, MathF.Round(top.transform.rotation.z, 2));
        Assert.False(top.GetComponent<Animator>().enabled);
        Play("up", "release ctrl");
        Assert.True(top.GetComponent<Animator>().enabled);
        Play("wait 0.5", "hold shift", "down 0 1", "wait 0.5", "up", "release shift");
        Assert.InRange(top.transform.rotation.z, 0.72f, 0.9f);
        Play("down 0 1 right", "up right", "down 0 1 right", "up right");
        Assert.Equal(new Quaternion(0f, 180f, 0f, 0f), top.transform.rotation);
    }

    [Fact]
    public void CardsAreGivenToThePlayerOnTurnAndTakenAwayOnceATurn()
    {
        Game("Ann", "Bob");
        Player ann = Players[0];
        Card first = At(-5.2f, 3f);
        Card second = At(-5.7f, 3f);
        // Ann's first card, dropped at (0, -5) during her turn, rests unowned at (0, 1) a second
        // later.
        Play("button Pass", "down -4.8 3", "move 0 -5", "up", "wait 1");
        Assert.Equal(((0f, 1f), null), (Position(first), first.GetCardOwner()));
        Card bobs = At(6.8f, 3f);
        Play("down 7.2 3", "up", "wait 1");
        Assert.Equal(((6.8f, 3f), Players[1], 4), (Position(bobs), bobs.GetCardOwner(), ann.ownedCards.Count));
        // A second give-away in the same turn prints "Nuh uh"; the card stays Ann's, now at
        // (-8.25, 3).
        Assert.Contains("Nuh uh", Play("down -5.3 3", "move 0 -5", "up", "wait 1"));
        Assert.Equal(((-8.25f, 3f), ann), (Position(second), second.GetCardOwner()));
        Card top = Cards.Where(card => Position(card) == (0f, -1f)).MaxBy(Order);
        // A deck card dropped on Ann's area joins her hand face down; a second deck drag in the
        // same turn leaves her at five cards.
        Play("down 0 -1", "move -7 2", "up", "wait 1");
        Assert.Equal(((-8.25f, 3f), ann, "RotateToBack"), (Position(top), top.GetCardOwner(), State(top)));
        Play("down 0 -1", "move -7 2", "up");
        Assert.Equal(5, ann.ownedCards.Count);
    }

    [Fact]
    public void ChipsGoToThePlayerOnTurnAndLeaveTheirOwnerWithThePoints()
    {
        Game("Ann", "Bob");
        Player ann = Players[0];
        // A red 1-point chip from (-4.2, -2.5) lifts Ann from 25 to 26; dropping it at (0, -5)
        // brings her back to 25.
        Play("button Pass", "down -4.2 -2.5", "move -7 2", "up");
        Assert.Equal(6, ann.ownedChips.Count);
        Assert.Equal("Points: 26", Program.Get<TextMeshPro>(ann, "playerPointsText").text);
        Play("down -7 2", "move 0 -5", "up");
        Assert.Equal(5, ann.ownedChips.Count);
        Assert.Equal("Points: 25", Program.Get<TextMeshPro>(ann, "playerPointsText").text);
        // The 30 and 20 that follow, 25 + 5 and 25 - 5, show that a 5-point chip went from Bob to
        // Ann.
        Play("down 1.9 1", "move -7 2", "up");
        Assert.Equal(("Points: 30", "Points: 20"), (Program.Get<TextMeshPro>(ann, "playerPointsText").text, Program.Get<TextMeshPro>(Players[1], "playerPointsText").text));
    }

    [Fact]
    public void MainMenuStartsANewGameAndExitEndsTheRun()
    {
        Game("Ann", "Bob");
        Play("button Main Menu");
        Game("A", "B", "C");
        Assert.Equal(new[] { "A", "B", "C" }, Players.Select(player => player.playerName.text));
        Assert.All(Players, player => Assert.Equal(5, player.ownedCards.Count));
        var output = new StringWriter();
        Console.SetOut(output);
        // After Exit fires, Main stops before reading "show", so nothing is printed.
        Console.SetIn(new StringReader("button Two Players\ntype A\ntype B\nbutton Exit\nshow\n"));
        Program.Main();
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void ReadingModeLaysTheDeckAtTheDealerWithoutChipsOrPass()
    {
        Game("Me");
        string shown = Play("show");
        // One player means reading mode: no chips, no Pass button, and the whole deck at (0, 1)
        // and free to drag.
        Assert.True(LobbyManager.Instance.isReading);
        Assert.DoesNotContain("chip", shown);
        Assert.DoesNotContain("button: Pass", shown);
        Assert.All(Cards, card => Assert.Equal((0f, 1f), (card.transform.position.x, card.transform.position.y)));
        Card top = Cards.MaxBy(Order);
        Play("down 0 1", "move 2 2", "up");
        Assert.Equal((2f, 2f), Position(top));
    }

    [Fact]
    public void DebugTextShowsOnTheLabel()
    {
        Game("Ann", "Bob");
        DebugUI.Instance.SetDebugText("seen");
        Assert.Contains("text: seen", Play("show"));
    }
}
