using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI of a swinging-mace defence: a continuous ray that hits its first target; a recorded ray
/// change puts the new target first.
/// </summary>
public class RayContiniousAttakAI : AIAgent
{
    public List<AttackTarget> mAttackTargets = new List<AttackTarget>();
}
