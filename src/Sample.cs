/*
 * Holds the four UI Text labels that BtnScript fills with Steam and Facebook details.
 */
using UnityEngine;

using UnityEngine.UI;



public class Sample : MonoBehaviour {



	public Text txtUserName;

	public Text txtUserID;



	public Text txtFBUserName;

	public Text txtFBUserID;

}
