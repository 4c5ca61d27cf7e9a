// Plays Unity's part: builds the two scenes in code and turns typed lines into the player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set only by Quit when Application.quitting fires; Main tests it before reading each line, so
    /// input after an exit stays unread.
    /// </summary>
    private static bool quit;

    /// <summary>
    /// Feeds standard input to Do one line at a time until the input ends or the application quits.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    public static void Start()
    {
        // Invariant culture makes float.Parse and the "0.##" formats use a dot as decimal
        // separator on any locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        quit = false;
        // Removing first keeps a single Quit handler however often Start runs, and each test calls
        // it.
        Application.quitting -= Quit;
        Application.quitting += Quit;
        Engine.scenes[0] = MainMenu;
        Engine.scenes[1] = Table;
        Engine.Start(0);
    }

    /// <summary>
    /// Runs one command and then one frame; an unknown or empty command only runs the frame. For
    /// "button Two Players", words[0] is "button" and rest is "Two Players", with inner spaces
    /// kept.
    /// </summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ');
        string rest = line.Substring(words[0].Length).Trim();
        // Only a last word of "right" picks button 1: "down 0 1 right" presses 1, while "down 0 1"
        // presses 0.
        int button = words[^1] == "right" ? 1 : 0;
        switch (words[0])
        {
            case "button":
                // Clicks only the first shown button with that object name; when no name matches,
                // nothing happens.
                Shown<Button>().FirstOrDefault(b => b.gameObject.name == rest)?.onClick.Invoke();
                break;
            case "type":
                // Every shown input field gets the text and an end-of-edit event, as if the text
                // were typed and confirmed.
                foreach (TMP_InputField inputField in Shown<TMP_InputField>())
                {
                    inputField.text = rest;
                    inputField.onEndEdit.Invoke(rest);
                }
                break;
            case "down":
            case "move":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
                // OR-assignment makes "down" press the button while "move" keeps its current
                // state, so moves between down and up are drags.
                Input.held[button] |= words[0] == "down";
                break;
            case "up":
                Input.held[button] = false;
                break;
            case "hold":
            case "release":
                // Any word but "shift" means left control, so "ctrl" works.
                KeyCode key = words[1] == "shift" ? KeyCode.LeftShift : KeyCode.LeftControl;
                _ = words[0] == "hold" ? Input.keys.Add(key) : Input.keys.Remove(key);
                break;
            case "wait":
                // Counts from one frame and runs frames while the sum is below the seconds asked;
                // the frame after the switch completes the wait. With 0.25-second frames, "wait 1"
                // runs three frames here (0.25, 0.5, 0.75) and the fourth below.
                for (float time = Time.deltaTime; time < float.Parse(words[1]); time += Time.deltaTime)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Show();
                break;
        }
        Engine.Frame();
    }

    /// <summary>
    /// Yields the first T of each object active in the hierarchy, so the templates under the
    /// inactive Prefabs object never appear; the query is lazy and reads Engine.objects when
    /// enumerated.
    /// </summary>
    public static IEnumerable<T> Shown<T>()
    {
        return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);
    }

    /// <summary>
    /// Reads an instance field by name, private or not; an unknown name makes Field return null and
    /// this call throw NullReferenceException, and a wrong T throws InvalidCastException.
    /// </summary>
    public static T Get<T>(object target, string field)
    {
        return (T)Field(target, field).GetValue(target);
    }

    private static void Quit()
    {
        quit = true;
    }

    /// <summary>
    /// Prints one line per visible object, grouped as texts, buttons, players, cards, chips and
    /// loading screens; empty texts are skipped.
    /// </summary>
    private static void Show()
    {
        foreach (TextMeshProUGUI text in Shown<TextMeshProUGUI>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            Console.WriteLine($"text: {text.text}");
        }
        foreach (Button button in Shown<Button>())
        {
            Console.WriteLine($"button: {button.gameObject.name}");
        }
        foreach (Player player in Shown<Player>())
        {
            Console.WriteLine($"player {player.playerName.text}, icon {player.playerIcon.texture.name}, {Get<TextMeshPro>(player, "playerPointsText").text}, turn {Get<GameObject>(player, "turnImage").activeSelf}");
        }
        foreach (Card card in Shown<Card>())
        {
            Quaternion r = card.transform.rotation;
            // A card with no owner prints "nobody"; rotation parts are rounded to two decimals.
            Console.WriteLine($"card {Get<TextMeshPro>(card, "cardNameText").text} at {Point(card.transform.position)}, rotation ({r.x:0.##}, {r.y:0.##}, {r.z:0.##}, {r.w:0.##}), order {card.GetSortingGroup().sortingOrder}, owner {card.GetCardOwner()?.playerName.text ?? "nobody"}, state {card.GetComponent<Animator>().state}");
        }
        foreach (Chip chip in Shown<Chip>())
        {
            Color c = chip.chipColor[0].color;
            Console.WriteLine($"chip {chip.point} ({c.r:0.##}, {c.g:0.##}, {c.b:0.##}) at {Point(chip.transform.position)}, owner {chip.owner?.playerName.text ?? "nobody"}");
        }
        foreach (SpawnPlayer spawnPlayer in Shown<SpawnPlayer>())
        {
            // Prints the last name passed to Animator.Play, or nothing before any.
            Console.WriteLine($"loading screen: {spawnPlayer.loadingScreen.state}");
        }
    }

    /// <summary>
    /// Drops z and writes at most two decimals without trailing zeros: (1.5, -9, 0) prints "(1.5,
    /// -9)".
    /// </summary>
    private static string Point(Vector3 point)
    {
        return $"({point.x:0.##}, {point.y:0.##})";
    }

    /// <summary>
    /// Builds the main menu; references that an inspector would fill are written into the
    /// components' fields by Set.
    /// </summary>
    private static void MainMenu()
    {
        Make("LobbyManager").AddComponent<LobbyManager>();
        GameObject panel = Make("PlayerCountSelectorUI");
        PlayerCountSelector selector = panel.AddComponent<PlayerCountSelector>();
        Set(selector, "PlayerCountSelectorUI", panel);
        // Object names double as command text: "button Two Players" clicks this one.
        Set(selector, "OnePlayerButton", Make("One Player", panel).AddComponent<Button>());
        Set(selector, "TwoPlayerButton", Make("Two Players", panel).AddComponent<Button>());
        Set(selector, "ThreePlayerButton", Make("Three Players", panel).AddComponent<Button>());
        Set(selector, "FourPlayerButton", Make("Four Players", panel).AddComponent<Button>());
        PlayerCreation creation = Make("PlayerCreation").AddComponent<PlayerCreation>();
        Set(creation, "playerNumberText", Make("Prompt", creation.gameObject).AddComponent<TextMeshProUGUI>());
        TMP_InputField inputField = Make("Name", creation.gameObject).AddComponent<TMP_InputField>();
        // Lets "type", which raises onEndEdit, hand the name to PlayerCreation.GetInput.
        inputField.onEndEdit.AddListener(creation.GetInput);
        Set(creation, "inputField", inputField);
        Set(creation, "iconButton", Make("Icon", creation.gameObject).AddComponent<Button>());
        // Named "default" so that Show and the tests can tell the untouched icon from a picked
        // one.
        var defaultIcon = new Texture2D { name = "default" };
        RawImage image = Make("Image", creation.gameObject).AddComponent<RawImage>();
        image.texture = defaultIcon;
        Set(creation, "image", image);
        Set(creation, "defaultIcon", defaultIcon);
    }

    private static void Table()
    {
        Make("Main Camera").AddComponent<Camera>();
        GameObject prefabs = Make("Prefabs");
        // Inactive, so the player, card and chip templates below stay out of Shown and Show.
        prefabs.SetActive(false);

        Player player = Make("Player", prefabs).AddComponent<Player>();
        player.playerName = Make("Name", player.gameObject).AddComponent<TextMeshPro>();
        player.playerIcon = Make("Icon", player.gameObject).AddComponent<RawImage>();
        Set(player, "playerPointsText", Make("Points", player.gameObject).AddComponent<TextMeshPro>());
        GameObject turnImage = Make("Turn", player.gameObject);
        turnImage.SetActive(false);
        Set(player, "turnImage", turnImage);
        // The area is scaled 6 by 4 and offset (1.5, -0.5) from the player; layer 6 is the only
        // bit of Raycast's mask below, 1 << 6 = 64.
        GameObject area = Box(Make("Area", player.gameObject, new Vector3(1.5f, -0.5f, 0f)), new Vector3(6f, 4f, 1f));
        area.layer = 6;
        Set(player, "area", area.GetComponent<BoxCollider2D>());

        SpawnPlayer spawnPlayer = Make("SpawnPlayer").AddComponent<SpawnPlayer>();
        Set(spawnPlayer, "playerPrefab", player.gameObject);
        Set(spawnPlayer, "playerSpawns", new[] { new Vector2(-9f, 3f), new Vector2(3f, 3f), new Vector2(-9f, -5f), new Vector2(3f, -5f) });
        Set(spawnPlayer, "defaultIcon", new Texture2D { name = "default" });
        spawnPlayer.loadingScreen = Make("Loading Screen", spawnPlayer.gameObject).AddComponent<Animator>();

        // Box must come before the Interact set-up, which reads the SortingGroup that Box adds.
        GameObject card = Box(Make("Card", prefabs), new Vector3(1f, 1.5f, 1f));
        Card cardScript = card.AddComponent<Card>();
        Interact interact = card.AddComponent<Interact>();
        Set(interact, "animator", card.AddComponent<Animator>());
        Set(interact, "sortingGroup", card.GetComponent<SortingGroup>());
        Set(cardScript, "cardNameText", Make("Name", card).AddComponent<TextMeshPro>());
        cardScript.renderers = new[] { Make("Front", card).AddComponent<SpriteRenderer>(), Make("Back", card).AddComponent<SpriteRenderer>() };
        TarotCards tarotCards = Make("TarotCards").AddComponent<TarotCards>();
        tarotCards.deckNumber = 91;
        Set(tarotCards, "cardSpawnPosTransform", Make("Deck", null, new Vector3(0f, -1f, 0f)).transform);
        Set(tarotCards, "cardPrefab", card.transform);
        Set(tarotCards, "cardSuits", new[] { "Wands", "Cups", "Swords", "Pentacles" });
        Set(tarotCards, "cardValues", new[] { "Ace", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Page", "Knight", "Queen", "King" });
        Make("CardManager").AddComponent<CardManager>();
        Make("CardShuffler").AddComponent<CardShuffler>();
        Make("ChipManager").AddComponent<ChipManager>();
        Make("TarotChips").AddComponent<TarotChips>();

        Chip chip = Box(Make("Chip", prefabs), new Vector3(0.5f, 0.5f, 1f)).AddComponent<Chip>();
        chip.chipColor = new[] { Make("Colour", chip.gameObject).AddComponent<SpriteRenderer>() };
        ChipsSpawner chipsSpawner = Make("ChipsSpawner").AddComponent<ChipsSpawner>();
        Set(chipsSpawner, "chipsPrefab", chip.gameObject);
        // chipsPos, chipsColor and chipsPoint pair up by index: entry 0 is a red (1, 0, 0) 1-point
        // chip at (-4.4, -2.5), and entry 1 is a blue 5-point chip at (0.4, -2.5).
        Set(chipsSpawner, "chipsPos", new[] { new Vector2(-4.4f, -2.5f), new Vector2(0.4f, -2.5f) });
        Set(chipsSpawner, "chipsColor", new[] { new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f) });
        Set(chipsSpawner, "chipsPoint", new[] { 1, 5 });

        Make("AIDealer").AddComponent<AIDealer>();
        TurnScript turnScript = Make("TurnScript").AddComponent<TurnScript>();
        Button pass = Make("Pass", turnScript.gameObject).AddComponent<Button>();
        TextMeshProUGUI passText = Make("Text", pass.gameObject).AddComponent<TextMeshProUGUI>();
        passText.text = "PASS";
        Set(turnScript, "passButton", pass);
        Set(turnScript, "passButtonText", passText);
        // The cast is needed: FieldInfo.SetValue applies no user conversion, so a boxed int would
        // be rejected for a LayerMask field.
        Set(Make("Raycast").AddComponent<Raycast>(), "playerMask", (LayerMask)(1 << 6));
        MainMenuUI mainMenuUI = Make("MainMenuUI").AddComponent<MainMenuUI>();
        Set(mainMenuUI, "mainMenuButton", Make("Main Menu", mainMenuUI.gameObject).AddComponent<Button>());
        Set(mainMenuUI, "exitButton", Make("Exit", mainMenuUI.gameObject).AddComponent<Button>());
        DebugUI debugUI = Make("DebugUI").AddComponent<DebugUI>();
        Set(debugUI, "debugText", Make("Debug Text", debugUI.gameObject).AddComponent<TextMeshProUGUI>());
    }

    /// <summary>
    /// Parents the new object, or leaves it at the root when parent is null, then assigns position,
    /// which is the origin by default.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, Vector3 position = default)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.position = position;
        return gameObject;
    }

    private static GameObject Box(GameObject gameObject, Vector3 scale)
    {
        gameObject.transform.localScale = scale;
        gameObject.AddComponent<BoxCollider2D>();
        gameObject.AddComponent<SortingGroup>();
        return gameObject;
    }

    private static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    /// <summary>
    /// Searches the instance fields of the runtime type by exact name; non-public fields declared
    /// on a base class are not found, and a miss returns null.
    /// </summary>
    private static FieldInfo Field(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }
}
