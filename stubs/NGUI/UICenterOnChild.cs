// Stand-in for NGUI's UICenterOnChild: springs the scroll view so that a chosen child sits in the panel's centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public float nextPageThreshold;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;

    [System.NonSerialized] GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    void Start() { Recenter(); }

    /// <summary>Centres on the first active child.</summary>
    [ContextMenu("Execute")]
    public void Recenter()
    {
        // NGUI picks the child nearest the panel's centre and honours nextPageThreshold. This stub
        // ignores both and goes by transform order alone.
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeInHierarchy)
            {
                CenterOn(t);
                return;
            }
        }
    }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null)
        {
            Transform pt = panel.transform;
            Vector4 clip = panel.finalClipRegion;
            Vector3 local = pt.InverseTransformPoint(target.position);
            Vector3 offset = local - new Vector3(clip.x, clip.y, local.z);
            offset.z = 0f;
            UIScrollView sv = panel.GetComponent<UIScrollView>();
            if (sv != null)
            {
                if (!sv.canMoveHorizontally) offset.x = 0f;
                if (!sv.canMoveVertically) offset.y = 0f;
            }
            SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
        }
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}
