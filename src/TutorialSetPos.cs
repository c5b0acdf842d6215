/*
 * Each frame, maps this object's position into main-camera viewport space and writes it, both
 * canshu values and an overlay colour into the material. ExecuteInEditMode makes this also run in
 * the editor.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TutorialSetPos : MonoBehaviour
{
    #region Attribute

    public Material _material;

    private Camera camera;

    #endregion

    #region Attribute
    [Range(0, 0.5f)]
    public float canshux = 0.125f;
    [Range(0, 0.5f)]
    public float canshuy = 0.075f;
    [Range(0, 1)]
    public float row = 0.075f;
    [Range(0, 1)]
    public float Column = 0.075f;
    public Color black = new Color(0, 0, 0, 0.8f);
    #endregion

    void Start()
    {
        camera = Camera.main;
    }

    void Update()

    {
        Vector2 v = Camera.main.WorldToViewportPoint(this.transform.position);
        // Viewport x and y are packed into the red and green channels of _pos, e.g. an object at
        // screen centre sends (0.5, 0.5, 1, 1).
        _material.SetColor("_pos", new Color(v.x, v.y, 1f,1f));
        _material.SetFloat("_canshux", canshux);
        _material.SetFloat("_canshuy", canshuy);
        _material.SetColor("_color", black);
    }

}
