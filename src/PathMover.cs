/*
 * Adds nothing to Mover, so all its move calls do nothing.
 */
using UnityEngine;


public class PathMover : Mover
{
    public PathMover()
    {
    }
}
