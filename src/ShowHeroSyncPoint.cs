/*
 * Draws a red 0.5-radius gizmo sphere at this object's position in the editor.
 */
using UnityEngine;

public class ShowHeroSyncPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
