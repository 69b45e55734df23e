using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The formation panel: while it is open the town is in edit mode, and buildings taken off the
/// grid wait in its stock until they are placed again.
/// </summary>
public class FormationController : GuiController
{
    public enum EFormationState
    {
        Normal,
        Edit,
    }

    private EFormationState mState = EFormationState.Normal;
    private readonly List<Facility> mStock = new List<Facility>();

    public EFormationState State
    {
        get { return mState; }
        set { mState = value; }
    }

    /// <summary>
    /// Buildings taken off the grid during this edit, in the order they were removed.
    /// </summary>
    public List<Facility> Stock
    {
        get { return mStock; }
    }

    public override void BeforeShow()
    {
        mState = EFormationState.Edit;
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        mState = EFormationState.Normal;
        mStock.Clear();
        GameApp.GameGui.ClosedUI(gameObject);
    }

    /// <summary>
    /// Takes a building back into the stock; a building is held once.
    /// </summary>
    public void Remove(Facility facility)
    {
        if (facility != null && !mStock.Contains(facility))
        {
            mStock.Add(facility);
        }
    }
}
