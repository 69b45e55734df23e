/*
 * Shows one seat of a guild position: the holder's name and a fire button, or an empty marker when
 * no one holds it. Clicking fire passes this seat to ActionFire.
 */
using UnityEngine;
using System;

public class GuildAppointedIconChild : MonoBehaviour
{

    public UILabel LabelName;
    public GameObject ObjEmpty;
    public UIButton ButtonFire;

    public Action<GuildAppointedIconChild> ActionFire;

    public int mPlayerId;

    void Start()
    {
        ButtonFire.onClick.Add(new EventDelegate(OnclickFire));
    }

    public void InitInfo(int playerId, string playerName)
    {
        mPlayerId = playerId;
        // A player id of 0 marks an empty seat, which has no fire button.
        if(mPlayerId == 0)
        {
            LabelName.text = string.Empty;
            ObjEmpty.SetActive(true);
            ButtonFire.gameObject.SetActive(false);
        }
        else
        {
            LabelName.text = playerName;
            ObjEmpty.SetActive(false);
            ButtonFire.gameObject.SetActive(true);
        }
    }
    void OnclickFire()
    {
        if (ActionFire != null)
            ActionFire(this);
    }
}
