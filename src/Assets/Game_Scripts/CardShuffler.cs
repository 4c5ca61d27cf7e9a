/*
 * Shuffles cards by swapping each given card's sorting order and position with a card drawn at
 * random from TarotCards. The z coordinate is set to the sorting order so depth follows draw
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardShuffler : MonoBehaviour
{
    public static CardShuffler Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Shuffle(List<Transform> cards)
    {
        foreach (Transform cardTransform in cards)
        {
            var thisCard = cardTransform.GetComponent<Card>();
            int thisIndex = thisCard.GetSortingGroup().sortingOrder;
            // This card's order and position are saved before they are overwritten by the other
            // card's values.
            var thisPosition = cardTransform.position;
            var thatCard = TarotCards.Instance.GetRandomCard();
            thisCard.GetSortingGroup().sortingOrder = thatCard.GetSortingGroup().sortingOrder;
            thisCard.transform.position = new Vector3(thatCard.transform.position.x, thatCard.transform.position.y, thatCard.GetSortingGroup().sortingOrder);
            thatCard.GetSortingGroup().sortingOrder = thisIndex;
            // If the random card is the same card, every value written equals the saved one and
            // nothing changes.
            thatCard.transform.position = new Vector3(thisPosition.x,thisPosition.y,thisIndex);
        }
    }
}
