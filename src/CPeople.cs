using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A walker of the waypoint roads: workers, the hero and enemies. It walks its road from
    /// waypoint to waypoint at its current speed, stops before a road blocker and waits there
    /// until the blocker is gone.
    /// </summary>
    public class CPeople : MonoBehaviour
    {
        /// <summary>
        /// Base run speed, world units per second.
        /// </summary>
        public float speed = 1f;

        protected int lastRoadPoint;
        private List<int> road;
        private int road_index;
        private Vector3 road_offset;
        // Below zero until resetSpeed is called: the walker goes at its base speed.
        private float current_speed = -1f;
        private bool paused;
        private bool has_problem;
        private CUniversalObject problem;
        private bool visible = true;
        private Transform image;

        public int LastRoadPoint
        {
            get { return lastRoadPoint; }
            set { lastRoadPoint = value; }
        }

        public bool isMoving
        {
            get { return road != null && !paused && !has_problem; }
        }

        protected int home_point
        {
            get { return CUnitController.Instance.place_pos; }
        }

        protected void Start()
        {
            image = CommonIncludes.getChildGameObject(gameObject, "image").transform;
            lastRoadPoint = CWaypoins.Instance.getNearPoint(transform.position);
        }

        protected void Update()
        {
            if (has_problem)
            {
                if (!problem || !problem.isBlockingRoad())
                    problemIsSolved();
                return;
            }
            // The waypoint walked to may become blocked on the way: the road ahead is looked at
            // every frame.
            if (isMoving)
                checkRoadAhead();
            if (!isMoving)
                return;

            Vector3 target = CWaypoins.Instance.getPoint(road[road_index]).position;
            if (road_index == road.Count - 1)
                target += road_offset;
            nextDirection(target);
            float step = (current_speed < 0 ? speed : current_speed) * Time.deltaTime;
            float dist = Vector3.Distance(transform.position, target);
            if (dist > step)
            {
                transform.position += (target - transform.position) * (step / dist);
                return;
            }
            transform.position = target;
            lastRoadPoint = road[road_index];
            road_index++;
            if (road_index == road.Count)
            {
                road = null;
                Arrived();
            }
        }

        /// <summary>
        /// Reached the end of the road.
        /// </summary>
        protected virtual void Arrived()
        {
        }

        /// <summary>
        /// A blocker stands on the road ahead: stop and wait until it is gone.
        /// </summary>
        protected virtual void problemOnRoad(CUniversalObject blocker)
        {
            problem = blocker;
            has_problem = true;
        }

        /// <summary>
        /// The wait is over: go on along the road.
        /// </summary>
        protected virtual void problemIsSolved()
        {
            problem = null;
            has_problem = false;
        }

        public bool hasProblemOnRoad()
        {
            return has_problem;
        }

        /// <summary>
        /// Looks at the road ahead again (a blocker may have come up on it).
        /// </summary>
        public void searchColliders()
        {
            if (!has_problem)
                checkRoadAhead();
        }

        /// <summary>
        /// The waypoint being walked to is held by a blocker: problemOnRoad. A worker sent to the
        /// blocker itself walks up to it.
        /// </summary>
        private void checkRoadAhead()
        {
            if (road == null || road[road_index] == lastRoadPoint)
                return;
            int point = road[road_index];
            CUniversalObject blocker = CLevelController.Instance.objects_list.Find(o => o.place_pos == point && o.isBlockingRoad());
            CWorker worker = this as CWorker;
            if (blocker && !(worker && worker.getTarget() == blocker))
                problemOnRoad(blocker);
        }

        public void moveTo(int point)
        {
            moveTo(point, Vector3.zero);
        }

        /// <summary>
        /// Walks the shortest road from the last waypoint reached to point, ending offset away
        /// from it; with no road there it stands. The walker first goes back to that waypoint,
        /// unless the new road leads on to the waypoint it is walking to. A new road ends a pause.
        /// </summary>
        public void moveTo(int point, Vector3 offset)
        {
            int heading = road != null ? road[road_index] : -1;
            road = CWaypoins.Instance.getPath(lastRoadPoint, point);
            road_index = road.Count > 1 && road[1] == heading ? 1 : 0;
            if (road.Count == 0)
                road = null;
            road_offset = offset;
            paused = false;
        }

        public void goHome()
        {
            moveTo(home_point);
        }

        protected bool isInHome()
        {
            return road == null && lastRoadPoint == home_point;
        }

        /// <summary>
        /// Drops the road; the waypoint nearest the walker becomes the last one reached.
        /// </summary>
        protected void resetRoad()
        {
            road = null;
            lastRoadPoint = CWaypoins.Instance.getNearPoint(transform.position);
        }

        protected void resetSpeed(float new_speed)
        {
            current_speed = new_speed;
        }

        public void pauseMove(bool b)
        {
            paused = b;
        }

        /// <summary>
        /// Puts the walker at pos. With keep_road 0 it stands on the road anew (resetRoad); by
        /// default the road is kept, so a walker moved aside goes on from where it left it.
        /// </summary>
        public void setCurrentPosition(Vector3 pos, int keep_road = 1)
        {
            transform.position = pos;
            if (keep_road == 0)
                resetRoad();
        }

        /// <summary>
        /// Faces point: the image is mirrored to look left or right toward it; a point straight
        /// above or below keeps the side. turn_image false leaves the image as it is.
        /// </summary>
        public void nextDirection(Vector3 point, bool turn_image = true)
        {
            if (!turn_image || point.x == transform.position.x)
                return;
            Vector3 scale = image.localScale;
            scale.x = Mathf.Abs(scale.x) * (point.x < transform.position.x ? -1 : 1);
            image.localScale = scale;
        }

        /// <summary>
        /// Shows or hides every renderer of the walker; a hidden walker keeps living.
        /// </summary>
        public virtual void setVisible(bool b)
        {
            visible = b;
            CommonIncludes.setAllChildVisible(gameObject, b);
        }

        public bool isVisible()
        {
            return visible;
        }

        /// <summary>
        /// Shows or hides the child effect object of that name, if the walker has one.
        /// </summary>
        public void setEffectByName(string effect_name, bool b)
        {
            GameObject effect = CommonIncludes.getChildGameObject(gameObject, effect_name);
            if (effect)
                effect.SetActive(b);
        }
    }
}
