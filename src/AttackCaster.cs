using UnityEngine;

/// <summary>
/// The part of a battle unit that attacks: its physical and magical damage.
/// </summary>
public class AttackCaster : MonoBehaviour
{
    public float PhysicalDamage = 10f;
    public float MagicalDamage = 0f;
}
