using UnityEngine;

namespace game
{
    /// <summary>
    /// The level's hit circle effect; the level controller only keeps a reference to it.
    /// </summary>
    public class HitCircle : MonoBehaviour
    {
    }
}
