/*
 * Starting from the material's current _MainTex offset, lowers the x offset by speed per second on
 * this renderer's own material copy.
 */
using UnityEngine;

public class ScrollOffset : MonoBehaviour
{
    public float speed = 1f;

    Material mat;
    Vector2 offset;
    void Start()
    {
        mat = GetComponent<Renderer>().material;
        offset = mat.GetTextureOffset("_MainTex");
    }

    void Update()
    {
        offset -= new Vector2(speed * Time.deltaTime, 0);
        mat.SetTextureOffset("_MainTex", offset);
    }
}
