/*
 * Draws a green 0.5-radius gizmo sphere at this object's position in the editor.
 */
using UnityEngine;

public class ShowRoadPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
