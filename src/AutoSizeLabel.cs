/*
 * Resizes a Text's RectTransform to fit its content along one axis.
 */
using UnityEngine;
using UnityEngine.UI;

public enum AutoSizeType
{
    None,

    AutoHeight,

    AutoWidth
}

[RequireComponent(typeof(Text))]
public class AutoSizeLabel : MonoBehaviour
{
    /// <summary>
    /// AutoHeight fits the height to the text, AutoWidth fits the width, and None keeps the current
    /// size.
    /// </summary>
    public AutoSizeType autoType = AutoSizeType.AutoHeight;

    public float minWidthOrHeight = 1f;

    private RectTransform _rectTrans;

    private Text _text;

    private bool _isDirty = false;

    public string Text
    {
        get
        {
            if (_text != null)
            {
                return _text.text;
            }
            return string.Empty;
        }
        set
        {
            if (_text != null)
            {
                _text.text = value;
            }
            // Writing Text sets a dirty flag, and LateUpdate applies at most one resize per frame,
            // after that frame's text changes.
            _isDirty = true;
        }
    }

    private void Awake()
    {
        _text = this.transform.GetComponent<Text>();
        _rectTrans = this.transform.GetComponent<RectTransform>();
        // Starting dirty makes the first LateUpdate size the text already in the component.
        _isDirty = true;
    }

    private void LateUpdate()
    {
        if (_isDirty)
        {
            _isDirty = false;
            ResetSize();
        }
    }

    private void ResetSize()
    {
        if (_text == null || _rectTrans == null)
        {
            return;
        }

        Vector2 size = Vector2.zero;
        switch (autoType)
        {
            case AutoSizeType.AutoHeight:
                size.x = _rectTrans.sizeDelta.x;
                // Preferred size plus 10 padding, floored at minWidthOrHeight: preferredHeight 42
                // gives 52, and empty text gives max(10, 1) = 10.
                size.y = Mathf.Max(_text.preferredHeight + 10, minWidthOrHeight);
                break;
            case AutoSizeType.AutoWidth:
                size.x = Mathf.Max(_text.preferredWidth + 10, minWidthOrHeight);
                size.y = _rectTrans.sizeDelta.y;
                break;
            default:
                size = _rectTrans.sizeDelta;
                break;
        }
        _rectTrans.sizeDelta = size;
    }
}
