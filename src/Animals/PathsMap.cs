/*
 * Holds the scene's lists of Path edges and key points used for navigation. On Start it fills
 * either list from the active scene objects when that list was left empty in the inspector. It
 * also offers an editor report of key points that no path touches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class PathsMap : MonoBehaviour
    {
        public List<Path> paths;
        public List<KeyWayPoint> keyPoints;


        public void Start()
        {
            // Only empty lists are filled; a partly filled list is kept as it is, so any missing
            // entries stay missing.
            if (paths.Count == 0)
            {
                this.paths = new List<Path>(FindObjectsOfType<Path>());
            }

            if (keyPoints.Count == 0)
            {
                this.keyPoints = new List<KeyWayPoint>(FindObjectsOfType<KeyWayPoint>());
            }
        }

        [ContextMenu("Find points with out path")]
        public void FindPointsWithOutPath()
        {
            Debug.Log("=====================================");
            Debug.Log("WayPoints info:");
            Debug.Log("=====================================");
            int id = 0;
            foreach (var pathNode in keyPoints)
            {
                int isAlow = 0;
                id++;
                foreach (var path in paths)
                {
                    if (path.startKeyPoint.Equals(pathNode) ||
                        path.finishKeyPoint.Equals(pathNode))
                    {
                        isAlow++;
                        break;
                    }
                }

                if (isAlow == 0)
                {
                    Debug.LogError(id + ") " + pathNode.gameObject.name + " not have path!!!");
                }
                else
                {
                    Debug.Log(id + ") " + pathNode.gameObject.name + " is correct!!!");
                }
            }

            Debug.Log("=====================================");
        }
    }
}
