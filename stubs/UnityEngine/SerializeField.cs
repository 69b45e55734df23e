// Stand-in for UnityEngine's SerializeField: marks a private field as saved with its component, so the scene fills and clones it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {

    }
}
