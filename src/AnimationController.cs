using UnityEngine;

/// <summary>
/// Drives a model's animations; Particle is the effect object that plays with them.
/// </summary>
public class AnimationController : MonoBehaviour
{
    public GameObject Particle;
}
