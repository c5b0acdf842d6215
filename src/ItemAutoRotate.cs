/*
 * Spins its object around the y axis at _rotateSpeed degrees per second while _beRotate is set,
 * keeping x and z as they are.
 */
using UnityEngine;

public class ItemAutoRotate : MonoBehaviour {

    /// <summary>
    /// 是否自动旋转
    /// </summary>
    public bool _beRotate = false;

    public float _rotateSpeed = 120f;
    Vector3 _currentR;

    void Awake()
    {
        _currentR.y = transform.eulerAngles.y;
    }

	void Update () {
        if (_beRotate)
        {
            _currentR.y = transform.eulerAngles.y;
            _currentR.y += _rotateSpeed * Time.deltaTime;
            // Example: y of 359 plus 120 × 0.02 gives 361.4, which wraps to 1.4.
            _currentR.y = _currentR.y % 360f;
            _currentR.x = transform.eulerAngles.x;
            _currentR.z = transform.eulerAngles.z;
            transform.eulerAngles = _currentR;
        }
    }
}
