/// <summary>
/// The touch gestures the plane answers with a manoeuvre.
/// </summary>
public enum enGesture
{
    enGesture_NONE,
    enGesture_LEFT_LINE,
    enGesture_RIGHT_LINE,
    enGesture_LEFT_ANGLE,
    enGesture_RIGHT_ANGLE,
}

/// <summary>
/// Turns recognised gestures into calls of the registered delegate (with an enGesture value).
/// </summary>
public class CGesture
{
    public delegate void DelegateGesture(int iType);

    private DelegateGesture onGesture;

    public void SetDelegateGesture(DelegateGesture gesture)
    {
        onGesture = gesture;
    }

    public void Recognize(enGesture gesture)
    {
        if (onGesture != null)
            onGesture((int)gesture);
    }
}
