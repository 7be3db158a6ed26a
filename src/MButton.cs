/*
 * Extends the standard Button with spring-driven feedback: each selection state change sets
 * targets for a sprite spring and a scale spring and plays a hover or click sound, and Update
 * advances both springs on unscaled time. The sprite spring's value picks an entry from
 * spriteStates to set the main sprite, mask sprite and mask offset, while the scale spring scales
 * toScale or the button itself. Tooltips are shown and hidden through TooltipManager, keyed by
 * this button's GameObject.
 */
using System;
using System.Collections.Generic;
using SimpleUnitySprings;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class MButtonSpriteState {
    public Sprite mainSprite;
    public Sprite maskSprite;
    public Vector2 maskOffset;
}

public class MButton : Button, IPointerEnterHandler, IPointerExitHandler {
    public float hoverScale = 1;
    /// <summary>
    /// Scale while pressed; it is 0 unless set in the Inspector.
    /// </summary>
    public float activeScale;
    public Image mainImage;
    public Image maskImage;
    public RectTransform maskPivot;
    public List<MButtonSpriteState> spriteStates = new();
    public Transform toScale;

    public TMP_Text buttonText;
    public Image buttonIcon;
    public Image buttonBackgroundImage;

    public GameObject tooltip;
    public TMP_Text tooltipText;

    public GameObject badge;
    public TMP_Text badgeText;
    
    private Spring animationSpring;
    private Spring scaleSpring;
    private TooltipConfig? tooltipConfig = null;
    private SelectionState lastState = SelectionState.Normal;

    /// <summary>
    /// The tooltip object is destroyed after its text's localizer, if any, is set up; tooltips are
    /// shown through TooltipManager instead.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        this.animationSpring = new Spring(0, 0, SpringConfig.Create(400, 40));
        this.scaleSpring = new Spring(1, 1, SpringConfig.Create(600, 30));
        if (this.tooltipText.TryGetComponent(out StaticTextLocalizer staticTextLocalizer)) {
            staticTextLocalizer.MaybeInitialize();
        }
        Destroy(tooltip);
    }

    /// <summary>
    /// Hides this button's tooltip so it is not left on screen when the button goes away.
    /// </summary>
    protected override void OnDisable() {
        base.OnDisable();
        TooltipManager.HideTooltip(this.gameObject);
    }

    protected override void DoStateTransition(SelectionState state, bool instant) {
        base.DoStateTransition(state, instant);

        // Outside play mode, or before Awake has made the springs, only the base transition runs.
        if (!Application.isPlaying || this.animationSpring == null) {
            return;
        }

        // Sounds play only when a state is entered, tracked by lastState: a hover sound on
        // highlight, and the click sound both on press and on release from pressed back to normal.
        if (state == SelectionState.Highlighted && lastState != SelectionState.Highlighted) {
            AudioManager.PlaySound(AudioManager.instance.audioClips.buttonHover, transform);
        } else if (state == SelectionState.Pressed && lastState != SelectionState.Pressed) {
            AudioManager.PlaySound(new AudioConfig {
                audioClip = AudioManager.instance.audioClips.clickSound,
                twoD = true
            }, transform);
        } else if (state == SelectionState.Normal && lastState == SelectionState.Pressed) {
            AudioManager.PlaySound(new AudioConfig {
                audioClip = AudioManager.instance.audioClips.clickSound,
                twoD = true
            }, transform);
        }

        this.lastState = state;

        // Only targets change here; Update moves the springs toward them each frame.
        this.animationSpring.To(this.GetAnimationValue(state), 0);
        this.scaleSpring.To(this.GetScale(state), 0);
    }

    public override void OnPointerEnter(PointerEventData eventData) {
        base.OnPointerEnter(eventData);

        // A config from SetTooltip wins; otherwise the tooltip text component's current text is
        // used, and empty text shows nothing.
        TooltipConfig tooltipConfig = this.tooltipConfig ?? new TooltipConfig() {
            text = tooltipText.text
        };
        if (string.IsNullOrEmpty(tooltipConfig.text)) {
            return;
        }

        TooltipManager.ShowTooltip(this.gameObject, tooltipConfig, this.transform);
    }

    public override void OnPointerExit(PointerEventData eventData) {
        base.OnPointerExit(eventData);

        TooltipManager.HideTooltip(this.gameObject);
    }

    public void SetBadge(string text) {
        this.badgeText.text = text;
        // Null or empty text hides the badge.
        this.badge.SetActive(!string.IsNullOrEmpty(text));
    }

    public void SetTooltip(string tooltipText) {
        this.tooltipConfig = new TooltipConfig() {
            text = tooltipText
        };

        // Refreshes a tooltip already showing for this button; otherwise the new text appears on
        // the next hover.
        if (TooltipManager.IsOwner(gameObject)) {
            TooltipManager.ShowTooltip(gameObject, this.tooltipConfig.Value, transform);
        }
    }

    public void SetTooltip(TooltipConfig tooltipConfig) {
        this.tooltipConfig = tooltipConfig;

        if (TooltipManager.IsOwner(gameObject)) {
            TooltipManager.ShowTooltip(gameObject, tooltipConfig, transform);
        }
    }

    public void SetText(string text) => this.buttonText.text = text;

    public void SetIcon(Sprite sprite) {
        // A null sprite hides the icon object.
        this.buttonIcon.gameObject.SetActive(sprite != null);
        this.buttonIcon.sprite = sprite;
    }

    private float GetAnimationValue(SelectionState state) {
        // Only a press drives the sprite spring to 1; every other state sends it back to 0.
        return state switch {
            SelectionState.Highlighted => 0f,
            SelectionState.Pressed => 1f,
            _ => 0f
        };
    }

    private float GetScale(SelectionState state) {
        return state switch {
            SelectionState.Highlighted => hoverScale,
            SelectionState.Pressed => this.activeScale,
            _ => 1f
        };
    }

    void Update() {
        this.HandleSpriteAnimation();
        this.HandleScale();
    }

    private void HandleScale() {
        if (!Application.isPlaying || this.scaleSpring == null) {
            return;
        }

        // Unscaled time keeps the animation running when Time.timeScale is 0.
        this.scaleSpring.Tick(Time.unscaledDeltaTime);
        this.GetScaleRoot().localScale = Vector3.one * this.scaleSpring.Get();
    }

    private void HandleSpriteAnimation() {
        if (!Application.isPlaying || this.animationSpring == null || this.spriteStates.Count == 0) {
            return;
        }

        this.animationSpring.Tick(Time.unscaledDeltaTime);
        int state = GetSpriteState(this.animationSpring.Get());
        MButtonSpriteState target = this.spriteStates[state];
        this.mainImage.sprite = target.mainSprite;
        this.maskImage.sprite = target.maskSprite;
        this.maskPivot.anchoredPosition = target.maskOffset;
    }

    /// <summary>
    /// Maps the spring value across the list by truncation. Example with 3 states: 0.5 gives 1, and
    /// exactly 1.0 gives 3, pulled back to the last index 2.
    /// </summary>
    private int GetSpriteState(float springState) {
        int state = (int) (springState * this.spriteStates.Count);
        if (state == this.spriteStates.Count) {
            return this.spriteStates.Count - 1;
        }

        return state;
    }

    private Transform GetScaleRoot() {
        if (this.toScale != null) {
            return this.toScale;
        }

        return this.transform;
    }
}
