/*
 * Tilts the object about its local X axis using a spring that starts at rest at zero, which a
 * damage impulse displaces and Update advances each frame.
 */
using SimpleUnitySprings;
using UnityEngine;

public class JokerPlushieManager : MonoBehaviour
{
    void Awake()
    {
        spring = new Spring(0, 0, springConfig);
    }

    void Update()
    {
        spring.Tick(Time.deltaTime);
        transform.localRotation = Quaternion.Euler(spring.Get(), 0, 0);
    }

    public void PlayDamageAnim()
    {
        spring.AddImpulse(damageImpactImpulse);
    }

    public SpringConfig springConfig;
    public float damageImpactImpulse = -0.1f;
    Spring spring;
}
