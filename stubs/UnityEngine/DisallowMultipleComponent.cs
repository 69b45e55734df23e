// Stand-in for UnityEngine's DisallowMultipleComponent: one such component per object; not enforced here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {

    }
}
