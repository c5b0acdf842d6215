/*
 * Draws a blue 0.5-radius gizmo sphere at this object's position in the editor.
 */
using UnityEngine;

public class ShowHeroPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
