using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle helpers for the player: shows the rooms where troops can be put down.
/// </summary>
public class BattleAssist
{
    List<GameObject> mBornPositions = new List<GameObject>();

    public void ShowCanBornPosition()
    {
        HideCanBornPosition();
        foreach (Room room in GameApp.GameWorld.CurrentTown.CanBornRooms(false))
        {
            GameObject mark = EffectControl.Instance.CreatNormalEffect("Latticegow2");
            mark.transform.position = room.Position;
            mBornPositions.Add(mark);
        }
    }

    public void HideCanBornPosition()
    {
        foreach (GameObject mark in mBornPositions)
        {
            if (mark != null)
            {
                Object.Destroy(mark);
            }
        }
        mBornPositions.Clear();
    }
}
