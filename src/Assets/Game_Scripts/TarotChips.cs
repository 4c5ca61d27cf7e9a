/*
 * Holds the chip pile and starts the deal once the chips exist. When ChipsSpawner raises
 * OnListFinish, it caches the last chip as the top chip and asks AIDealer to deal the cards and
 * then a chip.
 */
using System.Collections.Generic;
using UnityEngine;

public class TarotChips : MonoBehaviour
{
    public List<Chip> chips = new List<Chip>();

    private Chip upperChip;

    public static TarotChips Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ChipsSpawner.Instance.OnListFinish += Instance_OnListFinish;
    }

    private void Instance_OnListFinish(object sender, System.EventArgs e)
    {
        // Unlike UpdateUpperChip, this only caches the last chip and does not remove it.
        upperChip = chips[chips.Count - 1];

        AIDealer.Instance.DealCards();
        AIDealer.Instance.DealChip();
    }

    public Chip UpdateUpperChip()
    {
        // The list must not be empty; the last chip is taken out and cached.
        upperChip = chips[chips.Count - 1];
        chips.Remove(upperChip);
        return GetUpperChip();
    }

    public Chip GetUpperChip()
    {
        return upperChip;   
    }

}
