/*
 * Declares one action event, FireBullet, which has the default value 0.
 */
using UnityEngine;

public enum ActionEvent
{
    FireBullet,
}
