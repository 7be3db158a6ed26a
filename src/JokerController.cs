/*
 * Styles a joker card from its type: the background gets a copy of the type's material tinted with
 * the type's color, and both icons get that color brightened.
 */
using UnityEngine;

public class JokerController : MonoBehaviour {
    /// <summary>
    /// Contains all the visual datas
    /// </summary>
    public JokerData jokerData;

    public Renderer bgRenderer;
    public SpriteRenderer topIconRenderer;
    public SpriteRenderer bottomIconRenderer;

    public void Bind(IJoker joker) {
        // Copying the material gives this renderer its own instance, so the color set below
        // changes only this card.
        var bg = new Material(jokerData.GetBackgroundMaterial(joker.JokerType)); 
        bgRenderer.material = bg;
        var color = jokerData.GetColor(joker.JokerType);
        bgRenderer.material.color = color;

        float h, s, v; Color.RGBToHSV(color, out h, out s, out v);
        // Raising only HSV value keeps hue and saturation; for example a value of 0.4 becomes 0.6.
        v *= 1.5f;
        Color iconColor = Color.HSVToRGB(h, s, v);

        topIconRenderer.color = iconColor;
        bottomIconRenderer.color = iconColor;

        topIconRenderer.sprite = jokerData.GetTopIcon(joker.JokerType);
        bottomIconRenderer.sprite = jokerData.GetBottomIcon(joker.JokerType);
    }

    public void Bind(JokerType jokerType) {
        Bind(Jokers.GetJoker(jokerType));
    }
}
