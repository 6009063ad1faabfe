using UnityEngine;

namespace game
{
    /// <summary>
    /// The guide of the in-game menu (collector builds); first_load_level is the level it was
    /// opened from.
    /// </summary>
    public class GuideScene : MonoBehaviour
    {
        public int first_load_level;
    }
}
