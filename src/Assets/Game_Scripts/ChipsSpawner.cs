/*
 * On Start, creates chipsPerColor chips for each of chipsType kinds, lays each kind in a row from
 * chipsPos[i], tints them, sets their points and registers them in TarotChips.chips. It then
 * raises OnListFinish. In reading mode nothing is created and the event is not raised.
 */
using System;
using UnityEngine;

public class ChipsSpawner : MonoBehaviour
{
    public static ChipsSpawner Instance { get; private set; }

    [SerializeField]
    private GameObject chipsPrefab;
    [SerializeField]
    private Vector2[] chipsPos;
    [SerializeField]
    private Vector3[] chipsColor;
    [SerializeField]
    private int[] chipsPoint;

    public int chipsType = 2;
    public int chipsPerColor = 20;
    private Vector2 offset = new Vector2(0.2f, 0f);
    private Vector2 originalOffset = new Vector2(0.2f, 0f);

    public event EventHandler OnListFinish;
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (LobbyManager.Instance.isReading)
        {
            return;
        }
        // chipsPos, chipsColor and chipsPoint each need at least chipsType entries or indexing
        // throws.
        for (int i = 0; i < chipsType; i++)
        {
            for (int j = 0; j < chipsPerColor; j++)
            {
                // Example: the first chip of a kind sits at chipsPos[i] + (0.2,0), the next at +
                // (0.4,0); offset is reset for the next kind.
                var chip = Instantiate(chipsPrefab, chipsPos[i] + offset, Quaternion.identity).GetComponent<Chip>();
                TarotChips.Instance.chips.Add(chip);
                foreach (SpriteRenderer spriteRenderer in chip.chipColor)
                {
                    // The Vector3 components are used as red, green and blue; this Color
                    // constructor sets alpha to 1.
                    spriteRenderer.color = new Color(chipsColor[i].x, chipsColor[i].y, chipsColor[i].z);
                }
                chip.point = chipsPoint[i];
                offset += originalOffset;
            }
            offset = originalOffset;
        }
        OnListFinish?.Invoke(this, EventArgs.Empty);
    }
}
