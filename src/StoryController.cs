using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story overlay ("UI Root/UIPanel/Story", the guide's ObjStory): outside the guide it plays
/// a short story, one localized line after another in the talk box, each advanced by a tap.
/// </summary>
public class StoryController : MonoBehaviour
{
    public GameObject NPCtalk;
    public UILabel TalkLabel;
    // The tap target that advances the story.
    public GameObject Black;

    private readonly Queue<string> mContents = new Queue<string>();
    private Action mOver;
    private int mStoryId;

    public int StoryId
    {
        get { return mStoryId; }
    }

    /// <summary>
    /// Shows the overlay and the first line; empty keys are skipped. over runs after the last
    /// line has been tapped away.
    /// </summary>
    public void StartStory(int storyId, Action over, params string[] contents)
    {
        mStoryId = storyId;
        mOver = over;
        mContents.Clear();
        if (contents != null)
        {
            foreach (string key in contents)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    mContents.Enqueue(key);
                }
            }
        }

        gameObject.SetActive(true);
        if (Black != null)
        {
            UIEventListener.Get(Black).onClick = OnClickNext;
        }
        ShowNext();
    }

    /// <summary>
    /// Advances to the next line, or ends the story after the last.
    /// </summary>
    public void OnClickNext(GameObject go)
    {
        ShowNext();
    }

    private void ShowNext()
    {
        if (mContents.Count == 0)
        {
            if (NPCtalk != null)
            {
                NPCtalk.SetActive(false);
            }
            gameObject.SetActive(false);
            Action over = mOver;
            mOver = null;
            if (over != null)
            {
                over();
            }
            return;
        }

        if (NPCtalk != null)
        {
            NPCtalk.SetActive(true);
        }
        if (TalkLabel != null)
        {
            TalkLabel.text = Localization.Get(mContents.Dequeue());
        }
        else
        {
            mContents.Dequeue();
        }
    }
}
