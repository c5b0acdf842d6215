/*
 * Shows a predicted projectile path as a pooled line for a limited time. DrawLine takes a line
 * prefab from the Effect pool and calls Draw, which samples the arc every 0.05 s. Update enables
 * the LineRenderUtil while the line is shown, and returns the object to the pool once drawTime
 * plus drawDur has passed.
 */
using UnityEngine;

//画抛物线的类
public class ParabolaDrawer : MonoBehaviour
{
    private float drawTime;     //开始画的时间
    private float drawDur;      //画线持续时间
    private LineRenderer _lineRender;
    private LineRenderUtil _lineUtil;

    private Vector3 _start;
    private Vector3 _velocity;
    private Color _changeColor;

    //Line在field中创建
    private void Awake()
    {
        _lineRender = GetComponent<LineRenderer>();
        _lineRender.useWorldSpace = true;

        _lineUtil = GetComponent<LineRenderUtil>();
        _lineUtil.enabled = false;
    }

    private void Update()
    {
        if (drawTime <= 0)
            return;

        if (Time.time > drawTime + drawDur)//隐藏抛物线
        {
            Hide();
        }
        else
        {
            if (!_lineUtil.enabled)
            {
                _lineUtil._changeDuration = 1f;
                _lineUtil.enabled = true;
            }
        }
    }

    /// <summary>
    /// 画线
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    public static void DrawLine(Vector3 start, Vector3 end, Vector3 velocity)
    {
        var go =  PoolUtils.Spawn("Prefabs/line", EPoolType.Effect);
        go.GetComponent<ParabolaDrawer>().Draw(start, end, velocity);
    }

    public void Draw(Vector3 start, Vector3 end, Vector3 velocity)
    {
        _lineRender.enabled = true;
        drawTime = Time.time;

        _start = start;
        _velocity = velocity;

        start.y = 0;
        end.y = 0;
        velocity.y = 0;
        float v = velocity.magnitude;
        if (v > 0.01f)
        {
            // Duration is the horizontal flight time plus one second, capped at 5. For example, 20
            // units at horizontal speed 10 give 3 s and 60 points. A speed of 0.01 or less keeps
            // the previous drawDur.
            drawDur = Vector3.Distance(start, end) / v + 1f;
            if (drawDur > 5)
                drawDur = 5;
        }
        int maxCnt = (int)(drawDur / 0.05f);//每0.05秒取一个点的位置
        _lineRender.SetVertexCount(maxCnt);

        _lineRender.SetColors(Color.white, Color.white);
        _changeColor = Color.white;

        for (int i = 0; i < maxCnt; ++i)
        {
            // Position at t = i·0.05 is start + v·t + ½·g·t², using Physics.gravity rather than
            // any projectile's own g.
            _lineRender.SetPosition(i, _start + _velocity * i * 0.05f + 0.5f * Physics.gravity * i * 0.05f * i * 0.05f);
        }
    }

    public void Hide()
    {
        _lineRender.enabled = false;
        PoolUtils.Despawn(gameObject, EPoolType.Effect);
    }
}
