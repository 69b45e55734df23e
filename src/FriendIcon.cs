using UnityEngine;

/// <summary>
/// Both fields are assigned in the Unity inspector, not by code.
/// </summary>
public class FriendIcon : MonoBehaviour
{
	public UILabel LabelName;
	
	public UITexture TextureIcon;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
