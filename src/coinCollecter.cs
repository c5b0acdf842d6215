/*
 * Keeps a running coin total shown in coinNum; Clear sets it to zero and Collect adds num.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCollecter : MonoBehaviour
{
    public Text coinNum;

    int collected;
    public void Clear()
    {
        collected = 0;
        coinNum.text = string.Empty + collected;
    }

    public void Collect(int num)
    {
        collected += num;
        coinNum.text = string.Empty + collected;
    }
}
