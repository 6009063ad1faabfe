/*
 * Boosts fighting units while enabled. Every unit of the warrior prefab's type that has a
 * FightingWeapon gets 1000 damage, the hero does too, and the castle's NeedStepByStep static
 * factor doubles. Disabling restores the prefab's damage, a hero damage of 1 and a factor of 1.
 * upgradeWarriorPower applies the same rule to a single newly added unit so it matches the current
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
    public class SuperMercenary : MonoBehaviour
    {
        public CWorker warrior_prefab;

        private bool altar_enabled;

        public void enableAltar(bool b)
        {
            altar_enabled = b;

            float new_damage = 1000;
            if (!altar_enabled)
                new_damage = warrior_prefab.GetComponent<FightingWeapon>() ? warrior_prefab.GetComponent<FightingWeapon>().damage : 0.5f;

            StartCoroutine(CommonIncludes.doAfterSeconds(0.1f, () => {
                // The delayed code reads the altar_enabled field when it runs, not the b of this
                // call.
                List<CWorker> mercs = CUnitController.Instance.getAllWarkersByType(warrior_prefab.unit_type);
                    mercs.RemoveAll(w => w.GetComponent<FightingWeapon>() == null);
                    mercs.ForEach(w => w.GetComponent<FightingWeapon>().damage = new_damage);

                //так как герой рассматривается в отдельном порядке то вот
                CUnitController.Instance.getWorkerByType(E_PEOPLE_TYPE.E_HERO).GetComponent<FightingWeapon>().damage
                                    = altar_enabled ? new_damage : 1;

                //Замок сжирает в два раза больше ресурсов
                CUniversalObject castle = CLevelController.Instance.getUniObject("castle");
                if (castle)
                    castle.GetComponent<NeedStepByStep>().static_factor = altar_enabled ? 2 : 1;
            }));
        }

        // вызывается из CUnitController::AddWorker
        public void upgradeWarriorPower(CWorker war)
        {
            float new_damage = 1000;
            if (!altar_enabled)
                new_damage = warrior_prefab.GetComponent<FightingWeapon>() ? warrior_prefab.GetComponent<FightingWeapon>().damage : 0.5f;

            // Units of other types, or units without a FightingWeapon, are left unchanged.
            if (war.unit_type == warrior_prefab.unit_type
                && war.GetComponent<FightingWeapon>())
            {
                war.GetComponent<FightingWeapon>().damage = new_damage;
            }
        }
    }
}
