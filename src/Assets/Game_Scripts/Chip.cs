/*
 * Carries a chip's point value, owner and tinted renderers; the sorting group is looked up again
 * on each call.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Chip : MonoBehaviour
{
    public SpriteRenderer[] chipColor;

    public int point;

    public Player owner;

    public SortingGroup GetSortingGroup()
    {
        return GetComponent<SortingGroup>();
    }
}
