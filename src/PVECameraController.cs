// The battle camera: the main (Core) camera that follows the local player's view, the UI camera, and the view's FOV, base rotation and lock (shakes and effects show nothing here).
using UnityEngine;
using Ixvovik;

public class PVECameraController : MonoBehaviour
{
    static PVECameraController _instance;

    /// <summary>The battle camera; one is made when the battle has none.</summary>
    public static PVECameraController Instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<PVECameraController>();
            if (_instance == null) _instance = new GameObject("PVECameraController").AddComponent<PVECameraController>();
            return _instance;
        }
    }

    /// <summary>The battle camera if one exists, without making one.</summary>
    public static PVECameraController Current { get { return _instance; } }

    public Camera Core;
    public Camera UICamera;
    public float DefaultFOV = 60f;
    public float StandFOV = 45f;
    public float EyeHeight = 1.6f;
    public bool isBeWaggle;
    public Vector3 WeaponPunchAngle;
    public float playerAimingTime;
    public bool IsLocked { get; private set; }

    void Awake()
    {
        _instance = this;
        if (Core == null) Core = GetComponent<Camera>() ?? gameObject.AddComponent<Camera>();
        if (UICamera == null)
        {
            GameObject ui = new GameObject("UICamera");
            ui.transform.SetParent(transform, false);
            UICamera = ui.AddComponent<Camera>();
        }
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    public Vector3 Rotation
    {
        get { return Core.transform.eulerAngles; }
        set { Core.transform.eulerAngles = value; }
    }

    /// <summary>Puts the view at the local player's eyes, looking the way the player faces, with the default FOV.</summary>
    public void Init(float pitch)
    {
        Core.fieldOfView = DefaultFOV;
        ActionController player = ActorManager.Instance.LocalPlayer;
        if (player == null) return;
        Core.transform.position = player.cachedTr.position + Vector3.up * EyeHeight;
        SetBaseCameraRotation(player.cachedTr.eulerAngles.y, pitch);
    }

    /// <summary>Yaw and pitch (degrees, pitch up positive) of the view.</summary>
    public void SetBaseCameraRotation(float yaw, float pitch)
    {
        if (!IsLocked) Core.transform.eulerAngles = new Vector3(-pitch, yaw, 0);
    }

    void LateUpdate()
    {
        ActionController player = ActorManager.Instance.LocalPlayer;
        if (player != null && player.IsAlived && !IsLocked) Core.transform.position = player.cachedTr.position + Vector3.up * EyeHeight;
    }

    public void ChangeFOV(float fov, bool smooth, int mode = 0) { Core.fieldOfView = fov; }

    public void SetFieldSize(Bunker bunker, bool immediately) { Core.fieldOfView = DefaultFOV; }

    public void ShakeCamera(float size, float speed, int count, float duration) { }
    public void WaggleCamera(float x, float y) { }
    public void LockCamera() { IsLocked = true; }
    public void UnLockCamera() { IsLocked = false; }
    public void ShowBtEffect() { }
    public void Bteffectend() { }
}
