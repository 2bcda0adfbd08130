/*
 * Stores one edge of the navigation graph, made of two key points and the ordered way points
 * between them. It also offers an editor command that wipes the edge and a method that measures
 * its length along that polyline.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class Path : MonoBehaviour
    {
        public List<WayPoint> waypoints;
        public KeyWayPoint startKeyPoint;
        public KeyWayPoint finishKeyPoint;
        public bool drawGizmos = true;
        public Font fontNotSelected;
        public Font fontSelected;

        [ContextMenu("ClearData")]
        public void Clear()
        {
            waypoints = new List<WayPoint>();
            waypoints.Clear();
            startKeyPoint = null;
            finishKeyPoint = null;
            var wps = GetComponentsInChildren<WayPoint>();
            foreach (var item in wps)
            {
                DestroyImmediate(item.gameObject);
            }

            wps = null;
        }

        /// <summary>
        /// Example: with waypoints w0 and w1, i=0 adds start→w0 and w0→w1, and i=1 adds w1→finish;
        /// with a single waypoint, i=0 adds both start→w0 and w0→finish. With no waypoints the
        /// length is the straight distance from start to finish.
        /// </summary>
        public float GetPathLenght()
        {
            float lenght = 0;
            if (waypoints.Count > 0)
            {
                for (int i = 0; i < waypoints.Count; i++)
                {
                    if (i == 0)
                    {
                        lenght += Vector3.Distance(startKeyPoint.transform.position, waypoints[0].transform.position);
                    }
                    if (i == waypoints.Count - 1)
                    {
                        lenght += Vector3.Distance(waypoints[waypoints.Count - 1].transform.position,
                            finishKeyPoint.transform.position);
                    }
                    else
                    {
                        lenght += Vector3.Distance(waypoints[i].transform.position, waypoints[i + 1].transform.position);
                    }
                }
            }
            else
            {
                lenght = Vector3.Distance(startKeyPoint.transform.position, finishKeyPoint.transform.position);
            }

            return lenght;
        }
    }
}
