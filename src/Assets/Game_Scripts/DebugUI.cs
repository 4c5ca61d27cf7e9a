/*
 * Singleton that writes a given string into a UI text element.
 */
using TMPro;
using UnityEngine;

public class DebugUI : MonoBehaviour
{
    public static DebugUI Instance { get; private set; }

    [SerializeField]
    private TextMeshProUGUI debugText;

    private void Awake()
    {
        Instance = this;
    }

    public void SetDebugText(string text)
    {
        debugText.text = text;
    }
}
