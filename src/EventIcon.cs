/*
 * Shows one event or welfare entry in a list, filled from either an ActivityNotice or a
 * WelfareTemplate through the matching InitIcon overload. Update then counts down to the source's
 * end time each frame and, once the end passes, clears the time text and shows the time-over
 * marker. A click on the icon, or a call to Onchoise, passes this icon to the selection callback
 * given at init.
 */
using UnityEngine;
using System;

public class EventIcon : MonoBehaviour
{
    public UITexture TextureSmall;
    public UILabel LabelTitle;
    public UILabel LabelTime;
    public GameObject ObjTimeOver;

    public ActivityNotice mNotice;

    public bool mTimeOver;
    public GameObject Tips;
    private Action<EventIcon> mActionOnchoise;
    void Start()
    {
        GetComponent<UIButton>().onClick.Add(new EventDelegate(OnclickIcon));
    }

    private WelfareTemplate mWelfareTemplate;


    // Update is called once per frame
    void Update()
    {
        // The notice countdown runs only while the notice asks for one (CountdownVisible 1) and
        // stops refreshing as soon as mTimeOver is set. For example, EndTime 1000 and system time
        // 400 show a remaining time of 600.
        if (mNotice != null && mNotice.CountdownVisible == 1 && !mTimeOver)
        {
            LabelTime.text = GameWorld.GetTimeString(mNotice.EndTime - GameApp.GameSystemTime,false);

            mTimeOver = mNotice.EndTime < GameApp.GameSystemTime;
            if (mTimeOver)
            {
                LabelTime.text = string.Empty;
                ObjTimeOver.gameObject.SetActive(true);
            }
        }
        // An EndTs of 0 means the welfare entry has no end time, so no countdown is drawn.
        if (mWelfareTemplate != null && mWelfareTemplate.EndTs != 0)
        {
            LabelTime.text = GameWorld.GetTimeString(mWelfareTemplate.EndTs - GameApp.GameSystemTime, false);

            mTimeOver = mWelfareTemplate.EndTs < GameApp.GameSystemTime;
            if (mTimeOver)
            {
                LabelTime.text = string.Empty;
                ObjTimeOver.gameObject.SetActive(true);
            }
        }
    }

    public void InitIcon(ActivityNotice notice, Action<EventIcon> actionOnchoise = null)
    {
        mNotice = notice;
        mActionOnchoise = actionOnchoise;
        LabelTitle.text = mNotice.Title;


        LabelTime.gameObject.SetActive(mNotice.CountdownVisible == 1);
        ObjTimeOver.gameObject.SetActive(false);

        // Marks the notice as new for one day after it starts (24*60*60 seconds). For example, a
        // notice that started 3600 seconds ago shows Tips.
        if (GameApp.GameSystemTime-notice.StartTime<24*60*60)
        {
            Tips.SetActive(true);
        }
        else
        {
            Tips.SetActive(false);
        }
    }

    public void InitIcon(WelfareTemplate template, Action<EventIcon> actionOnchoise = null)
    {
        mWelfareTemplate = template;
        mActionOnchoise = actionOnchoise;

        LabelTitle.text = Localization.Get(template.Name);
        Tips.SetActive(false);
        ObjTimeOver.gameObject.SetActive(false);

        // Welfare types 1, 4 and 5 hide the time label; other types leave the label's active state
        // as it already was.
        if (template.WelfareType == 1|| template.WelfareType == 4 || template.WelfareType == 5)
        {
            LabelTime.gameObject.SetActive(false);
        }
    }

    void OnclickIcon()
    {
        if (mActionOnchoise != null)
            mActionOnchoise(this);
    }

    /// <summary>
    /// Lets other code select this icon the same way a click does.
    /// </summary>
    public void Onchoise()
    {
        if (mActionOnchoise != null)
            mActionOnchoise(this);
    }
}
