using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event panel: one icon per bulletin of ActivitiesSystem.ActivityInfo and per enabled welfare
/// offer, and the chosen bulletin's picture, text and progress. Tips is the "new" mark of the
/// panel's entry button.
/// </summary>
public class EventController : GuiController
{
    public GameObject Tips;
    public EventIcon IconModel;
    public UIGrid GridIcons;
    public UITexture TextureBig;
    public UILabel LabelTitle;
    public UILabel LabelContent;
    public UILabel LabelProgress;
    public UIButton ButtonLink;

    private List<EventIcon> mIcons = new List<EventIcon>();
    private EventIcon mChosen;

    void Start()
    {
        ButtonLink.onClick.Add(new EventDelegate(OnClickLink));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        Tips.SetActive(false);
        // Each icon the list clones from the model is a button.
        if (IconModel.GetComponent<UIButton>() == null)
        {
            IconModel.gameObject.AddComponent<UIButton>();
        }
        RefreshIcon();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Event);
        return true;
    }

    /// <summary>
    /// Rebuilds the icons and shows the first one, or the one chosen before if it is still there.
    /// </summary>
    public void RefreshIcon()
    {
        ActivityNotice chosenNotice = mChosen != null ? mChosen.mNotice : null;
        mChosen = null;
        GameGui.ClearChildren(mIcons);
        IconModel.gameObject.SetActive(false);

        ActivityInfo info = GameApp.ActivitiesSystem.ActivityInfo;
        if (info != null)
        {
            foreach (ActivityNotice notice in info.Data)
            {
                EventIcon icon = GameGui.CloneChildren<EventIcon>(IconModel);
                icon.InitIcon(notice, OnChoise);
                mIcons.Add(icon);
                if (notice == chosenNotice)
                {
                    mChosen = icon;
                }
            }
        }
        foreach (WelfareTemplate template in WelfareManager.Ins.mWelfareEnableList)
        {
            EventIcon icon = GameGui.CloneChildren<EventIcon>(IconModel);
            icon.InitIcon(template, OnChoise);
            mIcons.Add(icon);
        }
        GridIcons.Reposition();

        if (mChosen == null && mIcons.Count > 0)
        {
            mChosen = mIcons[0];
        }
        ShowChosen();
    }

    void OnChoise(EventIcon icon)
    {
        mChosen = icon;
        ShowChosen();
    }

    /// <summary>
    /// A bulletin shows its picture, text and progress; a welfare offer opens its purchase panel.
    /// </summary>
    void ShowChosen()
    {
        if (mChosen == null || mChosen.mNotice == null)
        {
            LabelTitle.text = string.Empty;
            LabelContent.text = string.Empty;
            LabelProgress.text = string.Empty;
            ButtonLink.gameObject.SetActive(false);
            return;
        }

        ActivityNotice notice = mChosen.mNotice;
        LabelTitle.text = notice.Title;
        string content = notice.Content;
        if (!string.IsNullOrEmpty(notice.actInfo))
        {
            content += notice.actInfo;
        }
        LabelContent.text = content;

        string progress = string.Empty;
        foreach (ActivityProgress item in notice.Progress)
        {
            progress += Localization.Get(item.Key) + " " + item.Progress_2 + "/" + item.Progress_1 + "\n";
        }
        LabelProgress.text = progress;

        ButtonLink.gameObject.SetActive(!string.IsNullOrEmpty(notice.Link));
        TextureBig.mainTexture = notice.TextureBig;
        notice.ActionLoadBig = () =>
        {
            if (mChosen != null && mChosen.mNotice == notice)
            {
                TextureBig.mainTexture = notice.TextureBig;
            }
        };
    }

    void OnClickLink()
    {
        if (mChosen != null && mChosen.mNotice != null && !string.IsNullOrEmpty(mChosen.mNotice.Link))
        {
            Application.OpenURL(mChosen.mNotice.Link);
        }
    }
}
