/*
 * Runs the guild search and guild recommendation panel, building one GuildSearchIcon row per
 * result by cloning a hidden template row. OpenGuildSearch picks the mode. In search mode it
 * clears the old search rows and waits for the player; in recommend mode it requests
 * recommendations at once with an empty query. Manual searches are throttled: a click disables the
 * button, and Update counts down five seconds before enabling it again. Each callback destroys its
 * own list's previous rows before adding new ones.
 */
using System.Collections.Generic;
using UnityEngine;


using System;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class GuildSearchInfo : MonoBehaviour
{
    public UIToggle ToggleSearch;
    public UIToggle ToggleRecommend;
    public GameObject ObjSearch;
    public UIInput LabelSearchValue;
    public UIButton ButtonSearch;
    public UITable TableSearchGuild;
    public GuildSearchIcon GuildSearchIconModel;
    public GameObject ObjRecommend;
    public UITable TableRecommendGuild;
    public GuildSearchIcon GuildRecommendIconModel;

    bool mIsCanSearch = true;
    /// <summary>
    /// Holds the seconds left before another search is allowed. Update counts it down only while
    /// mIsCanSearch is false, then sets it back to 5.
    /// </summary>
    float SearchTimeLeft = 5;

    List<GuildSearchIcon> mSearchIcon = new List<GuildSearchIcon>();
    List<GuildSearchIcon> mRecommendIcon = new List<GuildSearchIcon>();

    void Start()
    {
        ButtonSearch.onClick.Add(new EventDelegate(OnclickSearch));
        // The template rows stay hidden. Only their clones are shown, and each clone takes the
        // template's parent, position and scale.
        GuildSearchIconModel.gameObject.SetActive(false);
        GuildRecommendIconModel.gameObject.SetActive(false);
    }

    void Update()
    {
        if (!mIsCanSearch)
        {
            // Time.deltaTime is subtracted each frame. Once the frame times add up to 5 seconds,
            // for example 300 frames at 60 fps, the button is enabled again.
            if ((SearchTimeLeft -= Time.deltaTime) <= 0)
            {
                SearchTimeLeft = 5;
                mIsCanSearch = true;
                ButtonSearch.enabled = true;
                ButtonSearch.GetComponent<Collider>().enabled = true;
            }
        }
    }

    void OnDisable()
    {
    }



    public void OpenGuildSearch(bool isSearch)
    {
        gameObject.SetActive(true);
        ObjSearch.SetActive(isSearch);
        ObjRecommend.SetActive(!isSearch);
        LabelSearchValue.value = string.Empty;

        // Only the search rows are cleared here; recommendation rows are replaced when
        // RecommendCallBack runs.
        foreach (GuildSearchIcon item in mSearchIcon)
        {
            item.transform.parent = null;
            Object.Destroy(item.gameObject);
        }
        mSearchIcon.Clear();
        if (!isSearch)
        {
            ToggleSearch.Set(false);
            ToggleRecommend.Set(true);
            GameApp.GuildSystem.SearchGuild(RecommendCallBack, string.Empty);
        }
        else
        {
            ToggleSearch.Set(true);
            ToggleRecommend.Set(false);
        }
        // The recommend toggle is hidden in search mode and shown in recommend mode.
        ToggleRecommend.gameObject.SetActive(!isSearch);
    }



    void OnclickSearch()
    {
        if (mIsCanSearch)
        {
            GameApp.GuildSystem.SearchGuild(SearchCallBack, LabelSearchValue.value);
            mIsCanSearch = false;
            // Both the button and its collider are disabled, so the button neither acts nor
            // receives touches until Update restores them.
            ButtonSearch.enabled = false;
            ButtonSearch.GetComponent<Collider>().enabled = false;
        }
    }

    void SearchCallBack(List<GuildBase> values)
    {
        // A null result leaves the current rows in place, while an empty list clears them.
        if (values == null)
        {
            return;
        }
        foreach (GuildSearchIcon item in mSearchIcon)
        {
            // The row is detached before Destroy because Destroy only takes effect at the end of
            // the frame. Without detaching, Reposition below would still lay out the old rows.
            item.transform.parent = null;
            Object.Destroy(item.gameObject);
        }
        mSearchIcon.Clear();
        foreach (GuildBase value in values)
        {
            GuildSearchIcon guidSearchIcon = (GuildSearchIcon)Object.Instantiate(GuildSearchIconModel,GuildSearchIconModel.transform.position,Quaternion.identity);
            guidSearchIcon.transform.parent = GuildSearchIconModel.transform.parent;
            guidSearchIcon.transform.localScale = GuildSearchIconModel.transform.localScale;
            guidSearchIcon.gameObject.SetActive(true);
            guidSearchIcon.InitInfo(value);
            mSearchIcon.Add(guidSearchIcon);
        }
        TableSearchGuild.Reposition();
        // The scroll position is reset so results start from the top: the table's parent goes back
        // to the origin and the offset of its UIPanel is set to zero. That parent must have a
        // UIPanel.
        TableSearchGuild.transform.parent.localPosition = new Vector3(0, 0, 0);
        TableSearchGuild.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
    }

    void RecommendCallBack(List<GuildBase> values)
    {
        if (values == null)
        {
            return;
        }
        foreach (GuildSearchIcon item in mRecommendIcon)
        {
            item.transform.parent = null;
            Object.Destroy(item.gameObject);
        }
        mRecommendIcon.Clear();
        foreach (GuildBase value in values)
        {
            GuildSearchIcon guidSearchIcon = (GuildSearchIcon)Object.Instantiate(GuildRecommendIconModel, GuildRecommendIconModel.transform.position, Quaternion.identity);
            guidSearchIcon.transform.parent = GuildRecommendIconModel.transform.parent;
            guidSearchIcon.transform.localScale = GuildRecommendIconModel.transform.localScale;
            guidSearchIcon.gameObject.SetActive(true);
            guidSearchIcon.InitInfo(value);
            mRecommendIcon.Add(guidSearchIcon);
        }

        TableRecommendGuild.Reposition();
    }
}
