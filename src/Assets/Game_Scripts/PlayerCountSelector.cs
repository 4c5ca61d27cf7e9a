/*
 * Menu step that picks the player count. Each button stores the count, passes it to LobbyManager,
 * hides this panel and shows PlayerCreation. When PlayerCreation raises OnPlayersDone, the stored
 * count and reading flag go to LobbyManager.CreateLobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCountSelector : MonoBehaviour
{
    public static PlayerCountSelector Instance { get; private set; }
    [SerializeField]
    private Button OnePlayerButton;
    [SerializeField]
    private Button TwoPlayerButton;
    [SerializeField]
    private Button ThreePlayerButton;
    [SerializeField]
    private Button FourPlayerButton;
    [SerializeField]
    private GameObject PlayerCountSelectorUI;

    private bool isReading;
    public int playerCount;

    LobbyManager lobbyManager;

    /// <summary>
    /// Listeners are added on every enable, so each re-enable adds another copy of each handler.
    /// </summary>
    private void OnEnable()
    {
        lobbyManager = LobbyManager.Instance;
        OnePlayerButton.onClick.AddListener(() =>
        {
            playerCount = 1;
            // Only the one-player choice sets isReading, which makes LobbyManager skip spawning,
            // ChipsSpawner skip chips and Card ignore owners.
            isReading = true;
            lobbyManager.SetPlayerCount(playerCount);
            Hide();
        });
        TwoPlayerButton.onClick.AddListener(() =>
        {
            playerCount = 2;
            lobbyManager.SetPlayerCount(playerCount);
            Hide();
        });
        ThreePlayerButton.onClick.AddListener(() =>
        {
            playerCount = 3;
            lobbyManager.SetPlayerCount(playerCount);
            Hide();
        });
        FourPlayerButton.onClick.AddListener(() =>
        {
            playerCount = 4;
            lobbyManager.SetPlayerCount(playerCount);
            Hide();
        });
    }

    private void Start()
    {
        // PlayerCreation.Instance must be set before this Start runs.
        PlayerCreation.Instance.OnPlayersDone += Instance_OnPlayersDone;
    }

    private void Instance_OnPlayersDone(object sender, System.EventArgs e)
    {
        MakeLobbyOfPlayers(playerCount,isReading);
    }

    private void MakeLobbyOfPlayers(int playerCount,bool isReading)
    {
        lobbyManager = LobbyManager.Instance;
        lobbyManager.CreateLobby(playerCount,isReading);
    }

    private void Hide()
    {
        PlayerCreation.Instance.Show();
        PlayerCountSelectorUI.SetActive(false);
    }
}
