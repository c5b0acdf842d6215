/*
 * Displays the challenge total score: while enabled, it listens for the total-score-changed event,
 * stores the new value, refreshes the label and replays a scale animation.
 */
using Ixvovik;
using UnityEngine;

public class TotalScore : MonoBehaviour
{
    public Label score;
    public Animator animator;

    private int _totalScore;

    #region Unity消息处理器
    void Start()
    {
        RefreshUI();
    }

    void OnEnable()
    {
        AttachEvent();
    }

    void OnDisable()
    {
        // Pairs each OnEnable registration with a removal, so the handler is not left registered
        // on a disabled or destroyed object.
        DetachEvent();
    }

    void OnDestroy()
    {
        DetachEvent();
    }
    #endregion

    #region 消息
    private void RefreshUI()
    {
        if (score != null)
        {
            score.Text = _totalScore.ToString();
        }
    }

    private void PlayAni()
    {
        if (animator != null)
        {
            // A zero-length cross-fade jumps straight to the start of the state, so every change
            // restarts the animation.
            animator.CrossFadeInFixedTime(Animator.StringToHash("BaseLayer.TotalScoreScale"), 0);
        }
    }
    #endregion

    #region 消息处理
    private void AttachEvent()
    {
        EventDispatcher.RegEvent(DataEventDef.Data_Challenge_TotalScore_Changed, OnTotalScoreChanged);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(DataEventDef.Data_Challenge_TotalScore_Changed, OnTotalScoreChanged);
    }

    private object[] OnTotalScoreChanged(bool hasCallback, object[] options)
    {
        if (options.Length > 0)
        {
            // The first option must be a boxed int; an empty payload is ignored, and null is
            // returned either way.
            _totalScore = (int)options[0];
            RefreshUI();
            PlayAni();
        }
        return null;
    }
    #endregion
} 
