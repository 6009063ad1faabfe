using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// On a road blocker: the places, as offsets from the blocker, where walkers stopped by it
    /// wait, taken in turn.
    /// </summary>
    public class RoadBlockerPositions : MonoBehaviour
    {
        public List<Vector3> positions = new List<Vector3>();

        private int next_index;

        public Vector3 getNextPosition()
        {
            Vector3 pos = transform.position + positions[next_index];
            next_index = (next_index + 1) % positions.Count;
            return pos;
        }
    }
}
