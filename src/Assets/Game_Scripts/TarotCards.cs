/*
 * Builds the deck at start. It fills a name list from every value-suit pair plus a fixed set of
 * extra names, spawns deckNumber card prefabs named in list order, and gives each a sorting order
 * from CardManager. It then shuffles them with CardShuffler and orders the list by sortingOrder.
 * The last list element counts as the top of the deck: UpdateUpperCard takes it out into
 * upperCard, and GetUpperCard returns that cached card without touching the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TarotCards : MonoBehaviour
{
    /// <summary>
    /// Must not exceed the number of names, which is suits times values plus 35 extras; for
    /// example, 2 suits of 3 values give 41.
    /// </summary>
    public int deckNumber;
    [SerializeField] private Transform cardSpawnPosTransform;
    [SerializeField] private Transform cardPrefab;
    [SerializeField] string[] cardSuits;
    [SerializeField] string[] cardValues;

    /// <summary>
    /// Filled in Start; entry i names the i-th spawned card.
    /// </summary>
    private List<string> cardNames = new List<string>();

    /// <summary>
    /// Cards still in the deck, in ascending sortingOrder, so the last is the top.
    /// </summary>
    private List<Transform> cardTransforms = new List<Transform>();

    private Card upperCard;

    public static TarotCards Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GenerateCardNames();

        for (int i = 0; i < deckNumber; i++)
        {

            // In reading mode the spawn point is moved to the dealer location before each card is
            // created.
            if (LobbyManager.Instance.isReading)
            {
                cardSpawnPosTransform.position = AIDealer.Instance.dealerLoc;
            }

            //Spawn card
            Card card = Instantiate(cardPrefab, cardSpawnPosTransform.position, Quaternion.identity).GetComponent<Card>();
            cardTransforms.Add(card.transform);
            //Set name

            card.SetName(GetCardNameIndex(cardNames, i));

            card.GetSortingGroup().sortingOrder = CardManager.Instance.GetCurrentCardSortingIndex();
        }

        CardShuffler.Instance.Shuffle(cardTransforms);
        // UpdateUpperCard depends on this ascending order to find the top card at the end.
        cardTransforms.Sort((a, b) => a.GetComponent<Card>().GetSortingGroup().sortingOrder.CompareTo(b.GetComponent<Card>().GetSortingGroup().sortingOrder));

        UpdateUpperCard();
    }

    public Card UpdateUpperCard()
    {
        // The list must not be empty. Start already calls this once, so after Start the first top
        // card is out of the list.
        upperCard = cardTransforms[cardTransforms.Count - 1].GetComponent<Card>();
        cardTransforms.Remove(upperCard.transform);
        return GetUpperCard();
    }

    List<string> GenerateCardNames()
    {
        for (int suitIndex = 0; suitIndex < cardSuits.Length; suitIndex++)
        {
            for (int valueIndex = 0; valueIndex < cardValues.Length; valueIndex++)
            {
                // Skips a repeated pair when the suit or value arrays hold duplicate entries, so
                // names stay unique.
                if (!cardNames.Contains(cardValues[valueIndex] + " of " + cardSuits[suitIndex]))
                {
                    cardNames.Add(cardValues[valueIndex] + " of " + cardSuits[suitIndex]);
                    cardNames.Remove(cardValues[suitIndex]);
                }
            }
        }
        
        // The extras come after all the suit pairs, so they name cards only once deckNumber goes
        // past the number of pairs.
        cardNames.Add("Joker (Arden)");

        cardNames.Add("Blessings of Heart (Arden)");
        cardNames.Add("Follow of Soul (Arden)");
        cardNames.Add("Call of Light (Arden))");
        cardNames.Add("Whisper of Dark (Arden))");
        cardNames.Add("Judgement (Arden)");
        cardNames.Add("Chorus (Arden)");
        cardNames.Add("Dawn of Death (Arden)");
        cardNames.Add("Night of Wrath (Arden)");
        cardNames.Add("Voice (Arden)");
        cardNames.Add("Voices (Arden)");
        cardNames.Add("Mother (Arden)");
        cardNames.Add("Father (Arden)");
        cardNames.Add("Brother (Arden)");
        cardNames.Add("Sister (Arden)");
        cardNames.Add("Duality (Arden)");
        cardNames.Add("Husband (Arden)");
        cardNames.Add("Wife (Arden)");
        cardNames.Add("Progeny (Arden)");
        cardNames.Add("Corridor (Arden)");
        cardNames.Add("Field (Arden)");
        cardNames.Add("Intellect (Arden)");
        cardNames.Add("Brawn (Arden)");
        cardNames.Add("Hope (Arden)");
        cardNames.Add("Despair (Arden)");
        cardNames.Add("Past (Arden)");
        cardNames.Add("Present (Arden)");
        cardNames.Add("Future (Arden)");
        cardNames.Add("Gate (Arden)");
        cardNames.Add("Sign (Arden)");
        cardNames.Add("Ruin (Arden)");
        cardNames.Add("Snow (Arden)");
        cardNames.Add("Rain (Arden)");
        cardNames.Add("Tempest (Arden)");
        cardNames.Add("Lovers (Arden)");

        return cardNames;
    }

    string GetCardNameIndex(List<string> cardNames, int index)
    {
        return cardNames[index];
    }

    public Card GetRandomCard()
    {
        return cardTransforms[UnityEngine.Random.Range(0, cardTransforms.Count - 1)].GetComponent<Card>();
    }

    public Card GetUpperCard()
    {
        return upperCard;
    }
}
