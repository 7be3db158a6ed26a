/*
 * A pooled floating label that pops in, rises, and later shrinks while rising further. Each time
 * it is enabled, OnEnable rebuilds both springs and schedules the fadeout after fadeTimeMs. Each
 * LateUpdate ticks both springs and projects worldPos, lifted by the translate spring, into the
 * label's screen position plus offset.
 */
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using static SimpleUnitySprings.SpringConfig;
using SimpleUnitySprings;
using UnityEngine.SocialPlatforms;

public class FloatingText : MonoBehaviour
{
    public TMP_Text text;

    public int fadeTimeMs = 1200;
    public float initialTranslateHeight = 0.5f;
    public float fadeOutTranslateHeight = 0.5f;
    public SpringConfig scaleSpringConfig;
    public SpringConfig translatepringConfig;
    
    Spring scaleSpring;
    Spring translateSpring;
    private Vector2 offset = Vector2.zero;
    
    public void SetText(string text)
    {
        this.text.text = text;
    }

    private Vector3 worldPos;

    public void SetWorldPos(Vector3 worldPos)
    {
        this.worldPos = worldPos;
    }

    public void SetTextSize(int size)
    {
        text.fontSize = size;
    }

    public void SetColor(Color color)
    {
        text.color = color;
    }

    public void SetOffset(Vector2 offset)
    {
        this.offset = offset;
    }

    /// <summary>
    /// This flag makes StartFadeout act only once per enable, whether the timer triggers it or an
    /// outside call does.
    /// </summary>
    private bool isFaded;

    async void OnEnable()
    {
        isFaded = false;
        // Scale grows from 0 to 1, and the height rises from 0 to initialTranslateHeight.
        scaleSpring = new Spring(0.0f, 1.0f, scaleSpringConfig);
        translateSpring = new Spring(0.0f, initialTranslateHeight, translatepringConfig);
        // Task.Delay counts real milliseconds, so it is not affected by Time.timeScale.
        await Task.Delay(fadeTimeMs);
        StartFadeout();
    }

    public void StartFadeout()
    {
        if (isFaded)
        {
            return;
        }

        isFaded = true;
        scaleSpring.To(0.0f);
        // The fadeout raises the label by fadeOutTranslateHeight above its first rise.
        translateSpring.To(initialTranslateHeight + fadeOutTranslateHeight);
    }

    void LateUpdate()
    {
        scaleSpring.Tick(Time.deltaTime);
        var scale = scaleSpring.Get();
        transform.localScale = Vector3.one * scale;

        translateSpring.Tick(Time.deltaTime);
        
        var screenPos = UIRectHelper.NormalizedWorldToScreenPoint(transform, worldPos + Vector3.up * translateSpring.Get());
        (transform as RectTransform).anchoredPosition = screenPos + (Vector3) offset;
        // This resets local z to 0 after the anchored position is set.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
    }
}
