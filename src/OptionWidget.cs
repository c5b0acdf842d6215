/*
 * Two-state toggle that slides a bar image between two x positions. The widget holds two child
 * Labels for the on and off captions. Awake fills in defaults and starts in the off state.
 */
using UnityEngine;
using UnityEngine.UI;

using Ixvovik;

public class OptionWidget : MonoBehaviour {
    
    public Image _bar;
    public float[] _pos;
    public Label[] _onOff;

    private float _currPos;
    private bool _bState = true;
    public bool State
    {
        get
        {
            return _bState;
        }
    }

    void Awake() 
    {
        // Missing or short positions default to 0 and the bar's width. For example, a 80-wide bar
        // moves between x 0 and 80.
        if(_pos == null || _pos.Length < 2)
        {
            _pos = null;       
            _pos = new float[2];
            _pos[0] = 0;
            _pos[1] = _bar.rectTransform.sizeDelta.x;
        }   
        _onOff = gameObject.GetComponentsInChildren<Label>(true);
        if(_onOff == null)
        {
            _onOff = gameObject.GetComponentsInChildren<Label>();
        }
        // Exactly two Labels must be found, including inactive ones; index 0 holds the on caption
        // and index 1 the off caption.
        Assert.Be(_onOff.Length == 2, "OptionWidget onOff label err 1");
        
        SetState(false);
    }

    /// <summary>
    /// true selects _pos[1] and false selects _pos[0].
    /// </summary>
    public void SetState(bool state)
    {
        _bState = state;
        if (_pos.Length >= 2)
        {
            if (_bState) 
            {
                _currPos = _pos[1];
            } 
            else
            {
                _currPos = _pos[0];
            }
            SetPos();            
        }
    }

    public void SetTitle(string on, string off)
    {
        if (_onOff != null)
        {
            _onOff[0].Text = on;
            _onOff[1].Text = off;
        }
    }

    void SetPos()
    {
        // Only x changes; the bar keeps its current y.
        _bar.rectTransform.anchoredPosition = new Vector2(_currPos, _bar.rectTransform.anchoredPosition.y);    
    }
}
