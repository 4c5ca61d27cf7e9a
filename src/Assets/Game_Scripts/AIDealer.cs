/*
 * Moves cards and chips from the shared decks to each player's seat with timed slides. DealCards
 * goes through players by index, takes the top card from TarotCards for each slot, gives it a new
 * sorting order from CardManager, starts a one-second slide to the seat and records the owner,
 * then sends one more card to dealerLoc marked as the start card. DealChip does the same with
 * chips from TarotChips over half a second and then refreshes each player's point total. Both
 * assume LobbyManager.playerCount matches the players SpawnPlayer holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIDealer : MonoBehaviour
{
    public static AIDealer Instance { get; private set; }

    public int cardPerPlayer = 5;
    public int chipPerPlayer = 5;

    /// <summary>
    /// cardOffset is a running offset: it grows by originalCardOffset after each card and is reset
    /// for each player, so a player's hand fans out to the right.
    /// </summary>
    public Vector2 cardOffset = new Vector2(0.5f, 0f);
    public Vector2 firstCardOffset = new Vector2(1.3f, 0f);

    public Vector2 currentCardOffset = new Vector2(.75f, 0f);

    /// <summary>
    /// chipOffset is a running offset in the same way: it grows by chipOffsetSide per chip and
    /// returns to originalChipOffset for each player.
    /// </summary>
    public Vector2 chipOffset = new Vector2(-1f, -2f);
    public Vector2 originalChipOffset = new Vector2(-1f, -2f);
    public Vector2 chipOffsetSide = new Vector2(0.3f, 0f);
    public Vector2 originalCardOffset = new Vector2(0.5f, 0f);
    public Quaternion rotationOffset = new Quaternion(0, 0, 0, 0);

    public Vector2 dealerLoc = new Vector2(0, 1);

    private Card card;
    private Chip chip;
    private Vector2 pos;

    private SpawnPlayer spawnPlayer;

    private void Awake()
    {
        // The static Instance points at whichever AIDealer ran Awake last.
        Instance = this;
    }

    public void DealCards()
    {
        spawnPlayer = FindObjectOfType<SpawnPlayer>();
        for (int i = 0; i < LobbyManager.Instance.playerCount; i++)
        {
            for (int j = 0; j < cardPerPlayer; j++)
            {
                // The top card must be read before UpdateUpperCard advances the deck, or this slot
                // would get the following card.
                card = TarotCards.Instance.GetUpperCard();
                card.GetSortingGroup().sortingOrder = CardManager.Instance.GetCurrentCardSortingIndex();
                // Example with the defaults: the first card lands at seat + (0.5,0) + (1.3,0) =
                // seat + (1.8,0), the second at seat + (2.3,0), and so on.
                StartCoroutine(DealCardCoroutine(card.gameObject, spawnPlayer.GetPlayerPosList()[i] + (Vector3)cardOffset + (Vector3)firstCardOffset));
                TarotCards.Instance.UpdateUpperCard();
                // Ownership is only recorded while the hand is below cardPerPlayer; past that the
                // card still slides to the seat but is not added to the player.
                if (spawnPlayer.ReturnPlayerByIndex(i).ownedCards.Count < cardPerPlayer)
                {
                    card.SetCardOwner(spawnPlayer.ReturnPlayerByIndex(i));
                    spawnPlayer.ReturnPlayerByIndex(i).ownedCards.Add(card);
                }
                cardOffset += originalCardOffset;
            }
            cardOffset = originalCardOffset;
        }
        // After the loop the top card is the next undealt one; startCard makes Card.Start flip it
        // face up.
        card = TarotCards.Instance.GetUpperCard();
        card.startCard = true;
        StartCoroutine(DealCardCoroutine(card.gameObject, dealerLoc));
    }

    public void DealChip()
    {
        chip = TarotChips.Instance.GetUpperChip();
        spawnPlayer = FindObjectOfType<SpawnPlayer>();
        for (int i = 0; i < LobbyManager.Instance.playerCount; i++)
        {
            for (int j = 0; j < chipPerPlayer; j++)
            {
                // Each dealt chip is the value returned by UpdateUpperChip.
                chip = TarotChips.Instance.UpdateUpperChip();
                chip.GetSortingGroup().sortingOrder = ChipManager.Instance.GetCurrentChipSortingIndex();
                chip.owner = spawnPlayer.ReturnPlayerByIndex(i);
                StartCoroutine(DealChipCoroutine(chip.gameObject, spawnPlayer.GetPlayerPosList()[i] + (Vector3)chipOffset));
                spawnPlayer.ReturnPlayerByIndex(i).ownedChips.Add(chip);
                chipOffset += chipOffsetSide;
            }
            // Points are refreshed once per player, after all of that player's chips have been
            // added.
            spawnPlayer.ReturnPlayerByIndex(i).UpdatePoints();
            chipOffset = originalChipOffset;
        }
    }

    private IEnumerator DealCardCoroutine(GameObject card, Vector3 playerPosition)
    {
        float timeToMove = 1f;
        var elapsed = 0f;
        var startPosition = card.transform.position;
        // Vector3.Lerp clamps t to 0..1, so an overshooting last frame stays at the target; the
        // assignment after the loop snaps to the exact position.
        while (elapsed < timeToMove)
        {
            elapsed += Time.deltaTime;
            var t = elapsed / timeToMove;
            card.transform.position = Vector3.Lerp(startPosition, playerPosition, t);
            yield return null;
        }

        card.transform.position = playerPosition;
    }

    private IEnumerator DealChipCoroutine(GameObject chip, Vector3 position)
    {
        float timeToMove = 0.5f;
        var elapsed = 0f;
        var startPosition = chip.transform.position;
        while (elapsed < timeToMove)
        {
            elapsed += Time.deltaTime;
            var t = elapsed / timeToMove;
            chip.transform.position = Vector3.Lerp(startPosition, position, t);
            yield return null;
        }

        chip.transform.position = position;
    }

    /// <summary>
    /// Gives other code the same one-second card slide to any position.
    /// </summary>
    public void DealSingleCard(GameObject card, Vector3 position)
    {
        StartCoroutine(DealCardCoroutine(card,position));
    }
}
