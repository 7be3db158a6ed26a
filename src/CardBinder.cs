/*
 * Binds the assigned card to the controller at start, or a newly rolled card if its Value is
 * empty.
 */
using UnityEngine;

public class CardBinder : MonoBehaviour
{
    public CardController cardController;
    public Card card;

    void Start()
    {
        cardController.Bind(card.Value.Count > 0 ? card : ExpeditionManager.RollCard(), null, 0, 0);
    }
}
