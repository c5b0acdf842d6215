/*
 * Serializable bundle of camera limits and offsets that Unity can show and save as a field.
 */
using UnityEngine;

[System.Serializable]
public class CameraProperty
{
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public float distanceOffset;
    public float horizontalOffset;
    public float VerticalOffset;

    public float standPitchOff;
    public float standYawOff;
}
