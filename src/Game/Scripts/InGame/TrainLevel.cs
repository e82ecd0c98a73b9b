/*
 * Unity component holding level layout data, namely a length value, a begin transform, waypoint
 * positions and an end point, plus sphere radius and text display settings, with no behaviour of
 * its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Scripts.InGame
{
    public class TrainLevel : MonoBehaviour
    {
        public float meter;

        [SerializeField]
        private Transform beginPoint;

        [SerializeField]
        private List<Vector3> waypoints;

        public Vector3 endPoint;

        [SerializeField]
        private float sphereRadius;

        [SerializeField]
        private FontStyle fontStyle;

        [SerializeField]
        private int fontSize;

        [SerializeField]
        private float textDistance;
    }
}
