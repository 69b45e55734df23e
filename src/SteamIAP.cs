/*
 * Holds a single static flag, paying, that any code can read and set.
 */
using UnityEngine;



public class SteamIAP : MonoBehaviour {
    public static bool paying = false;
}
