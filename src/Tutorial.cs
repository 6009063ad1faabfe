/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class Tutorial : MonoBehaviour
    {
        void Start() 
        {
			
        }

        void Update() 
        {
            
        }
    }
}
