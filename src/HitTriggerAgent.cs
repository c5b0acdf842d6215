// A body part's hit collider (head, chest, limb...): leads a shot to the pawn that owns it.
using UnityEngine;
using Ixvovik;

public class HitTriggerAgent : MonoBehaviour
{
    public BodyType bodyType = BodyType.Chest;
    public float energyFactor = 1f;
    Pawn _owner;

    public void SetOwnerPawn(Pawn owner) { _owner = owner; }

    public Pawn GetOwnerPawn()
    {
        if (_owner == null) _owner = GetComponentInParent<Pawn>();
        return _owner;
    }

    public BodyType ShootWhichBodytype() { return bodyType; }

    public float GetLimbEnergy(float energy) { return energy * energyFactor; }

    public void HitEffect() { }
}
