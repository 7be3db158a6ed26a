/*
 * Swaps a toggle's image between two sprites to match its on state, once at Start and again, with
 * a click sound, on every value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MToggle : MonoBehaviour {
    public Image toggleImage;
    public Toggle toggle;
    public Sprite onSprite;
    public Sprite offSprite;
    
    private void Start() {
        this.toggleImage.sprite = toggle.isOn ? this.onSprite : this.offSprite;
        toggle.onValueChanged.AddListener(this.UpdateToggle);
    }

    private void UpdateToggle(bool newVal) {
        this.toggleImage.sprite = newVal ? this.onSprite : this.offSprite;
        AudioManager.PlaySound(new AudioConfig() {
            audioClip = AudioManager.instance.audioClips.clickSound,
            twoD = true,
        }, transform);
    }
}
