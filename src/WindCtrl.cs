/*
 * Drives a scrolling scale whose labels depend on the distance to the target. Each frame, the
 * distance picks a per-tick value. The sniper slider's position within one quarter of its range
 * sets the layout spacing. Labels become multiples of that value and the short tick marks are
 * positioned. GetScreenPosTationBuyPos exposes screen points for each label, and ChangeColor tints
 * the point image.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

// 风力

public class WindCtrl : MonoBehaviour
{
    // 刻度  比如说5档，10档，15档，20档
    public Text[] KeDus;      // 短刻度线上的文字数组
    // 刻度调整
    public VerticalLayoutGroup VLG;
    public float v = 35;           // 刻度线 的高度差
    // 系数调整
    public float canshu;
    private int top;
    // 风力落点
    public Image Dian;
    private Vector2 dianpos = Vector2.zero;

    public RectTransform[] DuanKeDu;


    private void Start()
    {
        // Captured once so that Update can restore the layout group's top padding every frame.
        top = VLG.padding.top;
    }
    
    private void Update()
    {

        // 效果1：归0效果
        // 效果2：短刻度线效果
        float currentLength = PVEUIManager.Instance.control._CurrentBl;     // 距离靶子的值
        // 3格以下的设定
        // 3格到5格设定
        // 5格到8格设定
        // 8格到16
        // 16格到21
        float num = 0;
        // Picks the per-tick value by distance band. For example, 4 gives 100 and 10 gives 40. At
        // 21 or more, num stays 0 and every label reads 0.
        if (currentLength < 3)
        {
            num = 200f;
        }
        else if (currentLength < 5)
        {
            num = 100f;
        }
        else if (currentLength < 8)
        {
            num = 80f;
        }
        else if (currentLength < 16)
        {
            num = 40f;
        }
        else if (currentLength < 21)
        {
            num = 20f;
        }

        // The slider range is split into four stages. With maxValue 20, max is 5. A value of 12
        // gives canshu 2, so spacing is 2 * 35 * 4 = 280.
        float max = PVEUIManager.Instance.control.SniperSlider.maxValue / 4;  // 20/4 = 5  分四个阶段 当前阶段
        float maxvalue = PVEUIManager.Instance.control.SniperSlider.maxValue; // 最大值
        float currentvalue = PVEUIManager.Instance.control.SniperSlider.value;       // 当前值
        canshu = currentvalue % max;
        VLG.spacing = canshu * v * 4;
        VLG.padding.top = top;  // 复原

        #region 刻度中的长线

        for (int i = 0; i < KeDus.Length; i++)
        {
            // Label i shows num * (i + 1). With num 40, the labels read 40, 80, 120 and so on.
            KeDus[i].text = (num * (i + 1)) + string.Empty;
        }
        #endregion

        #region 刻度中的短线
        for (int i = 0; i < DuanKeDu.Length; i++)
        {
            // With num 40, three short marks and value 12 out of max 5, this gives 40 * 4 + 40 * i
            // - 96. For i = 0 that is 64, halved to 32. For i = 1 it is 104, minus 20, giving 84.
            int distance = (int)(num * (DuanKeDu.Length + 1) + i * num - ((float)currentvalue / max * num));
            if (i == 0)
            {
                distance = distance / 2;
            }
            else
            {
                distance = distance - (int)(num / 2);
            }
            Vector2 pos = ShowDianPos(distance, true);
            DuanKeDu[i].anchoredPosition = pos;

            // 小于边界时隐藏
            if(pos.y < -370f)
            {
                DuanKeDu[i].gameObject.SetActive(false);
            }
            else
            {
                DuanKeDu[i].gameObject.SetActive(true);
            }
        }

        // 如果最小值为4格到距离点，最近的一个刻度为60，此时短线从60开始画。
        // 上一段距离 = 当前值/档位 * 当前档位的刻度    4/5*15
        // 60*3 + 最近的短线值 - 上一段距离   刻度最小值时减1/2
        #endregion
    }
    private Vector2 ShowDianPos(int distance, bool b = false)
    {
        return Vector2.zero;
    }
    public void ChangeColor(bool value)
    {
        if (value)
        {
            Dian.color = Color.green;
        }
        else
        {
            Dian.color = Color.red;
        }
    }
    /// <summary>
    /// Adds two screen points per label, a midpoint and then the point itself. The point is the
    /// first child of the label's parent, projected through the camera. For the first label, the
    /// midpoint lies halfway between y 540 and that point; for the others, halfway between it and
    /// the previous label's point. x is always 960. For example, y 400 gives a midpoint at y 470.
    /// </summary>
    public List<Vector2> GetScreenPosTationBuyPos()
    {
        List<Vector2> list = new List<Vector2>();
        for (int i = 0; i < KeDus.Length; i++)
        {
            Transform trans1 = KeDus[i].transform.parent.GetChild(0);
            Vector2 pos = PVECameraController.Instance.Core.WorldToScreenPoint(trans1.position);
            Vector2 midPos = new Vector2();
            // 中心点
            if (i == 0)
            {
                // 如果是第一个  不取上面的
                var a = 540f - pos.y;
                var b = a / 2;
                midPos = new Vector2(960, (540 - b));
            }
            else
            {
                Transform trans2 = KeDus[i - 1].transform.parent.GetChild(0);
                float y1 = PVECameraController.Instance.Core.WorldToScreenPoint(trans2.position).y;
                var a = pos.y - y1;
                var b = a / 2;
                midPos = new Vector2(960, (pos.y - b));
            }
            list.Add(midPos);
            list.Add(pos);
        }
        return list;
    }
}
