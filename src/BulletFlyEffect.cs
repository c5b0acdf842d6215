/*
 * Base fly-trace effect that only records the start and end points; here the four-argument
 * overload ignores the callback and pawn and leaves them to subclasses.
 */
using UnityEngine;
using System;

public class BulletFlyEffect : MonoBehaviour {

    [HideInInspector]
    public Vector3 _start;
    [HideInInspector]
    public Vector3 _end;

    public float _destroyTime;
    public virtual void SetFlyTrace(Vector3 start, Vector3 end)
    {
        _start = start;
        _end = end;
    }

    public virtual void SetFlyTrace(Vector3 start, Vector3 end,Action endFuction,Pawn _pawn)
    {
        _start = start;
        _end = end;
    }
}
