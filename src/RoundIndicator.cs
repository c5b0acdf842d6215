/*
 * Counts down the pause before the next wave. Begin starts a timer that Update advances on each
 * unpaused frame, filling preImage with the elapsed fraction and showing the whole seconds left.
 * When the time is up, the timer stops and onFinished fires once; Cancel stops without firing and
 * drops all subscribers.
 */
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;

/// <summary>
/// 进入下一波interval指示界面
/// </summary>
public class RoundIndicator : MonoBehaviour
{
    public delegate void FinishHandler();
    public event FinishHandler onFinished;

    public Image preImage;
    public Text text;

    private float _duration;
    private float _passDuration;
    private bool _needShow;
    private bool _needPause;

    /// <summary>
    /// Last seconds value written to text; the text changes only when the computed value differs.
    /// </summary>
    private int _curSeconds = 15;

    public void Awake()
    {
        text.text = string.Empty;
        _passDuration = 0;
        preImage.fillAmount = 0f;
    }

    private void Update()
    {
        if (!_needShow || _needPause)
        {
            return;
        }

        _passDuration += Time.deltaTime;
        // Clamps so the fill never exceeds 1 and the finish check below is met.
        if (_passDuration > _duration)
        {
            _passDuration = _duration;
        }

        preImage.fillAmount = _passDuration / _duration;
        if (_passDuration > 0)
        {
            // Truncates the remaining time: 15 s with 2.3 s passed leaves 12.7, shown as 12.
            int secs = (int)(_duration - _passDuration);
            if (secs != _curSeconds)
            {
                _curSeconds = secs;
                UpdateText();
            }
        }

        if (_passDuration >= _duration)
        {
            _needShow = false;
            // The indicator stays visible after finishing; only Cancel hides it.
            _passDuration = 0;

            if (onFinished != null)
            {
                onFinished();
            }
        }
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    /// <param name="duration"></param>
    public void Begin(float duration)
    {
        // Zero or negative durations are ignored, which also keeps Update from dividing by zero.
        if (duration <= 0)
        {
            return;
        }

        Show();

        _duration = duration;

        _passDuration = 0;
        _needShow = true;
        _needPause = false;
    }

    /// <summary>
    /// 取消引导
    /// </summary>
    public void Cancel()
    {
        _needShow = false;
        _needPause = false;
        _passDuration = 0;
        // Clears every subscriber, so handlers must be added again before the next Begin.
        onFinished = null;

        Hide();
    }

    public void Pause()
    {
        _needPause = true;
    }

    public void Continue()
    {
        _needPause = false;
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    private void UpdateText()
    {
        text.text = string.Format("{0}", _curSeconds);
    }
}
