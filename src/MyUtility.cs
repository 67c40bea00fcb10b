/// <summary>
/// Quadratic easing: t runs from 0 to duration, the result from start to end.
/// </summary>
public static class MyUtility
{
    public enum EasingType
    {
        Quadratic,
    }

    public static float EasingInF(EasingType type, float t, float start, float end, float duration)
    {
        float x = t / duration;
        return start + (end - start) * x * x;
    }

    public static float EasingOutF(EasingType type, float t, float start, float end, float duration)
    {
        float x = t / duration;
        return start + (end - start) * x * (2f - x);
    }
}
