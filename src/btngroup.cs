/*
 * Holds one tab's highlight frame, which StorePageLS.Show activates or deactivates by button
 * index.
 */
using DG.Tweening;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;


public class btngroup : MonoBehaviour
{
    public GameObject fram;

    public void Showfram()
    {

        fram.gameObject.SetActive(true);

    }

    public void Hidefram()
    {

        fram.gameObject.SetActive(false);
    }

}
