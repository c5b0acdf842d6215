/*
 * Deactivates this GameObject when DealyHideSth is called.
 */
using UnityEngine;

public class DealyHide : MonoBehaviour
{

    public bool show;
    public float Dealy = 2f;

    void DealyHideSth()
    {
        this.gameObject.SetActive(false);
    }
}
