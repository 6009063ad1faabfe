/*
 * Component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

namespace game
{
    public class AddMercenary : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {

        }
    }
}
