/*
 * Base class that InteractionManager calls for mouse events; subclasses override what they need,
 * and returning true makes them activeElement.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class UIElement : MonoBehaviour
{
    public virtual bool OnInteractionLongPress() => false;
    public virtual bool OnInteractionDown() => false;
    public virtual void OnInteractionUp() {}
    public virtual void OnInteractionMove() {}
    public virtual void OnHover() {}
    public virtual void OnHoverEnd() {}
    public virtual void OnMouseClick() {}

}
