/*
 * Singleton kept across scenes that holds the player count and the reading flag. CreateLobby
 * stores the settings and loads scene 1; when it has loaded, the handler finds SpawnPlayer and,
 * unless reading, spawns one player per name and icon from PlayerCreation. Update plays the
 * loading animation about 1.5 seconds after loading starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyManager : MonoBehaviour
{
    public static LobbyManager Instance { get; private set; }
    public bool isReading;
    public SpawnPlayer spawnPlayer;
    public bool singlePlayer;
    public int playerCount { get; private set; }

    /// <summary>
    /// Starts at -1.5, so counting up from the start of loading crosses zero after about 1.5
    /// seconds.
    /// </summary>
    private float loadingTime = -1.5f;
    private bool loading = false;

    private void Awake()
    {
        Instance = this;
        // Keeps this object and its settings alive when the next scene loads.
        DontDestroyOnLoad(this);
    }

    public void SetPlayerCount(int playerCount)
    {
        this.playerCount = playerCount;
    }

    public void CreateLobby(int playerCount,bool isReading)
    {
        this.playerCount = playerCount;
        this.isReading = isReading;
        loading = true;
        // Subscribing before LoadScene lets the handler catch this load; the handler removes
        // itself so later loads do not spawn players again.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        SceneManager.LoadScene(1);
        // singlePlayer is only ever set to true here.
        if (playerCount == 1) {
            singlePlayer = true;
        }
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        spawnPlayer = FindObjectOfType<SpawnPlayer>();
        if (isReading)
        {
            return;
        }
        for (int i = 0; i < playerCount; i++)
        {
            spawnPlayer.SpawnPlayerFunction(PlayerCreation.Instance.playerNames[i]
                , PlayerCreation.Instance.playerIcons[i], i);
        }
    }

    private void Update()
    {
        if (loading)
        {
            loadingTime += Time.deltaTime;
        }
        if (loading && loadingTime > 0)
        {
            spawnPlayer.loadingScreen.Play("LoadingScreen");
            loading = false;
            loadingTime = 0f;
        }
    }
}
