using System.Collections.Generic;
using UnityEngine;
using NG;

/// <summary>
/// The guide's shared state and the builders that OnStart uses to lay out the sequences.
/// </summary>
public partial class NGController : MonoBehaviour
{
    // True while a guide sequence runs.
    public static bool mIsNGing = false;
    // True once every load, click and dungeon guide is done.
    public static bool mIsLoadOver = false;
    // False while the guide blocks taps on the town.
    public static bool mIsCanClick = true;
    private static bool mCanRay = true;
    // Set by the battle when the player moves the birth position, sends a hero or casts a magic;
    // the matching Wait steps read them.
    public static bool mIsChangeBornPosition = false;
    public static bool mIsSendHero = false;
    public static bool mIsSendMagic = false;
    // Scene layers whose taps the running guide ignores.
    public static List<string> mLayerDisabled = new List<string>();
    // False while the guide keeps the town camera still.
    public static bool CanMoveCamera = true;
    // True once the palace-level (load) sequences are all done.
    public static bool IsLoadNodesOver = false;

    private const string StoryPath = "UI Root/UIPanel/Story";

    /// <summary>
    /// Called from Start: the component is added in GameApp.Awake, before the scene's UI Root
    /// exists, and the field then holds a blank placeholder. The story overlay sits under the
    /// panel container and may start inactive, so it is searched for from the container.
    /// </summary>
    void FindStory()
    {
        GameObject story = GameObject.Find(StoryPath);
        if (story == null)
        {
            GameObject container = GameObject.Find("UI Root/UIPanel");
            if (container != null)
            {
                story = XUtility.FindGameObjectInChildrenRecursively(container, "Story");
            }
        }
        if (story != null)
        {
            ObjStory = story;
        }
    }

    /// <summary>
    /// Registers loadNode as a palace sequence under its LoadId.
    /// </summary>
    void CreateNewLoadNode()
    {
        mLoadNodes.Add(loadNode.LoadId, loadNode);
    }

    /// <summary>
    /// Opens the next node of loadNode. Each node starts with a Save step, so a restart resumes
    /// after the node whose Save ran last.
    /// </summary>
    void CreateNewNode()
    {
        node = new Node();
        node.Add(NodeChild.Save());
        loadNode.Nodes.Add(node);
    }

    /// <summary>
    /// Registers clickNode as a building-click sequence under its LoadId.
    /// </summary>
    void CreateClickNode()
    {
        mClickNodes.Add(clickNode.LoadId, clickNode);
    }

    void CreateNewClickNode()
    {
        node = new Node();
        node.Add(NodeChild.Save());
        clickNode.Nodes.Add(node);
    }

    /// <summary>
    /// Registers pveNode as a dungeon sequence under its LoadId.
    /// </summary>
    void CreatePveNode()
    {
        mPveNodes.Add(pveNode.LoadId, pveNode);
    }

    void CreateNewPveNode()
    {
        node = new Node();
        node.Add(NodeChild.Save());
        pveNode.Nodes.Add(node);
    }
    /// <summary>
    /// The click guides are done once each has played: the magic room (click node 1) and the
    /// laboratory (click node 2) each record their one play in the save file.
    /// </summary>
    bool IsClickNodesOver()
    {
        foreach (var key in mClickNodes.Keys)
        {
            if (key == 1 && LocalSaved.Instance.MagicRoomClick == 0)
            {
                return false;
            }
            if (key == 2 && LocalSaved.Instance.LaboratoryClick == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The dungeon guides are done once the saved guide level has reached each one's level.
    /// </summary>
    bool IsPveNodesOver()
    {
        foreach (var pve in mPveNodes.Values)
        {
            if (LocalSaved.Instance.GuidePve < pve.PveLevel)
            {
                return false;
            }
        }
        return true;
    }
}
