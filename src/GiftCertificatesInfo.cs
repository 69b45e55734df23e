using UnityEngine;
using ProtoBuf;
using System.Xml.Serialization;

public class GiftCertificatesInfo : MonoBehaviour
{
    public UIInput TextInfo;

    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// The gift code field is cleared both on showing and on hiding, so an old code never carries
    /// over.
    /// </summary>
    void OnEnable()
    {
        TextInfo.value = string.Empty;
    }
    void OnDisable()
    {
        TextInfo.value = string.Empty;
    }

    public void ClearInfo()
    {
        TextInfo.value = string.Empty;
    }
}
