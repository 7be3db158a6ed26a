using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The deck viewer screen. It lays a deck out as cards in rows by suit; a card of several suits goes
/// to the wildcard row. Callers Bind a deck and then activate the screen; its close button hides it.
/// </summary>
public class DeckViewerController : MonoBehaviour
{
    public static DeckViewerController instance;

    public List<DeckViewerRowInfo> rows = new List<DeckViewerRowInfo>();
    public DeckViewerCardContainer cardContainerPrefab;
    /// <summary>
    /// Local distance between neighbouring cards of a row.
    /// </summary>
    public float cardSpacing = 120;
    public MButton closeButton;

    /// <summary>
    /// Containers are created as needed and never destroyed. Those beyond the bound deck are hidden.
    /// </summary>
    private readonly List<DeckViewerCardContainer> cardContainers = new List<DeckViewerCardContainer>();

    /// <summary>
    /// The screen registers itself and then starts hidden, so it must be active when the scene
    /// loads.
    /// </summary>
    private void Awake()
    {
        instance = this;
        closeButton.onClick.AddListener(() => gameObject.SetActive(false));
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void Bind(List<Card> deck)
    {
        while (cardContainers.Count < deck.Count)
        {
            cardContainers.Add(Instantiate(cardContainerPrefab, transform));
        }

        var nextIndexInRow = new Dictionary<DeckViewerRowInfo, int>();
        // Within a row, cards go from the lowest value up.
        List<Card> orderedDeck = deck.OrderBy(card => card.Value.Max()).ThenBy(card => card.Rarity).ToList();
        for (int i = 0; i < cardContainers.Count; i++)
        {
            DeckViewerCardContainer cardContainer = cardContainers[i];
            bool shouldShow = i < orderedDeck.Count;
            cardContainer.gameObject.SetActive(shouldShow);
            if (!shouldShow)
            {
                continue;
            }

            Card card = orderedDeck[i];
            DeckViewerRowInfo row = GetRow(card);
            nextIndexInRow.TryGetValue(row, out int indexInRow);
            nextIndexInRow[row] = indexInRow + 1;

            cardContainer.transform.SetParent(row.container, false);
            cardContainer.transform.localPosition = new Vector3(indexInRow * cardSpacing, 0, 0);
            cardContainer.Bind(card);
            cardContainer.SetDesiredTranslatePositionAndScale(cardContainer.transform.position, 1, true);
        }
    }

    private DeckViewerRowInfo GetRow(Card card)
    {
        if (card.Suit.Count > 1)
        {
            return rows.First(row => row.forWildcard);
        }

        return rows.First(row => !row.forWildcard && row.suits.Contains(card.Suit[0]));
    }

    /// <summary>
    /// Keeps each card on its place in its row while the rows move (for example when scrolled).
    /// </summary>
    private void Update()
    {
        foreach (DeckViewerCardContainer cardContainer in cardContainers)
        {
            if (cardContainer.gameObject.activeSelf)
            {
                cardContainer.SetDesiredTranslatePositionAndScale(cardContainer.transform.position, 1, true);
            }
        }
    }
}
