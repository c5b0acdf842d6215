/*
 * Each late frame turns the object so that its local +Y axis points toward the cached camera's
 * position.
 */
using UnityEngine;

public class FaceToCamera : MonoBehaviour {

    Camera _camera;

    void Awake()
    {
        _camera = PVECameraController.Instance.Core;
    }

    void LateUpdate()
    {
        transform.LookAt(_camera.transform.position);
        transform.localRotation = transform.localRotation * Quaternion.AngleAxis(90, Vector3.right);
    }
}
