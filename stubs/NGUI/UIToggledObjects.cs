// Stand-in for NGUI's UIToggledObjects: shows the activate objects and hides the deactivate ones while its toggle is checked, and the reverse.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        bool val = UIToggle.current.value;
        if (enabled)
        {
            foreach (GameObject go in activate) NGUITools.SetActive(go, val);
            foreach (GameObject go in deactivate) NGUITools.SetActive(go, !val);
        }
    }
}
