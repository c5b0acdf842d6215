/*
 * Marks a point with a gizmo sphere whose colour and radius are set in the inspector, and exposes
 * its world position.
 */
using UnityEngine;

public class ShowPoint : MonoBehaviour, PVEGameEvents.GameEventSender
{
    public float radius = 0.5f;
    public Color color = new Color(0.5f, 0.5f, 0.5f, 1f);

    public Vector3 GetPosition()
    {
        return this.transform.position;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(this.transform.position, radius);
    }
}
