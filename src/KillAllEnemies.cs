/*
 * Passes enableAltar straight to the enemy controller's killAll call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class KillAllEnemies : MonoBehaviour
    {
        public void enableAltar()
        {
            CEnemyController.Instance.killAll();
        }
    }
}
