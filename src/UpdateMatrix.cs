/*
 * Each frame copies the camera's camera-to-world matrix into _mat.
 */
using UnityEngine;

public class UpdateMatrix : MonoBehaviour
{

    public Material _mat;

    public Camera _camera;
    void Update()
    {

        _mat.SetMatrix("_CameraToWorld", _camera.cameraToWorldMatrix);

    }
}
