/*
 * Holds one ball projectile at the launcher's "port" child and launches it toward a point. Loading
 * creates the ball from the "Item/ball" resource only when none is held, then pins it to the port
 * as a kinematic body. Fire detaches it, and LaunchRocket sets its velocity, copies damage,
 * radius, skill and owner onto its RocketController, places a range projector and finally calls
 * the controller's Fire. Loading must run before Fire, because Fire does nothing while no ball is
 * held.
 */
using UnityEngine;

/// <summary>
/// 道具球发射器
/// </summary>
public class BallLauncher : BaseItem
{
    /// <summary>
    /// 枪管
    /// </summary>
    private Transform _port;

    /// <summary>
    /// 道具信号弹
    /// </summary>
    private GameObject _rocket;

    /// <summary>
    /// 道具球对AI的伤害系数
    /// </summary>
    public float chestScale;

    /// <summary>
    /// 道具球对AI的伤害系数
    /// </summary>
    public float chestScaleCrit;

    /// <summary>
    /// 获取枪管
    /// </summary>
    void Awake()
    {
        _port = transform.Find("port");
    }

    /// <summary>
    /// 装弹，生成炸弹
    /// </summary>
    public void Loading()
    {
        if (_rocket == null)
        {
            _rocket = Instantiate(ResManager.GetInstance().Load("Item/ball"), Vector3.zero, Quaternion.identity) as GameObject;
        }
        // Zero local position and rotation, together with a kinematic, gravity-free body, keep the
        // ball riding on the port until it is fired.
        _rocket.transform.SetParent(_port);
        _rocket.transform.localPosition = Vector3.zero;
        _rocket.transform.localRotation = Quaternion.identity;
        Rigidbody rig = _rocket.GetComponent<Rigidbody>();
        rig.isKinematic = true;
        rig.useGravity = false;
    }

    /// <summary>
    /// 发射
    /// </summary>
    /// <param name="position">目标点</param>
    /// <param name="damage">伤害值</param>
    /// <param name="range">范围</param>
    public override void Fire(Vector3 position, int skillId, int damage, float range)
    {
        if (_rocket != null)
        {
            _rocket.transform.SetParent(null);
            LaunchRocket(position, skillId, damage, range);
        }
    }

    /// <summary>
    /// 发射
    /// </summary>
    /// <param name="position">目标点</param>
    /// <param name="damage">伤害值</param>
    /// <param name="range">范围</param>
    private void LaunchRocket(Vector3 position, int skillId, int damage, float range)
    {
        Vector3 dir = position - _port.position;
        Rigidbody rig = _rocket.GetComponent<Rigidbody>();
        // The unnormalized offset is used as the velocity, so speed equals distance per second: a
        // target 12 units away gives 12 units/s and roughly one second of flight.
        rig.velocity = dir * 1f;
        rig.isKinematic = false;
        rig.useGravity = false;
        RocketController rc = _rocket.GetComponent<RocketController>();
        rc._damageRadius = range;
        rc._damage = damage;
        rc.Init(skillId);
        rc._acOwner = _acOwner;

        // The projector's orthographic size is set to the damage radius so that its circle matches
        // the blast area; the target point is added to the prefab's own position.
        GameObject go = Instantiate(ResManager.GetInstance().Load("Prefabs/ranger")) as GameObject;
        go.GetComponent<Projector>().orthographicSize = rc._damageRadius;
        go.transform.position += position;
        rc._rangDrawer = go;

        // Called last, after every value above has been set on the controller.
        rc.Fire(position);
    }
}
