using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The opening scene: loaded from its prefab, it plays for its length (or until skipped), then
/// runs mActionPlayOver and removes itself. The guide plays it on a first start; the main menu
/// replays it on request.
/// </summary>
public class StartScene : MonoBehaviour
{
    public const string PrefabPath = "Scene/StartScene";
    private const string SkipButtonPath = "UI Root/UIPanel/Story/AnchorTopRight/ButtonSkip";

    // Runs once when the scene has played or been skipped.
    public Action mActionPlayOver;
    // Seconds the scene plays when its prefab has no animation to time it.
    public float mPlayTime = 5f;

    private bool mIsReplay;
    private bool mIsOver;

    public bool IsReplay
    {
        get { return mIsReplay; }
    }

    /// <summary>
    /// Puts the opening scene into the world and starts it. isReplay marks a replay from the
    /// menu rather than the first start.
    /// </summary>
    public static StartScene LoadScene(bool isReplay)
    {
        GameObject sceneObject = GameApp.InstantiatePrefab(PrefabPath);
        sceneObject.name = "StartScene";
        StartScene scene = sceneObject.GetComponent<StartScene>();
        if (scene == null)
        {
            scene = sceneObject.AddComponent<StartScene>();
        }
        scene.mIsReplay = isReplay;
        return scene;
    }

    void Start()
    {
        GameObject skip = GameObject.Find(SkipButtonPath);
        if (skip != null && skip.GetComponent<UIButton>() != null)
        {
            EventDelegate.Add(skip.GetComponent<UIButton>().onClick, Skip);
        }
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        float length = mPlayTime;
        Animation anim = GetComponent<Animation>();
        if (anim != null && anim.clip != null)
        {
            anim.Play();
            length = anim.clip.length;
        }
        yield return new WaitForSeconds(length);
        Over();
    }

    /// <summary>
    /// Ends the scene at once.
    /// </summary>
    public void Skip()
    {
        StopAllCoroutines();
        Over();
    }

    private void Over()
    {
        if (mIsOver)
        {
            return;
        }
        mIsOver = true;

        GameObject skip = GameObject.Find(SkipButtonPath);
        if (skip != null && skip.GetComponent<UIButton>() != null)
        {
            EventDelegate.Remove(skip.GetComponent<UIButton>().onClick, Skip);
        }

        Action over = mActionPlayOver;
        mActionPlayOver = null;
        Destroy(gameObject);
        if (over != null)
        {
            over();
        }
    }
}
