using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A named polyline: an enemy path or a path drawn on the map.
    /// </summary>
    public class Graf : MonoBehaviour
    {
        public string graph_name;
        public List<Vector3> points;
    }
}
