/*
 * Runs one step of a chained tutorial. Once enabled, an entry counts unpaused time and waits until
 * its start conditions hold. It then shows its text in the level's tutorial panel with its arrows,
 * restarts the timer and waits for its end conditions or for setComplete. After that it
 * deactivates itself, clears the panel and enables the next entry. Start and end each combine a
 * resource check, a minimum time and an optional object stage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class TutorialEntry : MonoBehaviour
    {

        [Header("Text")]

        public string text;
        public bool right_panel = true;

        [Header("Need to start")]

        public ResourceList start_resource;
        public float start_time;
        public CUniversalObject start_object; //ждить определенной стадии
        public string start_object_stage_name = string.Empty; //ждить определенной стадии

        [Header("Need to end")]

        public ResourceList end_resource;
        public float end_time;
        public CUniversalObject end_object; //ждить определенной стадии
        public string end_object_stage_name = string.Empty; //ждить определенной стадии

        [Header("Dynamic arrow")]


        public GameObject dynamic_arrow_target;

        [Header("Next entry")]

        public TutorialEntry next;


        //вспомоготельные
        private float timer;
        /// <summary>
        /// False while waiting to start. True once the start conditions have held, whether or not
        /// the hint was displayed.
        /// </summary>
        private bool started_show;
        private Vector3 panel_position;
        /// <summary>
        /// Set by setComplete to force completion regardless of the end conditions.
        /// </summary>
        private bool stop_show;


        void Start()
        {
            // The entry is moved onto its arrow target here and again every unpaused frame.
            if (dynamic_arrow_target)
            {
                transform.position = dynamic_arrow_target.transform.position;
            }

            GameObject panel = CommonIncludes.getChildGameObject(gameObject, "panel");
            if (panel != null)
            {
                // The panel sprite stays hidden; only its position is kept, as the place for the
                // tutorial text. Without a panel, the entry's own position is used.
                panel.GetComponent<SpriteRenderer>().enabled = false;
                panel_position = panel.transform.position;
            }
            else
                panel_position = transform.position;

            showArrows(false);
        }

        /// <summary>
        /// Restarts the entry from the waiting-to-start state.
        /// </summary>
        public void enableEntry()
        {
            gameObject.SetActive(true);
            timer = 0.0f;
            started_show = false;
        }

        private bool isReadyToStart()
        {
            if (!CLevelController.Instance.EnoughResources(start_resource)) //проверяем ресурсы
                return false;
            if (timer < start_time)
                return false;

            // When a start object has a current stage, the entry waits for that stage's name. An
            // empty name keeps it waiting as long as the stage exists, and a null stage skips the
            // check.
            if (start_object && start_object.config.getCurrentStage() != null) //проверяем стадию
            {
                if (start_object_stage_name == string.Empty)
                    return false;
                if (start_object.config.getCurrentStage().StageName != start_object_stage_name)
                    return false;
            }

            return true;
        }

        private bool isComplete()
        {
            if (stop_show)
                return true;

            if (!CLevelController.Instance.EnoughResources(end_resource)) //проверяем ресурсы
                return false;
            // The timer was zeroed when the hint appeared, so end_time counts from that moment:
            // with end_time 3 the entry completes no sooner than three seconds after showing.
            if (timer < end_time)
                return false;

            if (end_object && end_object.config.getCurrentStage() != null) //проверяем стадию
            {
                if (end_object_stage_name == string.Empty)
                    return false;
                    
                if (end_object.config.getCurrentStage().StageName != end_object_stage_name)
                    return false;
            }

            return true;
        }

        void Update()
        {
            // While the game is paused nothing advances, the timer included.
            if (CLevelController.Instance.game_pause)
                return;

            if (dynamic_arrow_target)
            {
                transform.position = dynamic_arrow_target.transform.position;
            }

            timer += Time.deltaTime;

            if (started_show)
            {
                if (isComplete())
                {
                    gameObject.SetActive(false);
                    // The same empty call that setInvisible makes, with no text and no delegate.
                    CLevelController.Instance.showTutorial(string.Empty, new Vector3(0, 0, 0), null);

                    if (next)
                        next.enableEntry();
                }
            }
            else
            {
                if (isReadyToStart())
                {
                    timer = 0.0f;
                    started_show = true;
                    // When the isShowHint profile property is zero, the hint and arrows are not
                    // shown. started_show is still set, so the chain moves on through its end
                    // conditions without showing anything.
                    if (CProfileManager.getProperty("isShowHint") != 0)
                    {
                        showArrows(true);
                        CLevelController.Instance.showTutorial(text, panel_position, new TutorialDelegate(setInvisible));
                    }
                }
            }

        }

        /// <summary>
        /// Ignored until the entry has started showing, so an early call does not skip the entry.
        /// </summary>
        public void setComplete()
        {
            if (started_show)
                stop_show = true;
        }

        private void showArrows(bool b)
        {
            // Inactive children are included so that hidden arrows can be turned back on. Every
            // child with a SpriteRenderer is toggled, the panel among them.
            SpriteRenderer[] sprites = transform.GetComponentsInChildren<SpriteRenderer>(true);

            foreach (SpriteRenderer sp in sprites)
                sp.gameObject.SetActive(b);
        }

        // вызывается на нажатии на окно подсказки
		public void setInvisible()
		{
			// Sets the level's block_object_click flag, hides the arrows and clears the panel. The
			// entry stays in its shown state, so completion is still decided in Update.
			CLevelController.Instance.block_object_click = true;
			showArrows(false);
			CLevelController.Instance.showTutorial(string.Empty, new Vector3(0, 0, 0), null);
		}
    }
}
