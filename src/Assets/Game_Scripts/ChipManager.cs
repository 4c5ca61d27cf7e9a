/*
 * Hands out increasing sorting orders for chips, above the card range; the first call returns
 * 16002.
 */
using UnityEngine;

public class ChipManager : MonoBehaviour
{
    public static ChipManager Instance { get; private set; }

    private int currentChipSortingIndex = 16001;

    private void Awake()
    {
        Instance = this;
    }

    public int GetCurrentChipSortingIndex()
    {
        currentChipSortingIndex++;
        return currentChipSortingIndex;
    }
}
