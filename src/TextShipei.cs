/*
 * Rescales the Content grid's cell height on Awake by the ratio of a 1760:990 reference aspect to
 * the screen aspect.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextShipei : MonoBehaviour
{

    public bool IsNeedTopMove;
    void Awake()
    {
        float width = Screen.width;
        float height = Screen.height;
        float bi = width / height;
        float storebi = 1760 / 990f;
        GridLayoutGroup gl = transform.Find("Content").GetComponent<GridLayoutGroup>();
        Rect rect = GetComponent<RectTransform>().rect;

        // E.g. 2340x1080 gives a ratio near 0.82, and top padding drops by 17.
        gl.cellSize = new Vector2(gl.cellSize.x, gl.cellSize.y * (storebi / bi));
        if (IsNeedTopMove)
            gl.padding.top -= (int)((1 - storebi / bi) * 100);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
