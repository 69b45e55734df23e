// Stand-in for NGUI's AnimationOrTween.EnableCondition: what playing does to a disabled target.
namespace AnimationOrTween
{
    public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
}
