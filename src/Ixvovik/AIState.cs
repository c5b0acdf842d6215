/*
 * Declares the AIState enum; None comes first, so it is the zero and default value.
 */
using Ixvovik;
using BD = BehaviorDesigner.Runtime;
using UnityEngine;

namespace Ixvovik
{
    public enum AIState
    {
        None,
        Flee,
        Attack,
        Warning,
    }
}
