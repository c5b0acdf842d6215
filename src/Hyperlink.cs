/*
 * Opens one of three fixed web pages in the platform browser, chosen by the index 0, 1 or 2 passed
 * to OnClick; any other index does nothing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;





public class Hyperlink :MonoBehaviour
{

    public void OnClick(int x)
    {
        if (x == 0)
        {
            Application.OpenURL("https://support.apple.com/zh-cn/HT202039/");
             
        }

        if (x == 1)
        {
            Application.OpenURL("https://privacy.example/");

        }

        if (x == 2)
        {
            Application.OpenURL("https://terms.example/");

        }

       
    }
}
