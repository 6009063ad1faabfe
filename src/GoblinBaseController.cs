using UnityEngine;

namespace game
{
    public class GoblinBaseController : MonoBehaviour
    {
        // What setting the goblins free costs.
        public float freedom_price;
    }
}
