using UnityEngine;

public class ExpProCtrl : MonoBehaviour {

    public RectTransform rt;
    public float posx;
    public float posy;
    // Use this for initialization
    void Start()
    {
        this.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // The marker follows the bar's right edge. For example, width 200 with posx 0 gives x 185.
        transform.localPosition = new Vector3(rt.sizeDelta.x - 15 + posx, posy, 0); ;
    }
}
