/*
 * Fades a LineRenderer's alpha linearly from _startAlpha toward _destAlpha over _changeDuration
 * seconds, restarting on every enable, then disables itself so Update stops.
 */
using UnityEngine;

public class LineRenderUtil : MonoBehaviour{
    public float
        _startAlpha = 1.0f,
        _destAlpha;
    public float
        _changeDuration = 1.0f;	// 变化时间

    private float
        _alphaChangeSpeed = 1.0f;       // 每秒变化率

    private LineRenderer
        _lineRender;

    private Color
        _color;

    void Awake(){
        _lineRender = GetComponent<LineRenderer>();
        // OnEnable runs before Start, so the copy must already be saved here for the first Init to
        // restore it.
        _changeDurationCopy = _changeDuration;
    }

	void Start () {
        _changeDurationCopy = _changeDuration;
        Init();
    }

    void Init()
    {
        _changeDuration = _changeDurationCopy;
        // Signed rate per second; e.g. start 1, dest 0, duration 0.5 gives -2, reaching 0 after
        // 0.5 seconds.
        _alphaChangeSpeed = (_destAlpha - _startAlpha) / _changeDuration;

        _color = Color.white;
        _color.a = _startAlpha;
        _lineRender.SetColors(_color, _color);

    }

    void OnEnable()
    {
        Init();
    }
	
	void Update () {
        if (_changeDuration > 0){
            _changeDuration -= Time.deltaTime;
            _color.a += _alphaChangeSpeed * Time.deltaTime;
            _lineRender.SetColors(_color, _color);
        }
        else
        {
            enabled = false;
        }
	}

    private float _changeDurationCopy = 1.0f;
}
