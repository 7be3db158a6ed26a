/*
 * Empty virtual hooks for hover, press, release and click; each subclass overrides only the hooks
 * it needs.
 */
using SimpleUnitySprings;
using UnityEngine;

public abstract class Interactable : MonoBehaviour
{
    public virtual void OnInteract(Vector3 hitPoint)
    {

    }

    public virtual void OnHoverEnter()
    {
        
    }

    public virtual void OnHoverExit()
    {
        
    }

    public virtual void OnInteractionUp()
    {
        
    }

    public virtual void OnInteractionDown(Vector3 hitPoint)
    {
        
    }
}
