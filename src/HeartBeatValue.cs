/*
 * Animates a two-digit counter on four Text objects, rising from a start value to a target and
 * then falling back toward 1. HeartBeat sets the values and starts the rise; Update raises the
 * value by one every Rate seconds of Time.time, then after it reaches the target steps it down
 * every Rest seconds. Each change rolls a digit: one text gets the new digit at once and is nudged
 * up 20 units, its partner gets the digit when that tween completes, and both snap back.
 * HeartText4 and HeartText1 carry the ones digit, HeartText3 and HeartText2 the tens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 屏息 心跳 上涨音量管理
/// </summary>
public class HeartBeatValue : MonoBehaviour {
    public Text HeartText1;
    public Text HeartText2;
    public Text HeartText3;
    public Text HeartText4;
    /// <summary>
    /// a is the current counter value; b is the target where the rise stops.
    /// </summary>
    int a;
    int b;
    int num;
    bool Open = false;
    /// <summary>
    /// sw is cleared when a changes and set again by the digit branch that follows; one of the two
    /// branches always runs, so a changes on every tick.
    /// </summary>
    bool sw;
    bool on;
    /// <summary>
    /// Time.time deadlines for the next rise and fall steps; Time.time is scaled, so slow motion
    /// slows the counter too.
    /// </summary>
    float next;
    float time;
    public float Rate = 0.05f;
    public float Rest = 1;
    public static HeartBeatValue instance;
    public void Awake()
    {
        instance = this;
    }
    public void HeartBeat(int HeartBeatStart, float HeartBeatOver)
    {
        a = HeartBeatStart;
        b = (int)HeartBeatOver;
        // num is fixed here while a moves. The rise ends when a reaches b, so start 60 with over
        // 80 stops at 80.
        num = b - a;
        Open = true;        
        sw = true;
    }
    void Update()
    {
        if (Open)
        {            
            // The loop runs num times per frame, but the first pass past the deadline moves next
            // beyond the current Time.time, so a advances at most once per frame and later passes
            // only recheck a == b. If b is not above a, num is zero or less and the loop body
            // never runs.
            for (int i = 0; i < num;i++)
            {
                // At 99 or more the rise is switched off, though the current pass can still add
                // one more.
                if (a >= 99)
                {
                    Open = false;
                }
                if ( a >= 1&& a <= 99)
                {
                    if (Time.time > next)
                    {
                        next = Time.time + Rate;
                        if (sw)
                        {
                            a++;
                            sw = false;
                        }
                        // Only the ones digit changes. Example: 63 to 64 sets HeartText4 to 4 at
                        // once and HeartText1 to 4 after the 0.01 s tween.
                        if (a % 10 != 0)//不能被10整除
                        {                            
                            int one = a % 10;
                            HeartText4.text = one.ToString();
                            HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) + 20f, 0.01f).OnComplete(() =>
                            {
                                HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) - 20f, 0);
                            });
                            HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) + 20f, 0.01f).OnComplete(() =>
                                {
                                    HeartText1.text = one.ToString();
                                    HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) - 20f, 0);
                                });
                            sw = true;
                        }
                        // Tens rollover, e.g. 69 to 70: both tens texts become 7 and both ones
                        // texts 0.
                        if (a % 10 == 0)//能被10整除
                        {
                            int two = a / 10;
                            int one = a % 10;
                            HeartText3.text = two.ToString();
                            HeartText3.transform.DOLocalMoveY((HeartText3.transform.localPosition.y) + 20f, 0.01f).OnComplete(() =>
                            {
                                HeartText3.transform.DOLocalMoveY((HeartText3.transform.localPosition.y) - 20f, 0);
                            });
                            HeartText2.transform.DOLocalMoveY((HeartText2.transform.localPosition.y) + 20f, 0.01f).OnComplete(() =>
                            {
                               
                                HeartText2.text = two.ToString();
                                HeartText2.transform.DOLocalMoveY((HeartText2.transform.localPosition.y) - 20f, 0);
                            });
                            HeartText4.text = one.ToString();
                            HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) + 20f, 0.01f).OnComplete(() =>
                            {
                                HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) - 20f, 0);
                            });
                            HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) + 20f, 0.01f).OnComplete(() =>
                            {
                                
                                HeartText1.text = one.ToString();
                                HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) - 20f, 0);
                            });
                            sw = true;
                        }
                    }
                    // Reaching the target hands over to the fall phase by setting on.
                    if (a == b)
                    {
                        Open = false;
                        on = true;
                    }
                    else
                    {
                        on = false;
                    }
                }
                
            }
        }
        // Values of 100 or more start the fall.
        if (a >= 100)
        {
            on = true;
        }
        if (on == true)
        {
            // Fall steps come every Rest seconds and use 0.5 s tweens.
            if (Time.time > time)
            {
                time = Time.time + Rest;
                if (sw)
                {
                    a--;
                    sw = false;
                }
                if (a % 10 != 0)//不能被10整除
                {               
                    int one = a % 10;
                    HeartText4.text = one.ToString();
                    HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) + 20f, 0.5f).OnComplete(() =>
                    {
                        HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) - 20f, 0);
                    });
                    HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) + 20f, 0.5f).OnComplete(() =>
                        {
                            HeartText1.text = one.ToString();

                            HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) - 20f, 0);
                        });
                    sw = true;
                }
                if (a % 10 == 0)//能被10整除
                {                        
                    int one = a % 10;
                    HeartText4.text = one.ToString();
                    HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) + 20f, 0.5f).OnComplete(() =>
                    {
                        HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) - 20f, 0);
                    });
                    HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) + 20f, 0.5f).OnComplete(() =>
                        {
                            HeartText1.text = one.ToString();
                            HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) - 20f, 0);
                        });
                    sw = true;
                }
                // Going down, the tens digit changes when the ones digit becomes 9. Example: 60 to
                // 59 first shows 9 in the ones branch above, then this branch sets the tens texts
                // to 5.
                if (a % 10 == 9)//个位为9
                {
                    int two = a / 10;
                    int one = a % 10;
                    // Example: 10 to 9 leaves a single digit, so HeartText2 is emptied instead of
                    // showing 0.
                    if (a < 10)
                    //小于10显示时第一个数字框消失
                    {
                        HeartText2.text = null;
                    }
                    else
                    {
                        HeartText3.text = two.ToString();
                        HeartText3.transform.DOLocalMoveY((HeartText3.transform.localPosition.y) + 20f, 0.5f).OnComplete(() =>
                        {
                            HeartText3.transform.DOLocalMoveY((HeartText3.transform.localPosition.y) - 20f, 0);
                        });
                        HeartText2.transform.DOLocalMoveY((HeartText2.transform.localPosition.y) + 20f, 0.5f).OnComplete(() =>
                        {
                            HeartText2.text = two.ToString();

                            HeartText2.transform.DOLocalMoveY((HeartText2.transform.localPosition.y) - 20f, 0);
                        });
                    }
                    HeartText4.text = one.ToString();
                    HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) + 20f, 0.5f).OnComplete(() =>
                    {
                        HeartText4.transform.DOLocalMoveY((HeartText4.transform.localPosition.y) - 20f, 0);
                    });
                    HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) + 20f, 0.5f).OnComplete(() =>
                        {
                            HeartText1.text = one.ToString();
                            HeartText1.transform.DOLocalMoveY((HeartText1.transform.localPosition.y) - 20f, 0);
                        });
                    sw = true;
                }
                // The fall stops once a is 1 or lower.
                if (a <= 1)
                {
                    on = false;
                }
            }
        }
    }
}
