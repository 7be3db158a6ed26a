using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace UI.CardPicker
{
    /// <summary>
    /// The card picker screen: shows the results of a hand's finished expedition, lets the player
    /// choose between GetExpeditionSelectionMin and GetExpeditionSelectionMax of them, and on
    /// confirm claims the expedition with the chosen cards, plays the chest's animation and closes.
    /// </summary>
    public class CardPickerController : MonoBehaviour
    {
        public static CardPickerController instance;

        public CardPickerChestController chestController;
        public DeckViewerCardContainer cardContainerPrefab;
        public Transform cardParent;
        /// <summary>
        /// Local distance between neighbouring cards; the row is centred on cardParent.
        /// </summary>
        public float cardSpacing = 120;
        public TMP_Text instructionText;
        public MButton confirmButton;

        private readonly List<DeckViewerCardContainer> cardContainers = new List<DeckViewerCardContainer>();
        /// <summary>
        /// The selected cards, oldest first. Selecting past the maximum drops the oldest.
        /// </summary>
        private readonly List<DeckViewerCardContainer> selectionOrder = new List<DeckViewerCardContainer>();
        private DataStoreHand dataStoreHand;
        private ExpeditionType expeditionType;

        /// <summary>
        /// The screen registers itself and then starts hidden, so it must be active when the scene
        /// loads.
        /// </summary>
        private void Awake()
        {
            instance = this;
            confirmButton.onClick.AddListener(Confirm);
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public void Begin(DataStoreHand hand)
        {
            dataStoreHand = hand;
            DataStoreExpedition expedition = ExpeditionManager.GetExpedition(hand);
            expeditionType = expedition.type;

            // Fresh containers each time: the chest's animations leave effects under the old ones.
            foreach (DeckViewerCardContainer cardContainer in cardContainers)
            {
                Destroy(cardContainer.gameObject);
            }
            cardContainers.Clear();
            selectionOrder.Clear();

            gameObject.SetActive(true);
            int count = expedition.expeditionResults.Count;
            for (int i = 0; i < count; i++)
            {
                DeckViewerCardContainer cardContainer = Instantiate(cardContainerPrefab, cardParent);
                cardContainer.gameObject.SetActive(true);
                cardContainer.transform.localPosition = new Vector3((i - (count - 1) / 2f) * cardSpacing, 0, 0);
                cardContainer.Bind(expedition.expeditionResults[i]);
                cardContainers.Add(cardContainer);
            }

            confirmButton.gameObject.SetActive(true);
            chestController.Begin(cardContainers, OnSelectionChanged, expeditionType);
            OnSelectionChanged();
        }

        private void OnSelectionChanged()
        {
            selectionOrder.RemoveAll(cardContainer => !cardContainer.isSelected);
            selectionOrder.AddRange(cardContainers.Where(cardContainer => cardContainer.isSelected && !selectionOrder.Contains(cardContainer)));

            int max = ExpeditionManager.GetExpeditionSelectionMax(expeditionType);
            while (selectionOrder.Count > max)
            {
                selectionOrder[0].SetSelected(false);
                selectionOrder.RemoveAt(0);
            }

            int min = ExpeditionManager.GetExpeditionSelectionMin(expeditionType);
            confirmButton.interactable = selectionOrder.Count >= min;
            instructionText.text = LocalizationHelper.GetLocalizedString(GetInstructionKey(), new
            {
                min,
                max,
                count = selectionOrder.Count
            });
        }

        private string GetInstructionKey()
        {
            return expeditionType switch
            {
                ExpeditionType.Explore => "CARD_PICKER_INSTRUCTION_EXPLORE",
                ExpeditionType.Destroy => "CARD_PICKER_INSTRUCTION_DESTROY",
                ExpeditionType.Merge => "CARD_PICKER_INSTRUCTION_MERGE",
                _ => "CARD_PICKER_INSTRUCTION_UPGRADE"
            };
        }

        private async void Confirm()
        {
            confirmButton.gameObject.SetActive(false);
            List<Card> chosenCards = selectionOrder.Select(cardContainer => cardContainer.cardController.bindedCard).ToList();

            DataStoreExpedition expedition = ExpeditionManager.GetExpedition(dataStoreHand);
            Dictionary<Card, Card> upgrades = ExpeditionManager.GetUpgradesForExpedition(expedition, chosenCards);
            IExpeditionResult result = ExpeditionManager.ClaimExpeditionResult(expedition, dataStoreHand, chosenCards, upgrades);

            await chestController.PlayAnimationOnChosen(expeditionType, chosenCards, result);
            gameObject.SetActive(false);
        }
    }
}
