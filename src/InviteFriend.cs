using UnityEngine;

/// <summary>
/// One slot of the friends panel's invite page.
/// </summary>
public class InviteFriend : MonoBehaviour
{
}
