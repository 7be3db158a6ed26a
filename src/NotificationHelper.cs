/*
 * Calls onShow or onHide only when shouldShow's verdict for a new value changes from the previous
 * one.
 */
using System;

public class NotificationHelper<T>
{
    private readonly Func<T, bool> shouldShow;
    private readonly Action<T> onShow;
    private readonly Action<T> onHide;
    private bool isShown;

    public NotificationHelper(Func<T, bool> shouldShow, Action<T> onShow, Action<T> onHide)
    {
        this.shouldShow = shouldShow;
        this.onShow = onShow;
        this.onHide = onHide;
    }

    public void SetValue(T value)
    {
        bool shouldBeShown = shouldShow(value);
        if (!isShown && shouldBeShown)
        {
            onShow(value);
        }
        else if (isShown && !shouldBeShown)
        {
            onHide(value);
        }

        // isShown starts false, so the first value that should show triggers onShow, and repeated
        // values in the same state trigger nothing.
        isShown = shouldBeShown;
    }
}
