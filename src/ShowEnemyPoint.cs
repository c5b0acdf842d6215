/*
 * Draws a yellow 0.5-radius gizmo sphere at this object's position in the editor.
 */
using UnityEngine;

public class ShowEnemyPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
