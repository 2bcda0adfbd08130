/*
 * Builds routes over a graph whose nodes are key way points and whose edges are the Path objects
 * listed in the PathsMap. GetShortPathFormAToB walks that graph greedily, stepping each time to
 * the unvisited neighbour with the smallest straight-line distance to the goal and backing up on
 * dead ends, using each WayPoint's weight field as a distance cache that ResetWeight clears.
 * GetLongPathFromAToB then expands each hop into the Path's intermediate way points, numbers them,
 * chains them with Checkpoint targets and leaves only the first one active. Several helpers switch
 * scene objects on and off and reverse Path waypoint lists in place, so a result depends on the
 * state left by earlier calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class NavigationController : Controller
    {
        /// <summary>
        /// Source of the graph: every edge and both of its key points are read from paths.paths.
        /// </summary>
        public PathsMap paths;
        public List<WayPoint> currentPath;

        [Header("OffRoadOnly")] public FinishMission finishPrefab;


        /// <summary>
        /// Inputs for the Find Path context menu; shortPath and longPath below hold its results for
        /// inspection in the inspector.
        /// </summary>
        [Header("DebugOnly")] public WayPoint a;
        public WayPoint b;

        public List<WayPoint> shortPath;
        public List<WayPoint> longPath;

        public string wp_name;

        [ContextMenu("Find Path")]
        void FindPath()
        {
            // Unity's bool conversion is false for unassigned or destroyed objects, so both ends
            // must be set.
            if (a && b)
            {
                List<WayPoint> ignoredPoint = new List<WayPoint>();
                List<WayPoint> correctPath = new List<WayPoint>();

                // Both lists start empty, and the one passed fourth is the list the search grows,
                // so shortPath ends up referring to ignoredPoint.
                shortPath = GetShortPathFormAToB(a, b, correctPath, ignoredPoint);
                longPath = GetLongPathFromAToB(a, b);
                // GetLongPathFromAToB left only the first point active; this pass hides every way
                // point again and then shows the whole expanded route at once.
                TurnOffAllWaypoints();
                foreach (var item in longPath)
                {
                    item.gameObject.SetActive(true);
                }
            }
        }


        [ContextMenu("ActivateAll")]
        public void ActivateAll()
        {
            // Shows every key point and intermediate way point of the mapped paths; the Path
            // objects themselves are left as they are.
            foreach (var item in paths.paths)
            {
                item.startKeyPoint.gameObject.SetActive(true);
                item.finishKeyPoint.gameObject.SetActive(true);
                foreach (var point in item.waypoints)
                {
                    point.gameObject.SetActive(true);
                }
            }
        }

        public void TurnOffAllWaypoints()
        {
            // FindObjectsOfType returns only active objects, so points that are already hidden are
            // simply not visited.
            var wayPoints = FindObjectsOfType<WayPoint>();
            foreach (var point in wayPoints)
            {
                point.gameObject.SetActive(false);
            }
        }

        public void TurnOffAllPaths()
        {
            var wayPaths = FindObjectsOfType<Path>();
            foreach (var point in wayPaths)
            {
                point.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Turns the key-point route into the full list of points to drive through, wiring each
        /// point to the next and spawning a finish marker at b.
        /// </summary>
        public List<WayPoint> GetLongPathFromAToB(WayPoint a, WayPoint b)
        {
            // Clearing the scene first means that only the paths reopened by FindPathWithPoints
            // below stay visible.
            TurnOffAllWaypoints();
            TurnOffAllPaths();
            // Flips back any path whose first waypoint doesn't carry id 0, before
            // FindPathWithPoints may reverse lists again below.
            ResetCheckPointsArrays();
            List<WayPoint> pathAtoB = new List<WayPoint>();
            List<WayPoint> correctPath = new List<WayPoint>();
            List<WayPoint> ignoredPath = new List<WayPoint>();

            // Holds key points only, from a to b; when no route exists it holds just a, and the
            // loop below then adds nothing.
            var shortPath = GetShortPathFormAToB(a, b, ignoredPath, correctPath);

            // Example: the key route [K0, K1, K2], where the K0-K1 path holds w1 and w2 and the
            // K1-K2 path holds none, gives [K0, w1, w2, K1, K2]. Each key point is added once as
            // the start of its hop, and the last one is added only on the final pass.
            for (int i = 0; i < shortPath.Count - 1; i++)
            {
                // Returns the Path's own list in a-to-b order and activates that Path; the key
                // points are not part of the list.
                var temp = FindPathWithPoints(shortPath[i], shortPath[i + 1]);
                pathAtoB.Add(shortPath[i]);
                if (temp.Count > 0)
                {
                    pathAtoB.AddRange(temp);
                }

                if (i == shortPath.Count - 2)
                {
                    pathAtoB.Add(shortPath[shortPath.Count - 1]);
                }
            }
            // Ids follow route order from 0, so in the example K0 gets 0 and K2 gets 4. Every
            // point except the last gets a Checkpoint aimed at the next point, and a Checkpoint
            // that is already there is reused.
            for (int i = 0; i < pathAtoB.Count; i++)
            {
                pathAtoB[i].id = i;
                if (i < pathAtoB.Count - 1)
                {
                    Checkpoint checkpoint = pathAtoB[i].gameObject.GetComponent<Checkpoint>();
                    if (checkpoint == null)
                    {
                        checkpoint = pathAtoB[i].gameObject.AddComponent<Checkpoint>();
                    }
                    checkpoint.newTarget = pathAtoB[i + 1].transform;
                }

                // Only the first point starts visible; every later point is hidden here.
                if (i == 0)
                {
                    pathAtoB[i].gameObject.SetActive(true);
                }
                else
                {
                    pathAtoB[i].gameObject.SetActive(false);
                }
            }

            // The endpoints are shown whatever the loop did, and each call spawns another finish
            // marker at b.
            a.gameObject.SetActive(true);
            b.gameObject.SetActive(true);
            Instantiate(finishPrefab, b.transform.position, Quaternion.identity);

            return pathAtoB;
        }

        /// <summary>
        /// Recursive greedy search that grows correctPathPoints in place and returns that same
        /// list. Each call takes the current point a, lists its neighbours that are neither ignored
        /// nor already on the route, and appends the one with the smallest cached distance to b.
        /// The recursive calls' return values are dropped, and the caller sees their work only
        /// through the shared list.
        /// </summary>
        public List<WayPoint> GetShortPathFormAToB(WayPoint a, WayPoint b, List<WayPoint> ignoredPoints,
            List<WayPoint> correctPathPoints)
        {
            // Seeds the route with the start point on the outermost call; recursive calls arrive
            // with a list that already holds at least one point.
            if (correctPathPoints.Count == 0)
            {
                correctPathPoints.Add(a);
            }

            var allPoints = FindAllPointsInPaths(a, paths.paths);
            var alowedPoints = FindAllAlowedPoints(allPoints, ignoredPoints, correctPathPoints);
            // On a dead end, a is marked as ignored, its weight is cleared and it is removed from
            // the route, and the search goes on from the point before it. A dead end at the start
            // point means there is no route.
            if (alowedPoints.Count == 0 && correctPathPoints.Count > 1)
            {
                ignoredPoints.Add(a);
                a.weight = 0;
                correctPathPoints.Remove(a);
                GetShortPathFormAToB(correctPathPoints[correctPathPoints.Count - 1], b, ignoredPoints,
                    correctPathPoints);
            }
            else if (alowedPoints.Count == 0 && correctPathPoints.Count == 1)
            {
                // No exception is raised: the caller receives the one-point list, and weights set
                // during the search are left in place.
                Debug.LogError("Путо от точки A До точки B построить невозможно!!!");
            }
            else
            {
                // A neighbour that is b itself ends the search at once, even if another neighbour
                // would weigh less; every WayPoint weight in the scene is then cleared for the
                // next search.
                if (alowedPoints.Contains(b))
                {
                    correctPathPoints.Add(b);
                    ResetWeight();
                    return correctPathPoints;
                }

                // Example: neighbours X at 10 units from b and Y at 4 units get those weights, and
                // Y is appended. A weight already set is kept, so a point keeps the distance to
                // the b of the search that first weighed it until ResetWeight runs.
                FindWeight(alowedPoints, b);
                var theShortPointFromB = FindPointWithLowerestWeight(alowedPoints);
                correctPathPoints.Add(theShortPointFromB);
                // Each step adds one level of recursion, so the depth grows with the route length
                // plus the number of backtracks.
                GetShortPathFormAToB(correctPathPoints[correctPathPoints.Count - 1], b, ignoredPoints,
                    correctPathPoints);
            }

            return correctPathPoints;
        }

        [ContextMenu("Reset weight")]
        public void ResetWeight()
        {
            var points = FindObjectsOfType<WayPoint>();
            foreach (var point in points)
            {
                point.weight = 0;
            }
        }

        /// <summary>
        /// The strict comparison keeps the first of several equal weights. The list must not be
        /// empty, and the caller meets that by handling the zero-neighbour case first.
        /// </summary>
        public WayPoint FindPointWithLowerestWeight(List<WayPoint> allWaypoints)
        {
            WayPoint point = allWaypoints[0];
            foreach (var item in allWaypoints)
            {
                if (point.weight > item.weight)
                {
                    point = item;
                }
            }

            return point;
        }

        /// <summary>
        /// A weight of 0 marks a point as not yet measured, so a point lying exactly at b is
        /// measured again on every call and again gets 0.
        /// </summary>
        public void FindWeight(List<WayPoint> waypoints, WayPoint b)
        {
            foreach (var item in waypoints)
            {
                if (item.weight == 0)
                {
                    item.weight = Vector3.Distance(item.transform.position, b.transform.position);
                }
            }
        }

        /// <summary>
        /// Sums the lengths of consecutive segments; with fewer than two points the result is 0.
        /// </summary>
        public float GetDistanceBeatweanAllPoints(List<WayPoint> allPoints)
        {
            float distance = 0;
            for (int i = 0; i < allPoints.Count - 1; i++)
            {
                distance += Vector3.Distance(allPoints[i].transform.position, allPoints[i + 1].transform.position);
            }

            return distance;
        }

        /// <summary>
        /// Keeps each point that appears in neither list; the work grows with the number of points
        /// times the length of both lists.
        /// </summary>
        public List<WayPoint> FindAllAlowedPoints(List<WayPoint> allPoints, List<WayPoint> ignoredPoints,
            List<WayPoint> correctPoints)
        {
            List<WayPoint> alowedPoints = new List<WayPoint>();
            foreach (var point in allPoints)
            {
                bool notAlowed = false;
                foreach (var ignoPoint in ignoredPoints)
                {
                    if (point.Equals(ignoPoint))
                    {
                        notAlowed = true;
                        break;
                    }
                }

                foreach (var corrPoint in correctPoints)
                {
                    if (point.Equals(corrPoint))
                    {
                        notAlowed = true;
                        break;
                    }
                }

                if (notAlowed == false)
                {
                    alowedPoints.Add(point);
                }
            }

            return alowedPoints;
        }

        /// <summary>
        /// Neighbours of a are the opposite key points of the paths that touch a. If two paths join
        /// the same pair, that neighbour is added twice.
        /// </summary>
        public List<WayPoint> FindAllPointsInPaths(WayPoint a, List<Path> paths)
        {
            List<WayPoint> allPoints = new List<WayPoint>();

            foreach (var item in paths)
            {
                if (item.startKeyPoint.Equals(a))
                {
                    allPoints.Add(item.finishKeyPoint);
                }
                else if (item.finishKeyPoint.Equals(a))
                {
                    allPoints.Add(item.startKeyPoint);
                }
            }

            return allPoints;
        }

        /// <summary>
        /// Collects every path that has wp at either end and switches nothing on or off.
        /// </summary>
        public List<Path> FindPathsWithPoint(WayPoint wp)
        {
            List<Path> validPaths = new List<Path>();
            foreach (var item in paths.paths)
            {
                if (item.startKeyPoint.Equals(wp) || item.finishKeyPoint.Equals(wp))
                {
                    validPaths.Add(item);
                }
            }

            return validPaths;
        }

        /// <summary>
        /// Tries a-to-b before b-to-a for each path in map order and returns the first match. On a
        /// reverse match the Path's stored list is reversed in place, not copied, so the Path keeps
        /// that order afterwards, and a later call in the opposite direction flips it again.
        /// Returns null when no path joins the two points.
        /// </summary>
        public List<WayPoint> FindPathWithPoints(WayPoint a, WayPoint b)
        {
            foreach (var item in paths.paths)
            {
                if (a.Equals(item.startKeyPoint) && b.Equals(item.finishKeyPoint))
                {
                    item.gameObject.SetActive(true);
                    return item.waypoints;
                }

                if (b.Equals(item.startKeyPoint) && a.Equals(item.finishKeyPoint))
                {
                    item.gameObject.SetActive(true);
                    var wps = item.waypoints;
                    wps.Reverse();
                    return wps;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same matching as FindPathWithPoints but has no side effects and returns the
        /// Path itself; returns null for a null argument or when nothing matches.
        /// </summary>
        public Path FindPathWithPointsP(WayPoint a, WayPoint b)
        {
            if (a != null && b != null)
            {
                foreach (var item in paths.paths)
                {
                    if (a.Equals(item.startKeyPoint) && b.Equals(item.finishKeyPoint))
                    {
                        return item;
                    }

                    if (a.Equals(item.finishKeyPoint) && b.Equals(item.startKeyPoint))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        [ContextMenu("Reset all ceckPoints direction")]
        public void ResetCheckPointsArrays()
        {
            foreach (var path in paths.paths)
            {
                if (path.waypoints.Count != 0)
                    if (path.waypoints[0].id != 0)
                    {
                        path.waypoints.Reverse();
                        Debug.Log(path.name);
                    }
            }
        }
    }
}
