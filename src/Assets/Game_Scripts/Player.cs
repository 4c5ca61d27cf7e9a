/*
 * One player's seat: owned cards and chips, name, icon, turn marker and point text. It listens for
 * TurnScript's turn change; when the turn comes to this player it shows the marker, flips the
 * cards face up and lifts them to the fixed high order, and when the turn leaves it reverses this
 * and clears removedCardYet. CanRemoveCard allows one removal per turn, or any number in single
 * player.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public List<Card> ownedCards = new List<Card>();

    public List<Chip> ownedChips = new List<Chip>();

    public TextMeshPro playerName;
    public RawImage playerIcon;

    public int playerIndex;
    private bool removedCardYet;

    [SerializeField]
    private GameObject turnImage;
    [SerializeField]
    private Collider2D area;
    [SerializeField]
    private TextMeshPro playerPointsText;

    private void Start()
    {
        // TurnScript.Instance must already exist when this Start runs.
        TurnScript.Instance.OnChangePlayerTurn += Instance_OnChangePlayerTurn;
    }

    private void Instance_OnChangePlayerTurn(object sender, System.EventArgs e)
    {
        // The current-turn test comes first, so a player who is both current and previous only
        // gets the face-up branch.
        if (TurnScript.Instance.playersTurn == this)
        {
            turnImage.SetActive(true);
            foreach (Card card in ownedCards)
            {
                card.Flip(true);
                card.isOnTurn = true;
            }
            ModifySortingOrders(true);
        }else if (TurnScript.Instance.previousPlayersTurn == this)
        {
            turnImage.SetActive(false);
            foreach (Card card in ownedCards)
            {
                card.Flip(false);
                card.isOnTurn = false;
            }
            removedCardYet = false;
            ModifySortingOrders(false);
        }
    }

    public void UpdatePoints()
    {
        // Example: chips worth 5 and 10 give "Points: 15".
        int ownedChipsPoints = 0;
        foreach(Chip chip in ownedChips)
        {
            ownedChipsPoints += chip.point;
        }
        playerPointsText.text = $"Points: {ownedChipsPoints}";
    }

    private void ModifySortingOrders(bool boolean)
    {
        foreach(Card card in ownedCards)
        {
            // The flag is inverted: true lifts each card to the fixed order, false gives each card
            // a new order from CardManager so it stacks above earlier cards.
            if (boolean)
            {
                card.ModifySortingIndex(false);
            }
            else
            {
                card.ModifySortingIndex(true);
            }
        }
    }

    public bool CanRemoveCard()
    {
        if (LobbyManager.Instance.singlePlayer)
        {
            return true;
        }
        else
        {
            if (!removedCardYet)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public void SetRemovedCardBool(bool newBool)
    {
        removedCardYet = newBool;
    }
}
