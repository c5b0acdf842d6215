using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PanelExtention : Image
{
    Rect _clickRect = new Rect();
    public void InitClickRect(Vector2 center,float width,float height)
    {
        // Order matters: the size setters keep xMin/yMin fixed, so size is set before the centre.
        // Centre (100,50), width 40 and height 20 give x 80..120, y 40..60.
        _clickRect.width = width;
        _clickRect.height = height;
        _clickRect.center = center;
    }
    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        // Points inside the rectangle pass through to whatever lies behind; everywhere else this
        // image takes the click.
        if (_clickRect.Contains(screenPoint))
        {
            return false;
        }
        return true;
    }

    // Update is called once per frame
    void Update()
    {
        // Logs the rectangle centre, the mouse position and whether the rectangle contains it, on
        // each left-button press.
        if(Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            Debug.Log(_clickRect.center);
            Debug.Log(mousePos);
            Debug.Log(_clickRect.Contains(mousePos));
        }
    }
}
