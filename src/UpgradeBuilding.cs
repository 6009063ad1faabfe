using UnityEngine;

namespace game
{
    /// <summary>
    /// The upgrade level of a building; each built stage its CUniversalObject enters raises it.
    /// </summary>
    public class UpgradeBuilding : MonoBehaviour
    {
        // -1: not built, 0: built, above: upgraded.
        public int Upgrade = -1;

        /// <summary>
        /// Takes the building back to its first stage, the unbuilt one, whose step-by-step need
        /// starts over.
        /// </summary>
        public void breakBuilding()
        {
            Upgrade = -1;
            if (GetComponent<NeedStepByStep>()) GetComponent<NeedStepByStep>().resetNeed();
            CUniversalObject obj = GetComponent<CUniversalObject>();
            obj.NextStage = 0;
            obj.GoToNextStage();
        }
    }
}
