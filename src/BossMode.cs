/*
 * Declares boss modes with explicit values 0 to 3, where None is zero.
 */
using UnityEngine;
using Ixvovik;

    public enum BossMode
    {
        None = 0,
        First = 1,
        Chase = 2,
        Stand = 3,
    }
