// Stand-in for NGUI's AnimationOrTween.DisableCondition: whether a target is switched off when its tween ends.
namespace AnimationOrTween
{
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}
