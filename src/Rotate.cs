/*
 * Spins the object about its own X, Y or Z axis at rotateSpeed degrees per second, scaled by frame
 * time; a speed of 90 gives a quarter turn each second. Transform.Rotate works in local space by
 * default.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public float rotateSpeed;

    public RotateDirection rotateDirection;

    private Transform _cacheTransform;

    void Awake()
    { 
        _cacheTransform = transform;
    }

	void Update () 
    {
        switch (rotateDirection)
        { 
            case RotateDirection.X:
                _cacheTransform.Rotate(Vector3.right * rotateSpeed * Time.deltaTime);
                break;
            case RotateDirection.Y:
                _cacheTransform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
                break;
            case RotateDirection.Z:
                _cacheTransform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
                break;
        }
	}
}
