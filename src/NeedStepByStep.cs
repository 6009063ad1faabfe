using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A need of one Resource paid step by step: a boss fight paid while the mercenaries fight,
    /// a tower's upgrade paid click by click, the castle's mercenary price.
    /// </summary>
    public class NeedStepByStep : MonoBehaviour
    {
        public Sprite Resource;
        // The count one step pays for one warrior.
        public int step = 1;
        // The whole need.
        public int need_count = 10;
        // 2 while the castle takes double (SuperMercenary), else 1.
        public int static_factor = 1;

        private int paid;
        private int last_need = -1;

        /// <summary>
        /// Pays one step of step x warriors x factor x static_factor (no more than is left) and
        /// returns the progress 0..1, or -1 when the step can't be paid or nothing is left to pay.
        /// </summary>
        public float getNextStep(int warriors, int factor)
        {
            int count = Mathf.Min(step * warriors * factor * static_factor, need_count - paid);
            if (count == 0 || !CLevelController.Instance.EnoughAndConsiderPrice(new ResourceList(Resource, count)))
                return -1f;
            paid += count;
            return getRatio();
        }

        /// <summary>
        /// Forgets what was paid: the need is to be paid anew.
        /// </summary>
        public void resetNeed()
        {
            paid = 0;
        }

        public float getRatio()
        {
            return (float)paid / need_count;
        }

        /// <summary>
        /// What is left to pay.
        /// </summary>
        public ResourceList getCurrentNeed()
        {
            return new ResourceList(Resource, need_count - paid);
        }

        /// <summary>
        /// True when the need left has changed since the last call.
        /// </summary>
        public bool needIsChanged()
        {
            bool changed = last_need != need_count - paid;
            last_need = need_count - paid;
            return changed;
        }

        public void setIcons(List<SpriteRenderer> icons)
        {
            icons.ForEach(icon => icon.sprite = Resource);
        }

        /// <summary>
        /// Called for each mercenary hired at the castle: the price of the next one, the need of
        /// the castle's current stage, rises by one step.
        /// </summary>
        public void updateMercenaryPrice()
        {
            GetComponent<CUniversalObject>().config.getCurrentStage().Need.Resources.AddResource(Resource, step * static_factor);
        }
    }
}
