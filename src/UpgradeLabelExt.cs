/*
 * Shows a before and after pair of stat values on an upgrade row. The first value is always
 * written, while the second value and the arrow between them appear only when the second is
 * strictly larger. Each Refresh method formats both numbers with the same ConvertUtil routine and
 * calls Check before writing the second. A hidden second label therefore keeps its old text.
 */
using System;
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;
using ConvertUtil = Ixvovik.ConvertUtil;
using Type = System.Type;

public class UpgradeLabelExt : MonoBehaviour
{
    public Label _title;

    public Label _value1;

    public Image _arraw;

    public Label _value2;

    /// <summary>
    /// 刷新顶部标题
    /// </summary>
    /// <param name="title"></param>
    public void RefreshTitle(string title)
    {
        _title.Text = title;
    }

    /// <summary>
    /// 显示数字
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    public void RefreshInt(int v1, int v2)
    {
        this._value1.Text = ConvertUtil.ConvertIntString(v1);
        if (Check(v1,v2))
        {
            this._value2.Text = ConvertUtil.ConvertIntString(v2);
        }
    }

    /// <summary>
    /// 显示数字
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    public void RefreshInt(float v1, float v2)
    {
        // Works like the int overload but takes floats and passes them to ConvertIntString, so the
        // rounding depends on that conversion.
        this._value1.Text = ConvertUtil.ConvertIntString(v1);
        if (Check(v1, v2))
        {
            this._value2.Text = ConvertUtil.ConvertIntString(v2);
        }
    }

    /// <summary>
    /// 刷新浮点数/小数
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    public void RefreshFloat(float v1, float v2)
    {
        this._value1.Text = ConvertUtil.ConvertFloatString(v1, false);
        if (Check(v1,v2))
        {
            this._value2.Text = ConvertUtil.ConvertFloatString(v2,false);
        }
    }

    /// <summary>
    /// 刷新浮点数/小数（乘以100）
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    public void RefreshFloatMultiply100(float v1, float v2)
    {
        // Both values go through the same multiply-by-100 conversion, but Check compares the
        // unscaled inputs.
        this._value1.Text = ConvertUtil.ConvertFloatStringMultiply100(v1, false);
        if (Check(v1, v2))
        {
            this._value2.Text = ConvertUtil.ConvertFloatStringMultiply100(v2, false);
        }
    }

    /// <summary>
    /// 刷新百分比
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    public void RefreshPercent(float v1, float v2)
    {
        this._value1.Text = ConvertUtil.ConvertPercentString(v1, false);
        if (Check(v1, v2))
        {
            this._value2.Text = ConvertUtil.ConvertPercentString(v2,false);
        }
    }

    /// <summary>
    /// 刷新百分比（乘以100）
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    public void RefreshPercentMultiply100(float v1, float v2)
    {
        this._value1.Text = ConvertUtil.ConvertPercentStringMultiply100(v1, false);
        if (Check(v1,v2))
        {
            this._value2.Text = ConvertUtil.ConvertPercentStringMultiply100(v2, false);
        }
    }

    /// <summary>
    /// The test is strictly less-than. Equal values (5, 5) or a drop (5, 3) hide the second value
    /// and the arrow and return false, while (5, 8) shows both and returns true. A NaN on either
    /// side compares false and hides them.
    /// </summary>
    private bool Check(float v1, float v2)
    {
        if (v1 < v2)
        {
            this._value2.gameObject.SetActive(true);
            this._arraw.gameObject.SetActive(true);
            return true;
        }
        else
        {
            this._value2.gameObject.SetActive(false);
            this._arraw.gameObject.SetActive(false);
            return false;
        }
        
    }

    private enum LabelDataFormatType
    {
        IntFormat = 0,
        FloatFormat,
        FloatMultiply100Format,
        PercentFormat,
        PercentMultiply100Format,
    };
}
