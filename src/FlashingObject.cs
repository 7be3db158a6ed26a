/*
 * Pulses a renderer's material colour property between two HDR colours on a sine wave while
 * flashing is on, and holds the minimum colour otherwise.
 */
using UnityEngine;

public class FlashingObject : MonoBehaviour
{
    void Awake()
    {
        // Gives this object its own material, so recolouring it leaves other renderers untouched.
        renderer.material = new Material(renderer.material);
        material = renderer.material;
    }

    void Update()
    {
        if (isFlashing)
        {
            // The sine value in -1..1 maps to 0..1, so with flashSpeed 8 a full cycle takes about
            // 0.79 seconds; delay shifts the phase.
            Color color = Color.Lerp(minFlashColor, maxFlashColor, (Mathf.Sin((delay + Time.time) * flashSpeed) + 1) / 2);
            material.SetColor(shaderProperty, color);
        }
        else
        {
            material.SetColor(shaderProperty, minFlashColor);
        }
    }

    public new Renderer renderer;
    public bool isFlashing = false;
    public float flashSpeed = 8;
    [ColorUsage(true, true)]
    public Color maxFlashColor;
    [ColorUsage(true, true)]
    public Color minFlashColor;
    public float delay = 0;
    public string shaderProperty = "_EmissiveColor";
    Material material;
}
