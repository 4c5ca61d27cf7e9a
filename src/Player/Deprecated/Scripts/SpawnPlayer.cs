/*
 * Creates player objects from a prefab and keeps track of them. SpawnPlayerFunction places each
 * new player at the spawn point for its index, sets its index, name and icon, and adds its
 * position and the player to two lists that ReturnPlayerByIndex and GetPlayerPosList read back.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpawnPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject playerPrefab;

    [SerializeField]
    private Vector2[] playerSpawns;

    [SerializeField]
    private Texture defaultIcon;

    public Animator loadingScreen;

    List<Vector3> playerPosList =new List<Vector3>();

    public List<Player> playerList = new List<Player>();

    public static SpawnPlayer Instance { get; private set; }

    private void Awake()
    {
        Instance = this;        
    }
    public void SpawnPlayerFunction(string playerName, Texture playerPicture, int index)
    {
        //Spawns player
        Player player = Instantiate(playerPrefab, playerSpawns[index], Quaternion.identity).GetComponent<Player>();
        //Assigns a number to the player which is the index
        player.playerIndex = index;
        //Adds player to the list
        playerPosList.Add(player.transform.position);
        // List order is call order, so ReturnPlayerByIndex matches playerIndex only when players
        // are spawned in index order.
        playerList.Add(player);
        //Assigns the player's username
        player.playerName.text = playerName;

        if (playerPicture == null)
        {
            // A null picture falls back to the default icon.
            playerPicture = defaultIcon;
        }
        player.playerIcon.texture = playerPicture;
    }

    public Player ReturnPlayerByIndex(int index)
    {
        return playerList[index]; 
    }

    public List<Vector3> GetPlayerPosList()
    {
        // Returns the live list itself, so changes made by callers show up here.
        return playerPosList;
    }
}
