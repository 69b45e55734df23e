/// <summary>
/// How the full-screen colour layer (MistinessController) plays: fade in to the colour, fade
/// out from it, or in and then out again.
/// </summary>
public enum PlayType
{
    FadeIn,
    FadeOut,
    FadeInOut,
}
