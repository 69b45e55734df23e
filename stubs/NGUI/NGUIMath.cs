// Stand-in for NGUI's NGUIMath: small maths helpers of the UI.
using UnityEngine;

public static class NGUIMath
{
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    public static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }
    public static int ClampIndex(int val, int max) { return val < 0 ? 0 : val < max ? val : max - 1; }
    public static int RepeatIndex(int val, int max) { if (max < 1) return 0; while (val < 0) val += max; while (val >= max) val -= max; return val; }
    public static float WrapAngle(float angle) { while (angle > 180f) angle -= 360f; while (angle < -180f) angle += 360f; return angle; }

    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        deltaTime = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
        return cumulative;
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    public static string DecimalToHex24(int num) { return (num & 0xFFFFFF).ToString("X6"); }

    public static Color IntToColor(int val)
    {
        float inv = 1f / 255f;
        return new Color(inv * ((val >> 24) & 0xFF), inv * ((val >> 16) & 0xFF), inv * ((val >> 8) & 0xFF), inv * (val & 0xFF));
    }

    public static int ColorToInt(Color c)
    {
        // The Color32 conversion clamps each component to 0..1 before rounding it to 0..255, while
        // NGUI's ColorToInt rounds c * 255 without clamping, so colours outside that range encode
        // differently in this stub.
        Color32 c32 = c;
        return (c32.r << 24) | (c32.g << 16) | (c32.b << 8) | c32.a;
    }
}
