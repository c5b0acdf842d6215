/*
 * Base for fired items: Init stores the owning Pawn, and subclasses override the empty Fire.
 */
using UnityEngine;

public class BaseItem : MonoBehaviour
{
    /// <summary>
    /// 道具发射人
    /// </summary>
    public Pawn _acOwner;

    public void Init(Pawn owner)
    {
        this._acOwner = owner;
    }

    public virtual void Fire(Vector3 position, int skillId, int damage, float range)
    {

    }

}
