/*
 * A setting that registers itself, returning an ISetting, and can unregister.
 */
using UnityEngine;

public interface ISetting
{
    public ISetting Register();

    public void Unregister();
}
