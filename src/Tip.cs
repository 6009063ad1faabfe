using UnityEngine;

namespace game
{
    /// <summary>
    /// A hint on the level results panel.
    /// </summary>
    public class Tip : MonoBehaviour
    {
    }
}
