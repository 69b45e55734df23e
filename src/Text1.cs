using UnityEngine;

/// <summary>
/// Empty behaviour; Unity still calls Start once when it is enabled.
/// </summary>
public class Text1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
}
