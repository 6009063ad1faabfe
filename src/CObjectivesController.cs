using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// The objectives panel: a row (icon and "ready/needed" text) for each objective of
    /// CLevelConfig. The level is complete once every objective is met.
    /// </summary>
    public class CObjectivesController : MonoBehaviour
    {
        public List<Image> objective_icons;
        public List<Text> objective_texts;

        void Start()
        {
            List<CObective> objectives = CLevelConfig.Instance.objectives;
            for (int i = 0; i < objective_texts.Count; i++)
            {
                objective_icons[i].gameObject.SetActive(i < objectives.Count);
                objective_texts[i].gameObject.SetActive(i < objectives.Count);
                if (i < objectives.Count)
                    objective_icons[i].sprite = objectives[i].icon;
            }
            // Counted a frame later, once the level controller has collected the objects.
            StartCoroutine(CommonIncludes.doAfterSeconds(0, () =>
            {
                for (int i = 0; i < objectives.Count; i++)
                    showObjective(i);
            }));
        }

        int showObjective(int i)
        {
            CObective objective = CLevelConfig.Instance.objectives[i];
            int ready = CLevelController.Instance.getObjectCount(objective.object_name, objective.stage);
            objective_texts[i].text = Mathf.Min(ready, objective.count) + "/" + objective.count;
            return ready;
        }

        /// <summary>
        /// Called when an object named object_name changed its stage: refreshes its rows and
        /// completes the level when every objective is met.
        /// </summary>
        public void UpdateReadyInfo(string object_name)
        {
            List<CObective> objectives = CLevelConfig.Instance.objectives;
            bool all_ready = true;
            for (int i = 0; i < objectives.Count; i++)
            {
                int ready = objectives[i].object_name == object_name
                    ? showObjective(i)
                    : CLevelController.Instance.getObjectCount(objectives[i].object_name, objectives[i].stage);
                all_ready &= ready >= objectives[i].count;
            }
            if (all_ready)
                CLevelController.Instance.setLevelComplete();
        }
    }
}
