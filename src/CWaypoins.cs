using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// One waypoint of the road graph. links are the waypoints a road joins it to; a road goes
    /// both ways, so it may be listed on one end only.
    /// </summary>
    [Serializable]
    public class Waypoint
    {
        public Vector3 position;
        public List<int> links = new List<int>();
        [NonSerialized]
        public int search_type;
    }

    /// <summary>
    /// The road graph of a level: waypoints and the roads between them, as the scene sets them.
    /// A waypoint held by a road blocker can be reached but not crossed.
    /// </summary>
    public class CWaypoins : MonoBehaviour
    {
        public static CWaypoins Instance { get; private set; }

        public List<Waypoint> points;

        private List<int>[] roads;

        void Awake()
        {
            Instance = this;
            roads = new List<int>[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                roads[i] = new List<int>();
            }
            for (int i = 0; i < points.Count; i++)
            {
                // Before the first search every waypoint counts as reached.
                points[i].search_type = 1;
                foreach (int j in points[i].links)
                {
                    if (!roads[i].Contains(j)) roads[i].Add(j);
                    if (!roads[j].Contains(i)) roads[j].Add(i);
                }
            }
        }

        public Waypoint getPoint(int index)
        {
            return points[index];
        }

        public int getNearPoint(Vector3 pos)
        {
            int near = 0;
            for (int i = 1; i < points.Count; i++)
            {
                if (Vector2.Distance(pos, points[i].position) < Vector2.Distance(pos, points[near].position))
                    near = i;
            }
            return near;
        }

        /// <summary>
        /// The shortest road from one waypoint to the other, both ends in; empty when no road
        /// joins them. Blockers are not looked at.
        /// </summary>
        public List<int> getPath(int from, int to)
        {
            int n = points.Count;
            float[] dist = new float[n];
            int[] prev = new int[n];
            bool[] done = new bool[n];
            for (int i = 0; i < n; i++)
            {
                dist[i] = float.MaxValue;
                prev[i] = -1;
            }
            dist[from] = 0;
            while (true)
            {
                int u = -1;
                for (int i = 0; i < n; i++)
                {
                    if (!done[i] && dist[i] < float.MaxValue && (u < 0 || dist[i] < dist[u]))
                        u = i;
                }
                if (u < 0 || u == to)
                    break;
                done[u] = true;
                foreach (int v in roads[u])
                {
                    float d = dist[u] + Vector3.Distance(points[u].position, points[v].position);
                    if (d < dist[v])
                    {
                        dist[v] = d;
                        prev[v] = u;
                    }
                }
            }
            List<int> path = new List<int>();
            if (dist[to] == float.MaxValue)
                return path;
            for (int p = to; p >= 0; p = prev[p])
            {
                path.Insert(0, p);
            }
            return path;
        }

        /// <summary>
        /// The index in path of the first waypoint a road blocker holds, -1 if none.
        /// </summary>
        public int isRoadDangerIndex(List<int> path)
        {
            return path.FindIndex(isBlocked);
        }

        /// <summary>
        /// A dead end: one road only. -1 (no place) is not a leaf.
        /// </summary>
        public bool IsLeaf(int index)
        {
            return index >= 0 && roads[index].Count == 1;
        }

        /// <summary>
        /// Sets search_type 1 on every waypoint reached from start without crossing a blocker (a
        /// blocker's own waypoint is reached), 0 on the others.
        /// </summary>
        public void MarkAllReachablePointFrom(int start)
        {
            foreach (Waypoint p in points)
            {
                p.search_type = 0;
            }
            Queue<int> queue = new Queue<int>();
            points[start].search_type = 1;
            queue.Enqueue(start);
            while (queue.Count > 0)
            {
                int u = queue.Dequeue();
                if (u != start && isBlocked(u))
                    continue;
                foreach (int v in roads[u])
                {
                    if (points[v].search_type == 0)
                    {
                        points[v].search_type = 1;
                        queue.Enqueue(v);
                    }
                }
            }
        }

        /// <summary>
        /// A random waypoint of the last search that no object stands on.
        /// </summary>
        public int getRandomFreePoint()
        {
            List<int> free = new List<int>();
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].search_type > 0 && !CLevelController.Instance.objects_list.Exists(o => o.place_pos == i))
                    free.Add(i);
            }
            return free[UnityEngine.Random.Range(0, free.Count)];
        }

        private bool isBlocked(int index)
        {
            return CLevelController.Instance.objects_list.Exists(o => o.place_pos == index && o.isBlockingRoad());
        }
    }
}
