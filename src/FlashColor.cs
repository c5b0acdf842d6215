/*
 * Makes a material flicker by alternating two phases. A steady phase of 0.2 to 3 seconds holds
 * _Strength at 1, then a flicker phase of 0.5 to 1.5 seconds sets a random value from 0 to 2 every
 * frame. Changes go to this renderer's own material copy.
 */
using UnityEngine;

public class FlashColor : MonoBehaviour
{

    Material _mat;

    public Renderer _render;

    float _randomTime;

    float _maxRandomTime;

    float _dieTime,_liveTime;

    public AnimationCurve _flashCurve;

    void Awake()
    {
        _mat = _render.material;
        _dieTime = Random.Range(0.2f,3f);
    }

    void Update()
    {
        if (_dieTime > 0)
        {
            _dieTime -= Time.deltaTime;
            if (_dieTime <= 0)
            {
                _liveTime = Random.Range(0.5f, 1.5f);
            }
            _mat.SetFloat("_Strength", 1f);
        }
        else
        {
            if (_liveTime > 0)
            {
                _liveTime -= Time.deltaTime;
                if (_liveTime <= 0)
                {
                    _dieTime = Random.Range(0.2f, 3f);
                }
            }
            float rt = Random.Range(0f, 2f);
            _mat.SetFloat("_Strength", rt);
        }
    }
}
