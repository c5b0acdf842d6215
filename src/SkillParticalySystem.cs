/*
 * Keeps the attached particle effect moving while the game is paused: it measures real elapsed
 * time each frame and, only when timeScale is about zero, steps the particles by that amount
 * itself.
 */
using UnityEngine;

/// <summary>
/// 子弹类型粒子特效
/// </summary>
public class SkillParticalySystem : MonoBehaviour
{
    ParticleSystem effect;
    float _deltaTime;
    float _timeAtLastFrame;

    // Use this for initialization
    void Start()
    {
        _timeAtLastFrame = Time.realtimeSinceStartup;
        effect = gameObject.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (effect == null)
            return;

        // Measured every frame, so a pause begins with one frame's step, not the whole time since
        // Start.
        _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
        _timeAtLastFrame = Time.realtimeSinceStartup;
        //判断时间是否为0, Time.timeScale为0的时候不进行时间刷新
        if (Mathf.Abs(Time.timeScale) < 1e-6)
        {
            effect.Simulate(_deltaTime, false, false);
            effect.Play();
        }
    }

}
