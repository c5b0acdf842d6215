/*
 * A target plays its Down animation and destroys itself once standTime seconds pass or it is hit.
 */
using UnityEngine;
/// <summary>
/// 重写伤害接口
/// </summary>
public class TargetActionController : ActionController
{
    public float standTime = 8;
    private float startTime;
    bool flag;
    Animator animator;
    void Start()
    {
        startTime = Time.time;
        animator = transform.GetComponent<Animator>();
    }

    void Update()
    {
        if (Time.time - startTime >= standTime && !flag)
        {
            flag = true;
            PlayDown();
        }

    }

    /// <summary>
    /// Only the first four arguments are forwarded, so the base receives the default body type, hit
    /// part and crit.
    /// </summary>
    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, Ixvovik.BodyType type = Ixvovik.BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        PlayDown();
        base.OnHit(targ, damage, hitPoint, hitDir);
    }

    void PlayDown()
    {
        animator.CrossFade("Base.Down",0.1f);
        // The method is invoked by its string name, so renaming DestorySelf breaks this delayed
        // call.
        Invoke("DestorySelf", 0.2f);
    }
    void DestorySelf()
    {
        Destroy(gameObject);
    }

}
