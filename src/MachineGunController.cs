/*
 * Turns the last-awakened gun object to face a direction and passes its yaw to the local player's
 * animator as OffsetX.
 */
using UnityEngine;

public class MachineGunController : MonoBehaviour
{
    public Transform _transform;

    static MachineGunController _instance = null;

    public static MachineGunController Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
        _transform = gameObject.transform;
    }

    public static void RotateGun(Vector3 forwad)
    {
        // Does nothing until some instance has run Awake.
        if (Instance) {
            Instance.Track(forwad);
        }
    }

    void Track(Vector3 headingVector)
    {
        Quaternion rotation = Quaternion.LookRotation(headingVector);
        _transform.rotation = rotation;

        // Wraps yaw into -180..180; e.g. 330 becomes -30, so OffsetX is 0.5.
        float y = _transform.localRotation.eulerAngles.y;
        if (y > 180) {
            y -= 360;
        }
        Ixvovik.ActorManager.Instance.LocalPlayer._aniAgent.animator.SetFloat("OffsetX", -y / 60);
    }
}
