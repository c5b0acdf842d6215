// Pawns without an AI of their own: explosive items (ExPawn), the bomb and its carrier, and shooting-range targets.
using UnityEngine;
using Ixvovik;

public class ExPawn : Pawn
{
}

public class BombPawnCtrl : BombPawn
{
}

public class TargetController : Pawn
{
    protected BotSndEffect _botSndEffect;

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        base.OnHit(targ, damage, hitPoint, hitDir, type, hitPart, isCrit);
        if (_botSndEffect != null) _botSndEffect.PlayHit();
    }
}
