/*
 * Holds one rocket at the "port" child and fires it at a fixed speed. Loading picks the rocket
 * prefab and the matching muzzle effect child from an attribute of 1, 2 or 3, pins the rocket to
 * the port as a kinematic body and, on the City03 level, turns its cannonball child around. Fire
 * detaches the rocket. LaunchRocket then sets its velocity, passes damage, radius, skill, owner
 * and muzzle effect to its RocketController, places a range projector at the target and calls the
 * controller's Fire.
 */
using UnityEngine;

/// <summary>
/// 火箭筒
/// </summary>
public class Bazooka : BaseItem
{
    /// <summary>
    /// 枪管
    /// </summary>
    private Transform _port;

    /// <summary>
    /// 道具火箭弹
    /// </summary>
    private GameObject _rocket;

    /// <summary>
    /// 道具火箭对AI的伤害系数
    /// </summary>
    public float chestScale;

    /// <summary>
    /// 道具火箭对AI的伤害系数
    /// </summary>
    public float chestScaleCrit;

    /// <summary>
    /// 枪口特效
    /// </summary>
    private GameObject portEffet;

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
    public void Loading(int attribute)
    {
        // A prefab is created only while no rocket is held, so the attribute chooses the rocket
        // type only on that first call; an attribute other than 1, 2 or 3 creates nothing here.
        if (_rocket == null)
        {
            switch (attribute)
            {
                case 1:
                    _rocket = Instantiate(ResManager.GetInstance().Load("Item/fire_rocket"), Vector3.zero, Quaternion.identity) as GameObject;
                    break;
                case 2:
                    _rocket = Instantiate(ResManager.GetInstance().Load("Item/ice_rocket"), Vector3.zero, Quaternion.identity) as GameObject;
                    break;
                case 3:
                    _rocket = Instantiate(ResManager.GetInstance().Load("Item/light_rocket"), Vector3.zero, Quaternion.identity) as GameObject;
                    break;
                default:
                    break;

            }   
        }
        _rocket.transform.SetParent(_port);
        _rocket.transform.localPosition = Vector3.zero;
        _rocket.transform.localRotation = Quaternion.identity;

        // On this level, each call rotates the cannonball child a further 180 degrees about its up
        // axis.
        if (Application.loadedLevelName == "City03")
        {
            Transform tran = _rocket.transform.FindChild("cannonball");
            tran.transform.Rotate(Vector3.up * -180);
        }

        Rigidbody rig = _rocket.GetComponent<Rigidbody>();
        rig.isKinematic = true;
        rig.useGravity = false;

     
        // The muzzle effect is looked up on every call; an attribute other than 1, 2 or 3 leaves
        // portEffet as it was.
        switch (attribute)
        {
            case 1:
                portEffet = _port.FindChild("Arms_Grenade_muzzle").gameObject;
                break;
            case 2:
                portEffet = _port.FindChild("Arms_Ice_muzzle").gameObject;
                break;
            case 3:
                portEffet = _port.FindChild("Arms_D_muzzle").gameObject;
                break;
            default:
                break;
        }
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
        // Normalizing gives a fixed speed of 15 units/s toward the target: a point 30 units away
        // is reached in about two seconds, and one 3 units away in a fifth of a second.
        rig.velocity = dir.normalized*15f;
        rig.isKinematic = false;
        rig.useGravity = false;
        RocketController rc = _rocket.GetComponent<RocketController>();
        rc._damageRadius = range;
        rc._damage = damage;
        rc.Init(skillId);
        rc._acOwner = _acOwner;

        GameObject go = Instantiate(ResManager.GetInstance().Load("Prefabs/ranger")) as GameObject;
        go.GetComponent<Projector>().orthographicSize = rc._damageRadius;
        // The projector sits exactly on the target point, sized to the damage radius so that it
        // outlines the blast area.
        go.transform.position = position;
        rc._rangDrawer = go;
        // The muzzle effect is handed to the controller before the controller's Fire runs.
        rc.PortEffect = portEffet;
        rc.Fire(position);
    }
}
