/*
 * Draws a white 0.5-radius gizmo sphere at this object's position in the editor.
 */
using UnityEngine;

public class ShowEyePos : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
