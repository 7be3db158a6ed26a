/*
 * Runs an expedition card picker: one clickable container (chest, fire, acid or vase, picked by
 * expedition type) that holds a row of card containers. Begin resets all state, wires each card's
 * button to toggle selection, and marks which cards start hidden. For Explore, clicks tilt the
 * chest through VFX phases. Each frame Update ticks the rotation and scale springs, fires the
 * final phase once the angle reaches maxRotationToTrigger, and moves every card toward its hidden
 * or shown target. After a choice, PlayAnimationOnChosen plays the matching resolution sequence.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleUnitySprings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardPickerChestController : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler,
    IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Open angle in degrees, negative because the chest tilts backward. Update opens the chest
    /// when the spring value is at or below it, and DoOpenAnims clamps its target so it never goes
    /// past it.
    /// </summary>
    public float maxRotationToTrigger = -117;
    
    public SpringConfig rotationSpringConfig;
    public SpringConfig scaleSpringConfig;
    
    public Transform chestPivot;
    public Transform rotatePivot;
    
    /// <summary>
    /// Clicks play these phases in order but stop before the last one. Update plays the last one,
    /// at the moment the chest opens.
    /// </summary>
    public List<CardPickerChestVfxPhase> vfxPhases = new List<CardPickerChestVfxPhase>();
    public List<CardPickerRarityAudioData> cardPickerRarityAudioDatas = new List<CardPickerRarityAudioData>();
    
    public float reduceShakeIntensitySpeed = 1.0f;
    public float maxShakeAngleDeg = 30.0f;

    /// <summary>
    /// Set by DoOpenAnims to phaseIndex / (phase count - 1), so it runs from 0 to 1.
    /// HandleChestShake lowers it each frame.
    /// </summary>
    private float shakeIntensity = 0;
    
    private int phaseIndex = 0;
    private float rotation = 0.0f;
    
    private bool isHovered = false;
    private bool isPressed = false;
    
    public RectTransform cardHiddenPosition;
    public GameObject chest;
    public GameObject fire;
    public GameObject acid;
    public GameObject vase;

    public ParticleSystem destroyParticleSystem;

    public AudioConfig playOnDestroy;
    public AudioConfig playOnDestroyParticles;

    public DeckViewerCardContainer mergedCardResult;
    public ParticleSystem mergeParticleSystem;

    public AudioConfig playOnMerge;
    
    /// <summary>
    /// Read by UpdateCardPositions, which shrinks hidden cards to scale 0 at cardHiddenPosition.
    /// </summary>
    class CardContainerWrapper
    {
        public DeckViewerCardContainer cardContainer;
        public bool isHidden = true;
    }
    List<CardContainerWrapper> containedCards = new List<CardContainerWrapper>();
    
    private Spring scaleSpring;
    private Spring rotationSpring;
    private bool isChestOpen;
    public float shakeTimeFactor;
    
    private bool isInitialized;
    public ParticleSystem upgradeParticlePrefab;
    public ParticleSystem upgradeVaseGlow;
    public ParticleSystem vaseChargeVfx;
    public GameObject upgradeCardTrailVfx;
    public CardPickerVaseAnimator vaseAnimator;
    
    public AudioConfig vaseSuckCard;
    public AudioConfig vasePopCard;
    public AudioConfig vaseUpgrade;
    public AudioConfig vaseCharge;
    
    private ExpeditionType expeditionType;
    void Start()
    {
        MaybeInitialize();
    }
    
    /// <summary>
    /// Both Start and Begin call this, so the springs exist even when Begin runs before Start.
    /// Later calls do nothing.
    /// </summary>
    private void MaybeInitialize()
    {
        if(isInitialized) return;
        isInitialized = true;
        rotationSpring = new Spring(0, 0, rotationSpringConfig);
        scaleSpring = new Spring(1, 1, scaleSpringConfig);
    }

    public void Begin(List<DeckViewerCardContainer> containedCards, System.Action onSelectionChanged, ExpeditionType expeditionType)
    {
        MaybeInitialize();
        this.expeditionType = expeditionType;
        foreach(var c in containedCards) c.SetSelected(false);
        phaseIndex = 0;
        rotation = 0;
        // Snaps the spring closed so a reused chest does not swing shut from its last open angle.
        rotationSpring.Instant(rotation);
        isChestOpen = false;
        chest.SetActive(expeditionType == ExpeditionType.Explore);
        fire.SetActive(expeditionType == ExpeditionType.Destroy);
        acid.SetActive(expeditionType == ExpeditionType.Merge);
        vase.SetActive(expeditionType == ExpeditionType.Upgrade);
        upgradeVaseGlow.Stop();
        mergedCardResult.gameObject.SetActive(false);
        // Only Explore cards start hidden, and they are revealed when the chest opens. For every
        // other type the cards show at once.
        if(expeditionType == ExpeditionType.Explore) this.containedCards = containedCards.Select(x => new CardContainerWrapper {cardContainer = x, isHidden = true}).ToList();
        else this.containedCards = containedCards.Select(x => new CardContainerWrapper {cardContainer = x, isHidden = false}).ToList();
        
        foreach (var card in containedCards)
        {
            var button = card.button;
            // Clearing first stops handlers from piling up when Begin is called again on the same
            // containers.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                card.ToggleSelected();
                onSelectionChanged?.Invoke();
            });
        }

        foreach (var vfxPhase in vfxPhases)
        {
            vfxPhase.toPlay.Stop();
        }
        UpdateCardPositions(true);
        // With this upgrade the Explore chest opens without clicks, playing the same phases a
        // click would.
        if(GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.ImmediateExpeditionChestOpen) && expeditionType == ExpeditionType.Explore)
        {
            DoOpenAnims();
        }
    }

    /// <summary>
    /// Disables every card button, then plays the sequence for the type. Explore does nothing more.
    /// Upgrade pulls all cards into the vase, then brings back only the chosen ones and flips them
    /// to their upgraded values. It returns early if the result is not an UpgradeExpeditionResult.
    /// Merge and the remaining branch hide the chosen cards.
    /// </summary>
    public async Awaitable PlayAnimationOnChosen(ExpeditionType expeditionType, List<Card> chosenCards, IExpeditionResult expeditionResult)
    {
        foreach (var card in containedCards)
        {
            card.cardContainer.button.interactable = false;
        }
        if(expeditionType == ExpeditionType.Explore)
        {
            
        }
        else if (expeditionType == ExpeditionType.Upgrade)
        {
            var rslt = expeditionResult as UpgradeExpeditionResult;
            if (rslt is null) return;
            foreach (var card in containedCards)
            {
                card.isHidden = true;
                var trailGo = Instantiate(upgradeCardTrailVfx, card.cardContainer.transform);
                // Each frame this keeps the trail one unit in front of the card's translate pivot
                // while the card moves to the hidden spot.
                RunLambdaOnUpdate.AddLambda(trailGo, (() =>
                {
                    trailGo.transform.localPosition =  card.cardContainer.translatePivot.localPosition - Vector3.forward;
                }));
                vaseAnimator.SetFacing(card.cardContainer.transform);

                AudioManager.PlaySound(vaseSuckCard, transform);
                
                await GameTimeManager.Delay(0.1f);
            }
            vaseAnimator.ResetFacing();
            vaseChargeVfx.Play();
            AudioManager.PlaySound(vaseCharge, transform);
            await GameTimeManager.Delay(0.8f);
            await vaseAnimator.Bounce(1.1f);
            
            vaseChargeVfx.Stop();
            upgradeVaseGlow.Play();
            AudioManager.PlaySound(vaseUpgrade, transform);
            foreach (var card in containedCards)
            {
                // Only chosen cards come back. With three cards and one chosen, two stay hidden
                // inside the vase.
                card.isHidden = !chosenCards.Contains(card.cardContainer.cardController.bindedCard);
                card.cardContainer.SetSelected(false);
                if (chosenCards.Contains(card.cardContainer.cardController.bindedCard))
                {
                    Destroy(Instantiate(upgradeParticlePrefab, card.cardContainer.cardController.transform).gameObject, 5);
                    AudioManager.PlaySound(vasePopCard, transform);
                    await GameTimeManager.Delay(0.1f);
                    // Not awaited, so the loop goes straight on to the next card. The three-second
                    // wait after the loop covers the flips. The bound card must be a key in
                    // rslt.upgrades.
                    _ = FlipAndChangeCard(card.cardContainer, rslt.upgrades[card.cardContainer.cardController.bindedCard]);
                }
            }
            await GameTimeManager.Delay(3);
        }else if (expeditionType == ExpeditionType.Merge)
        {
            mergeParticleSystem.Play();
            AudioManager.PlaySound(playOnMerge, transform);
            foreach (var card in containedCards)
            {
                // Unlike Upgrade, this hides the chosen cards, since mergedCardResult shows their
                // combined card.
                card.isHidden = chosenCards.Contains(card.cardContainer.cardController.bindedCard);
            }
            
            await GameTimeManager.Delay(1);
            Card mergedCard = ExpeditionManager.MergeCards(chosenCards);
            // Placed instantly at its own position with scale 1 before being bound and shown.
            mergedCardResult.SetDesiredTranslatePositionAndScale(mergedCardResult.transform.position, 1, true);
            mergedCardResult.Bind(mergedCard);
            mergedCardResult.gameObject.SetActive(true);
            await GameTimeManager.Delay(3);
        }
        else
        {
            AudioManager.PlaySound(playOnDestroy, transform);
            foreach (var card in containedCards)
            {
                card.isHidden = chosenCards.Contains(card.cardContainer.cardController.bindedCard);
            }

            await GameTimeManager.Delay(0.2f);
            AudioManager.PlaySound(playOnDestroyParticles, transform);
            destroyParticleSystem.Play();
            await GameTimeManager.Delay(0.7f);
        }
    }

    /// <summary>
    /// Turns the card away, rebinds it while it is hidden, then turns it back so the new value
    /// appears mid-flip.
    /// </summary>
    private async Awaitable FlipAndChangeCard(DeckViewerCardContainer cardContainer, Card newCardValue)
    {
        await cardContainer.FlipAndSetVisible(false, 540);
        cardContainer.Bind(newCardValue);
        await cardContainer.FlipAndSetVisible(true, 540);
    }
    
    /// <summary>
    /// Visible cards target their own transform position at scale 1. Hidden ones target
    /// cardHiddenPosition at scale 0. Update calls this every frame without isInstant so cards ease
    /// toward their targets.
    /// </summary>
    void UpdateCardPositions(bool isInstant = false)
    {
        foreach (var card in containedCards)
        {
            card.cardContainer.SetDesiredTranslatePositionAndScale(
                card.isHidden ? cardHiddenPosition.position : card.cardContainer.transform.position , 
                card.isHidden ? 0 : 1, 
                isInstant);
        }
    }

    private void Update()
    {
        // Both springs use unscaled time, so they still move when the time scale is zero.
        rotationSpring.Tick(Time.unscaledDeltaTime);
        float rotation = rotationSpring.Get();
        rotatePivot.transform.localRotation = Quaternion.Euler(rotation, 0, 0);

        // isChestOpen makes this branch run once per Begin.
        if (rotation <= maxRotationToTrigger && !isChestOpen)
        {
            vfxPhases[^1].toPlay.Play();
            AudioManager.PlaySound(vfxPhases[^1].audioConfig, transform);
            foreach (var audioConfig in vfxPhases[^1].audioConfigs)
            {
                AudioManager.PlaySound(audioConfig, transform);
            }

            if (expeditionType == ExpeditionType.Explore)
            {
                // Plays every sound of each rarity entry that matches the highest rarity among the
                // contained cards.
                CardRarity maxRarity = containedCards.Select(x => x.cardContainer.cardController.bindedCard.Rarity).Max();
                foreach (var cardRarityAudioData in cardPickerRarityAudioDatas)
                {
                    if (cardRarityAudioData.cardRarity == maxRarity)
                    {
                        foreach (var audioConfig in cardRarityAudioData.audioConfigs)
                        {
                            AudioManager.PlaySound(audioConfig, transform);
                        }
                    }
                }
            }
            isChestOpen = true;
            // Not awaited. Cards are revealed one at a time, 0.02 seconds apart, while Update
            // keeps running.
            SetCardsVisible();
        }
        
        UpdateCardPositions();
        HandleChestShake();
        HandleScale();
    }
    
    private void HandleScale()
    {
        // Pressed wins over hovered: 0.9 when pressed, 1.1 when hovered, 1 otherwise.
        scaleSpring.To(isPressed ? 0.9f : (isHovered ? 1.1f : 1), 0);
        scaleSpring.Tick(Time.unscaledDeltaTime);
        chestPivot.localScale = Vector3.one * scaleSpring.Get();
    }

    private void HandleChestShake()
    {
        // Squaring makes the shake fade fast. Intensity 0.5 gives a factor of 0.25, so the angle
        // is at most 7.5 degrees with the default 30.
        float factor = shakeIntensity * shakeIntensity;
        float noiseTime = Time.time * shakeTimeFactor;
        // A different Perlin row per axis keeps the three axes apart. Lerp maps the 0 to 1 noise
        // to -1 to 1. The noise uses scaled Time.time, while the decay below uses unscaled time.
        float rotX = maxShakeAngleDeg * factor * Mathf.Lerp(-1, 1, Mathf.PerlinNoise(100f, noiseTime));
        float rotY = maxShakeAngleDeg * factor * Mathf.Lerp(-1, 1, Mathf.PerlinNoise(500f, noiseTime));
        float rotZ = maxShakeAngleDeg * factor * Mathf.Lerp(-1, 1, Mathf.PerlinNoise(1000f, noiseTime));
        chestPivot.localRotation = Quaternion.Euler(rotX, rotY, rotZ);
        // Decays in a straight line and stops at 0. With speed 1, full intensity is gone after one
        // second.
        shakeIntensity = Mathf.Max(0, shakeIntensity - Time.unscaledDeltaTime * reduceShakeIntensitySpeed);
    }

    async void SetCardsVisible()
    {
        foreach (var card in containedCards)
        {
            card.isHidden = false;
            await GameTimeManager.Delay(0.02f);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Once every click phase has played, further clicks do nothing.
        if (phaseIndex == vfxPhases.Count - 1)
        {
            return;
        }

        if (expeditionType != ExpeditionType.Explore)
        {
            return;
        }
        DoOpenAnims();
    }

    /// <summary>
    /// Runs up to numClicks phases, 0.1 seconds apart. Example: with 5 phases, 2 clicks and
    /// phaseIndex 0, phases 0 and 1 play, phaseIndex ends at 2 and shakeIntensity is 2/4 = 0.5.
    /// </summary>
    private async void DoOpenAnims()
    {
        int numClicks = GetNumClicksToRun();
        for (int i = 0; i < numClicks && phaseIndex < vfxPhases.Count - 1; i++)
        {
            if (vfxPhases.Count > phaseIndex)
            {
                vfxPhases[phaseIndex].toPlay.Play();
                AudioManager.PlaySound(vfxPhases[phaseIndex].audioConfig, transform);
                foreach (var audioConfig in vfxPhases[phaseIndex].audioConfigs)
                {
                    AudioManager.PlaySound(audioConfig, transform);
                }
            }

            // The rotation builds up across phases, so the spring target grows with each one.
            rotation += vfxPhases[phaseIndex].rotateAmount;
            phaseIndex++;
            shakeIntensity = (float) phaseIndex / (vfxPhases.Count - 1);
            // The angles are negative, so Max keeps the target from tilting past
            // maxRotationToTrigger.
            rotationSpring.To(Mathf.Max(maxRotationToTrigger, rotation), 0);
            await GameTimeManager.Delay(0.1f);
        }
    }

    /// <summary>
    /// Upgrade level 0 gives 1 phase per click and level 1 gives 2. Any other level gives 4.
    /// </summary>
    int GetNumClicksToRun()
    {
        int upgradeLevel = GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.FasterExpeditionChestOpen);
        if(upgradeLevel == 0) return 1;
        if(upgradeLevel == 1) return 2;
        return 4;
    }

    /// <summary>
    /// The hover and press flags are read only by HandleScale.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovered = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovered = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressed = false;
    }
}
