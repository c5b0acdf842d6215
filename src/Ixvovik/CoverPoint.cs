/*
 * Holds cover transforms, returns a random index in [0, Length) from a fresh System.Random, and
 * exposes an indexer that gives a transform's world position.
 */
using System;
using UnityEngine;

namespace Ixvovik
{
    public class CoverPoint : MonoBehaviour
    {
        public Transform[] _coverPos;

        void Start()
        {

        }

        public int RandomPointIndex()
        {
            int value = new System.Random().Next(0, _coverPos.Length);
            return value;
        }

        public Vector3 this[int key]
        {
            get { return _coverPos[key].position; }
        }
    }
}
