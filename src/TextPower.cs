// The floating "+power" text shown after a weapon part upgrade; _text is the shared pool of these popups.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextPower : MonoBehaviour
{
    public static List<TextPower> _text = new List<TextPower>();
    public Text powerText;
    public float showSeconds = 1f;

    public void Init(float power)
    {
        Open(power);
    }

    public void Open(float power)
    {
        gameObject.SetActive(true);
        powerText.text = "+" + power;
        CancelInvoke("Hide");
        Invoke("Hide", showSeconds);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
