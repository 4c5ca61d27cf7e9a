/*
 * Holds one public integer, sortingIndex, as a component field.
 */
using UnityEngine;

public class SortingIndexScript : MonoBehaviour
{
    public int sortingIndex;
} 
