/*
 * Hands out increasing sorting orders so each newly placed card draws above earlier ones.
 */
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public static CardManager Instance { get; private set; }

    private int currentCardSortingIndex;

    private Card activeCard;

    private void Awake()
    {
        Instance = this;
    }

    public int GetCurrentCardSortingIndex()
    {
        // Incremented before returning, so the first call returns 1.
        currentCardSortingIndex++;
        return currentCardSortingIndex;
    }
}
