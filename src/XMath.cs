using UnityEngine;

/// <summary>
/// Small numeric helpers.
/// </summary>
public static class XMath
{
    // Float values closer than this count as equal.
    public const float Epsilon = 0.0001f;

    /// <summary>
    /// Compares two floats within Epsilon, so values built up from sums compare as intended.
    /// </summary>
    public static bool RealEqual(float a, float b)
    {
        return Mathf.Abs(a - b) < Epsilon;
    }
}
