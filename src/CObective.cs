using System;
using UnityEngine;

namespace game
{
    /// <summary>
    /// One goal of a level: count objects named object_name standing in stage number stage.
    /// </summary>
    [Serializable]
    public class CObective
    {
        public string object_name;
        public int stage;
        public int count = 1;
        public Sprite icon;
    }
}
