// Stand-in for NGUI's UIDragScrollView: lets dragging an item drag its scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void OnPress(bool pressed)
    {
        UIScrollView sv = scrollView != null ? scrollView : NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null && sv.enabled) sv.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        UIScrollView sv = scrollView != null ? scrollView : NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null || !sv.enabled) return;
        // NGUI calls the scroll view's Drag(). This stub moves it by the raw delta.
        Vector3 move = new Vector3(sv.canMoveHorizontally ? delta.x : 0f, sv.canMoveVertically ? delta.y : 0f, 0f);
        sv.MoveRelative(move);
    }
}
