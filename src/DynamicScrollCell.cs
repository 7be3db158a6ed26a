using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for scroll cells that are bound to a T. The default height sums the preferred heights of
/// every ILayoutElement found on this object and its children.
/// </summary>
public abstract class DynamicScrollCell<T> : MonoBehaviour
{
    public abstract void Bind(T data);

    public virtual float GetPreferredHeight()
    {
        var children = GetComponentsInChildren<ILayoutElement>();
        float height = 0;
        foreach (var child in children)
        {
            height += child.preferredHeight;
        }

        return height;
    }
}
