/*
 * Declares body part codes 0 to 6, all assigned explicitly, with DEFAULT at zero.
 */
using Ixvovik;
using UnityEngine;

    public enum BodyPart
    {
        DEFAULT = 0,
        HEAD = 1,
        WEAPON = 2,
        CHEST = 3,
        LEG = 4,
        AIMING_POINT1 = 5,
        AIMING_POINT2 = 6,
    }
