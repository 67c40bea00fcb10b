/// <summary>
/// Easing curves: t runs from 0 to duration, the result from start to end.
/// </summary>
public static class MyUtility
{
    public enum EasingType
    {
        Linear,
        Quadratic,
    }

    public static float EasingInF(EasingType type, float t, float start, float end, float duration)
    {
        float x = t / duration;
        return start + (end - start) * (type == EasingType.Quadratic ? x * x : x);
    }

    public static float EasingOutF(EasingType type, float t, float start, float end, float duration)
    {
        float x = t / duration;
        return start + (end - start) * (type == EasingType.Quadratic ? x * (2f - x) : x);
    }
}
