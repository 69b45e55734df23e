/*
 * Makes sure the three effect objects exist when the component wakes. Any left unassigned is
 * created as an inactive child named after its field, and only a created shield gets an Animation
 * component.
 */
using UnityEngine;

/// <summary>
/// Hero shield shown on a unit: the shield itself and its appear and disappear effects.
/// </summary>
public class ShieldBuff : MonoBehaviour
{
    public GameObject EffectShield;
    public GameObject EffectShieldAppear;
    public GameObject EffectShieldDisAppear;

    void Awake()
    {
        if (EffectShield == null)
        {
            EffectShield = CreateChild("EffectShield");
            EffectShield.AddComponent<Animation>();
        }
        if (EffectShieldAppear == null)
        {
            EffectShieldAppear = CreateChild("EffectShieldAppear");
        }
        if (EffectShieldDisAppear == null)
        {
            EffectShieldDisAppear = CreateChild("EffectShieldDisAppear");
        }
    }

    GameObject CreateChild(string childName)
    {
        GameObject child = new GameObject(childName);
        child.transform.parent = transform;
        // Inactive from the start, so a created effect shows nothing until it is activated.
        child.SetActive(false);
        return child;
    }
}
