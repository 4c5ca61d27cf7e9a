/*
 * Holds one card's label, owner, turn flag and sorting order. Flip hands the face change to the
 * Interact component, and ModifySortingIndex either takes the next order from CardManager or lifts
 * the card to a fixed high order.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;

public class Card : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro cardNameText;

    public SpriteRenderer[] renderers;

    private Player owner;

    public bool startCard;
    public bool isOnTurn;

    private int previousSortingOrder;

    private Interact interact;

    private void Start()
    {
        interact = GetComponent<Interact>();
        // AIDealer sets startCard before this runs, so only the dealer's card is flipped up at
        // start.
        if (startCard)
        {
            Flip(true);
        }
        SortingGroup sortingGroup = GetComponent<SortingGroup>();
        previousSortingOrder = sortingGroup.sortingOrder;
    }

    public void SetName(string cardName)
    {
        cardNameText.text = cardName;
    }

    public SortingGroup GetSortingGroup()
    {
        return GetComponent<SortingGroup>();
    }

    public void Flip(bool flip)
    {
        // interact is read in Start, so Flip needs Start to have run first.
        if (flip)
        {
            interact.JustFlip();
        }
        else
        {
            interact.JustFlipBack();
        }
    }

    public void ModifySortingIndex(bool boolean)
    {
        SortingGroup sortingGroup = GetComponent<SortingGroup>();
        if (boolean)
        {
            sortingGroup.sortingOrder = CardManager.Instance.GetCurrentCardSortingIndex();
        }
        else
        {
            // 16000 sits below ChipManager's counter, which starts at 16001, so chips still draw
            // above a lifted card.
            sortingGroup.sortingOrder = 16000;
        }
    }

    public void SetCardOwner(Player owner)
    {
        // In reading mode the owner is never set and stays null.
        if (LobbyManager.Instance.isReading)
        {
            return;
        }
        this.owner = owner;
    }

    public Player GetCardOwner()
    {
        return owner;
    }
}
