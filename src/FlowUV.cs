/*
 * Advances the material's _flow value by _flowSpeed per second. With a positive speed the value
 * wraps past 1, so 1.03 becomes 0.03.
 */
using UnityEngine;

public class FlowUV : MonoBehaviour {

    public Renderer _render;

    protected Material _mat;

    float _flowValue;

    public float _flowSpeed = 1f;

    void Start()
    {
        _mat = _render.material;
    }

    void Update()
    {
        _flowValue += Time.deltaTime * _flowSpeed;
        if(_flowSpeed > 0){
            if( _flowValue > 1){
                _flowValue--;
            }
        }else{
        }
        _mat.SetFloat("_flow",_flowValue);
    }

}
