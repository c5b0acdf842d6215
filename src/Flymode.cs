/*
 * Declares two flight modes, Time and Distace, with implicit values 0 and 1.
 */
using UnityEngine;


    public enum Flymode
    {
        Time,
        Distace
    }
