/*
 * Lets the mouse pick up, drag and drop cards and chips, and decides who owns them when they are
 * let go. Update runs three phases each frame. On a press it raycasts under the cursor, picks the
 * hit with the highest SortingGroup order, gives it a new sorting order and stores the grab
 * offset. While something is selected it calls the object's Interact methods and, with the left
 * button held, moves it. On left release it checks for overlap with a player area and either gives
 * the object to the player on turn or sends it back. selectedObject and isDragging carry the
 * selection from frame to frame, and CheckPermissionCard limits which cards may be touched outside
 * reading mode.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Raycast : MonoBehaviour
{
    /// <summary>
    /// Only colliders on these layers count as drop targets in the release check.
    /// </summary>
    [SerializeField] private LayerMask playerMask;

    private GameObject selectedObject;
    private Vector3 offset;
    private bool isDragging = false;
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their Start onward; if more than one
    /// exists, the last to wake wins.
    /// </summary>
    public static Raycast Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // Either button starts a selection, but only a left release ends it, so a right-click
        // selection stays active until the left button is next released.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            // With a zero direction, RaycastAll returns every collider under the cursor point, not
            // just the first.
            RaycastHit2D[] hit2DList = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            
            if (hit2DList.Length > 0)
            { 
                // sorts the array in ascending order
                Array.Sort(hit2DList, delegate (RaycastHit2D hit1, RaycastHit2D hit2)
                {
                    return hit1.collider.gameObject.GetComponent<SortingGroup>().sortingOrder.CompareTo(
                        hit2.collider.gameObject.GetComponent<SortingGroup>().sortingOrder);
                });

                // take the topmost hit
                RaycastHit2D hit2D = hit2DList[hit2DList.Length - 1];

                selectedObject = hit2D.collider.gameObject;

                Card card = null;

                // Picked cards and chips get a new order from their manager; because hits are
                // ranked by sortingOrder, this also decides which overlapping item the next click
                // picks.
                if (selectedObject.TryGetComponent<Card>(out card))
                {
                    if (card.isOnTurn)
                    {
                        card.GetSortingGroup().sortingOrder = CardManager.Instance.GetCurrentCardSortingIndex() + 16000;
                    }
                    else
                    {
                        card.GetSortingGroup().sortingOrder = CardManager.Instance.GetCurrentCardSortingIndex();
                    }
                    
                }

                Chip chip = null;

                if (selectedObject.TryGetComponent<Chip>(out chip))
                {
                    chip.GetSortingGroup().sortingOrder = ChipManager.Instance.GetCurrentChipSortingIndex();
                }

                // The cursor is projected at the object's own screen depth so the offset keeps the
                // grab point. For example, an object at (2,1) clicked at world (1.5,1) gets offset
                // (0.5,0); with the cursor later at (3,0) it moves to (3.5,0).
                offset = selectedObject.transform.position-Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.WorldToScreenPoint(selectedObject.transform.position).z));
                
                isDragging = true;
            }
        }

        // The selected object must have an Interact component. For a chip, card stays null and
        // CheckPermissionCard returns false, so chips get these calls only in reading mode.
        if (selectedObject != null)
        {
            Card card;
            selectedObject.TryGetComponent<Card>(out card);

            Interact interact = selectedObject.GetComponent<Interact>();

            if (LobbyManager.Instance.isReading)
            {
                interact.Flip();
                interact.UpRight();
                interact.RotateSlowly();
                interact.Rotate90();
            }
            else
            if(CheckPermissionCard(card))
            {
                interact.Flip();
                interact.UpRight();
                interact.RotateSlowly();
                interact.Rotate90();
            }
            
        }

        // Cards follow the cursor only in reading mode or with permission, while chips always
        // follow. Only x and y come from the cursor, and z is kept from the object before the
        // offset is added.
        if (Input.GetMouseButton(0) && isDragging && selectedObject != null)
        {
            Card card;

            Chip chip;


            if (selectedObject.TryGetComponent<Card>(out card))
            {
                if (LobbyManager.Instance.isReading) {
                    Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    selectedObject.transform.position = new Vector3(newPos.x, newPos.y, selectedObject.transform.position.z) + offset;
                }
                else if (CheckPermissionCard(card))
                {
                    Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    selectedObject.transform.position = new Vector3(newPos.x, newPos.y, selectedObject.transform.position.z) + offset;
                }
            }

            if(selectedObject.TryGetComponent<Chip>(out chip))
            {
                Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                selectedObject.transform.position = new Vector3(newPos.x, newPos.y, selectedObject.transform.position.z) + offset;
            }
        }

        if (Input.GetMouseButtonUp(0) && selectedObject != null)
        {
            // The box is centred on the dropped object, sized by its world scale and not rotated.
            Collider2D hit = Physics2D.OverlapBox(selectedObject.transform.position, selectedObject.transform.lossyScale, 0f, playerMask);
            if(hit != null)
            {
                if (hit.GetComponentInParent<Player>())
                {

                    if (TurnScript.Instance.playersTurn == null)
                    {
                        // This leaves Update before the reset at the end, so the selection and the
                        // drag flag stay set.
                        return;
                    }

                    Player player = TurnScript.Instance.playersTurn;

                    Card card;
                    if(selectedObject.TryGetComponent<Card>(out card))
                    {
                        // The card joins the hand only if the hand is below cardPerPlayer, the
                        // card is not already in it, and permission holds. For example, with a
                        // limit of 3 and 3 cards held, the card stays where it was dropped.
                        if (player.ownedCards.Count < AIDealer.Instance.cardPerPlayer && !player.ownedCards.Contains(card) && CheckPermissionCard(card))
                        {
                            card.SetCardOwner(player);
                            player.ownedCards.Add(card);
                            card.Flip(true);
                            AIDealer.Instance.DealSingleCard(card.gameObject, player.transform.position + (Vector3)AIDealer.Instance.currentCardOffset);
                            card.ModifySortingIndex(false);
                        }
                    }
                    else
                    {
                        Chip chip;
                        if(selectedObject.TryGetComponent<Chip>(out chip))
                        {
                            player = TurnScript.Instance.playersTurn;
                            // The old owner loses the chip and has its points recalculated before
                            // the new owner gains it, so both totals reflect the move; dropping a
                            // chip on its current owner changes nothing.
                            if (!player.ownedChips.Contains(chip))
                            {
                                if (chip.owner != null)
                                {
                                    chip.owner.ownedChips.Remove(chip);
                                    chip.owner.UpdatePoints();
                                }
                                chip.owner = player;
                                player.ownedChips.Add(chip);
                                player.UpdatePoints();
                            }
                        }
                    }
                }
            }
            else if (hit == null)
            {
                Card card;
                // Dropped outside every player area: an owned card goes back to the dealer if its
                // owner allows removal, and otherwise returns to the owner's card spot; an unowned
                // card stays where it was dropped.
                if (selectedObject.TryGetComponent<Card>(out card))
                {
                    if (card.GetCardOwner() != null)
                    {
                        if (card.GetCardOwner().CanRemoveCard())
                        {
                            card.GetCardOwner().ownedCards.Remove(card);
                            card.GetCardOwner().SetRemovedCardBool(true);
                            AIDealer.Instance.DealSingleCard(card.gameObject, AIDealer.Instance.dealerLoc);
                            card.SetCardOwner(null);
                        }
                        else
                        {
                            AIDealer.Instance.DealSingleCard(card.gameObject, card.GetCardOwner().transform.position + (Vector3)AIDealer.Instance.currentCardOffset);
                            Debug.Log("Nuh uh");
                        }
                    }
                }
                else
                {
                    Chip chip;
                    if (selectedObject.TryGetComponent<Chip>(out chip))
                    {
                        // A chip dropped on open table loses its owner, and the former owner's
                        // points are recalculated.
                        if (chip.owner != null)
                        {
                            chip.owner.ownedChips.Remove(chip);
                            chip.owner.UpdatePoints();
                        }
                        chip.owner = null;
                    }
                }
            }

            // The selection is cleared whatever the outcome, so the next press starts a new pick.
            selectedObject = null;
            isDragging = false;
        }
    }
    // Only cards owned by the player on turn, or cards without an owner, may be handled

    bool CheckPermissionCard(Card card)
    {
        // With no one on turn no card can be handled, and a null card, as for a chip, is refused.
        if (TurnScript.Instance.playersTurn == null)
        {
            return false;
        }
        if (card==null)
        {
            return false;
        }

        if (TurnScript.Instance.playersTurn.ownedCards.Contains(card) || card.GetCardOwner()==null)
        {
            return true;
        }

        return false;
    }
}
