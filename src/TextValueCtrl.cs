/*
 * Counts a Text display up from zero to a target, prefixed with info, one step per frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 血量变化时启动数字变化
/// </summary>
public class TextValueCtrl : MonoBehaviour {
    private Text _text;
    private int value;
    private bool IsChange = true;
    public string info = "+";
	void Start () 
    {
    }

    void Awake()
    {
    }

    void valueupdata()
    {
    }


    IEnumerator StartChange(int a)
    {
        int _value = 0;
        // The step is a hundredth of the target, at least 1. Example: a = 250 gives step 2 and 125
        // frames; a target of zero or less writes nothing.
        int speed = a / 100;
        if (speed < 1)
        {
            speed = 1;
        }
        while (_value < a)
        {
            _value += speed;
            if (_value > a)
            {
                _value = a;
            }
            _text.text = info + _value;
            yield return new WaitForEndOfFrame();
        }
        
    }
}
