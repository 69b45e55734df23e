/*
 * Starts the TalkingData analytics SDK when the attached object starts, logging before and after.
 */
using UnityEngine;
public class TalkingDataController : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Unity SDK  init begin ");
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "TalkingData");
        Debug.Log("Unity SDK  init completed ");
    }
}
