/*
 * Collects a name and icon for each player in turn. GetInput stores the name with the current
 * icon, resets the icon and advances playerNumber; once it passes LobbyManager.playerCount the
 * input is hidden, loading text is shown and OnPlayersDone is raised. The icon button opens a file
 * dialog and shows the chosen image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleFileBrowser;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCreation : MonoBehaviour
{
    public static PlayerCreation Instance { get; private set; }

    [SerializeField]
    private TextMeshProUGUI playerNumberText;
    [SerializeField]
    private TMP_InputField inputField;
    // file explorer
    [SerializeField]
    private Button iconButton;
    [SerializeField]
    private RawImage image;
    [SerializeField]
    private Texture defaultIcon;

    private string inputString;

    private string content;
    private string path;

    //The names of the active players in the game decided by users.
    public List<string> playerNames = new List<string>();
    public List<Texture> playerIcons = new List<Texture>();
    //Current player's number.
    private int playerNumber = 1;

    public event EventHandler OnPlayersDone;

    [System.Obsolete]
    private void Awake()
    {
        Instance = this;
        iconButton.onClick.AddListener(() =>
        {
            StartCoroutine(ShowLoadDialogCoroutine());
        });
    }

    private void Start()
    {
        playerNumberText.text = $"Name of Player number {playerNumber}";
        FileBrowser.SetDefaultFilter(".png");
        // The panel starts hidden until PlayerCountSelector calls Show.
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void GetInput(string input)
    {
        inputString = input;
        if (inputString != null)
        {
            // Names and icons are added together so index i in both lists belongs to the same
            // player, as LobbyManager reads them by index.
            playerNames.Add(inputString);
            playerIcons.Add(image.texture);
            image.texture = defaultIcon;
            NextPlayer();
            inputField.text = null;
        }
    }
    private void NextPlayer()
    {
        // Example: with playerCount 2, the second name moves playerNumber to 3, which exceeds 2
        // and finishes input.
        playerNumber++;
        if (playerNumber > LobbyManager.Instance.playerCount)
        {
            inputField.gameObject.SetActive(false);
            playerNumberText.text = "Loading...";
            image.texture = defaultIcon;
            OnPlayersDone?.Invoke(this, EventArgs.Empty);
        }
        else
        {
            playerNumberText.text = $"Name of Player number {playerNumber}";
        }
    }

    [Obsolete]
    IEnumerator ShowLoadDialogCoroutine()
    {     
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Files, true, null, null, "Select Files", "Load");
        // Results are used only when the dialog closed with a selection.
        if (FileBrowser.Success)
        {
            OnFilesSelected(FileBrowser.Result);
        }   
    }

    [Obsolete]
    private void OnFilesSelected(string[] filePaths)
    {
        for (int i = 0; i < filePaths.Length; i++)
        {
            Debug.Log(filePaths[i]);
        }
        // Only the first selected path is loaded into the preview image.
        WWW www = new WWW(filePaths[0]);
        image.texture = www.texture;
    }
}
