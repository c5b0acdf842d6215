/*
 * Receives boss breaking-time updates through the static GetBrekingTime delegate, which each
 * instance joins in Start and leaves in OnDestroy.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BossBreakingTime : MonoBehaviour {
    public Image BossBT;
    public Text BossBTT;
    private float _breakingTime;
    private float _breakingTimeValue;
    private bool brekAc;
  
    public delegate void EventHandler(float BrekingTime, bool activate);
    /// <summary>
    /// Static, so one invocation reaches every live instance.
    /// </summary>
    public static EventHandler GetBrekingTime;
    
    void Start ()
    {
        GetBrekingTime += CalculateBreakingTime;
    }
    private void OnDestroy()
    {
        GetBrekingTime -= CalculateBreakingTime;
    }
    void Update ()
    {
    }
    public void CalculateBreakingTime(float BrekingTime,bool activate) {        
        // Stores the flag, and the time in two fields.
        brekAc = activate;

        _breakingTime = BrekingTime;
        _breakingTimeValue = BrekingTime;
    }

}
