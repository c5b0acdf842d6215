/*
 * Drives a cooldown display on the Image of this GameObject. ShowCoolDown or
 * ShowCoolDownAndControl starts a countdown, and FixedUpdate lowers fillAmount from 1 toward 0. On
 * expiry it reopens the gate and fires callback once; StopCoolDown ends the countdown early.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CoolDownController : MonoBehaviour
{
    public float _cdTime = 0f;                  // 冷却总时间

    public bool IsCoolDown
    {
        // True when no countdown is running.
        get { return _timer <= 0f; }
    }

    private Image _image;
    float _timer = 0f;

    public Action callback;

    bool isExcute = true;

    void Awake()
    {
        _image = gameObject.GetComponent<Image>();
    }

    public void ShowCoolDown(float cdTime)
    {
        _cdTime = cdTime;
        _timer = cdTime;
    }

    public void ShowCoolDownAndControl(float cdTime, Action succe)
    {
        // isExcute blocks restarts while a countdown runs. It is cleared only when succe is
        // non-null, so with a null succe every call restarts the timer.
        if (isExcute)
        {
            _cdTime = cdTime;
            _timer = cdTime;

            if (succe != null)
            {
                isExcute = false;
                succe();
            }
        }
    }

    public void StopCoolDown()
    {
        _timer = 0f;
        isExcute = true;
        if (_image == null)
            Debug.Log("StopCoolDown null");
        _image.fillAmount = 0f;
        callback = null;
    }

    void FixedUpdate()
    {
        if (_timer > 0f)
        {
            _timer -= Time.deltaTime;
            // Example: with cdTime 5, after 1 s the timer is 4 and fillAmount is 0.8.
            _image.fillAmount = _timer / _cdTime;
            if (_timer <= 0f)
            {
                _timer = 0f;
                isExcute = true;
                if (callback != null)
                {
                    callback();
                    // Clearing the callback makes it fire only once per assignment.
                    callback = null;
                }
            }
        }
    }
}
