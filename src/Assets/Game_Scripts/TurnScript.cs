/*
 * Runs turn order through the pass button. Each click makes the player at playerTurnIndex the one
 * on turn, shows their name on the button, raises OnChangePlayerTurn and moves the index on,
 * wrapping around. A one-second cooldown counted down in Update ignores clicks in between. In
 * reading mode the button is hidden and no listener is added.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TurnScript : MonoBehaviour
{
    [SerializeField]
    private Button passButton;
    [SerializeField]
    private TextMeshProUGUI passButtonText;

    public Player playersTurn;
    public Player previousPlayersTurn;

    public int playerTurnIndex;

    private SpawnPlayer spawnPlayer;

    /// <summary>
    /// Cooldown length in seconds between accepted clicks.
    /// </summary>
    private float timeToPassReset = 1f;
    private float timeToPass;
    private bool canPass = true;


    public static TurnScript Instance { get; private set; }

    public event EventHandler OnChangePlayerTurn;

    private void Awake()
    {
        Instance = this;
        spawnPlayer = FindObjectOfType<SpawnPlayer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        if (LobbyManager.Instance.isReading)
        {
            passButton.gameObject.SetActive(false);
            return;
        }

        timeToPass = timeToPassReset;

        passButton.onClick.AddListener(() =>
        {
            if (canPass)
            {
                canPass = false;

                // On the first click there is no current player yet, so previousPlayersTurn stays
                // null.
                if (playersTurn != null)
                {
                    previousPlayersTurn = playersTurn;
                }

                playersTurn = spawnPlayer.ReturnPlayerByIndex(playerTurnIndex);

                // Assumes playerNames lines up by index with the spawned player list.
                passButtonText.text = ("DONE (" + PlayerCreation.Instance.playerNames[playerTurnIndex] + ")");

                OnChangePlayerTurn?.Invoke(this, EventArgs.Empty);

                // The index now points to the next player. For example, with 3 players and index
                // 2, player 2 takes the turn and the index wraps to 0.
                playerTurnIndex++;
                if (playerTurnIndex >= SpawnPlayer.Instance.playerList.Count)
                {
                    playerTurnIndex = 0;
                }
            }
        });
    }

    private void Update()
    {
        if (!canPass)
        {
            timeToPass-=Time.deltaTime;

            // At about 0.016 seconds per frame, clicks are accepted again after roughly 63 frames.
            if (timeToPass <= 0)
            {
                canPass = true;
                timeToPass = timeToPassReset;
            }
        }
    }
}
