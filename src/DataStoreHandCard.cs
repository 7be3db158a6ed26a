/*
 * Holds the view state of one card in hand: springs for flip and translation, a rotation and
 * highlight flag, and events raised when the card is replaced or a flip starts. Create builds both
 * springs, while a plain new leaves them null.
 */
using MessagePack;
using SimpleUnitySprings;

public class DataStoreHandCard
{
    public Spring flipSpring;
    public Spring translateSpring;

    /// <summary>
    /// Starts at 180, matching the flip spring's initial value in Create.
    /// </summary>
    public float curRotation = 180;
    public bool isHighlighted;

    public delegate void CardChangedEvent(Card card);
    public event CardChangedEvent OnCardChanged;

    public delegate void CardFlipHandler();
    public event CardFlipHandler OnCardFlipBegin;


    private Card _card = new();
    public Card card
    {
        get { return _card; }
        // Assigning fires OnCardChanged with the new card, even when the same card is set again.
        set
        {
            _card = value;
            OnCardChanged?.Invoke(_card);
        }
    }

    public static DataStoreHandCard Create()
    {
        // Both springs share stiffness 600 and mass 1; translation uses damping 30 against 25 for
        // the flip, so it settles with less oscillation.
        DataStoreHandCard dataStoreHandCard = new DataStoreHandCard()
        {
            flipSpring = new Spring
            (
                initialValue: 180,
                initialTargetValue: 180,
                springConfig: SpringConfig.Create
                (
                    stiffness: 600,
                    damping: 25,
                    mass: 1,
                    epsilon: 0.1f,
                    velocityThreshold: 0.1f
                )
            ),
            translateSpring = new Spring
            (
                initialValue: 0,
                initialTargetValue: 0,
                springConfig: SpringConfig.Create
                (
                    stiffness: 600,
                    damping: 30,
                    mass: 1,
                    epsilon: 0.1f,
                    velocityThreshold: 0.1f
                )
            )
        };

        return dataStoreHandCard;
    }

    public void TriggerFlipBegin()
    {
        // Only raises the event; neither spring is changed here.
        OnCardFlipBegin?.Invoke();
    }
}
