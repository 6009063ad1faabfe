/*
 * Runs one level of the game: CLevelController owns the player's resource stockpile, the level's
 * objects and the pause, menu, tutorial and end-of-level UI. CLevelTiming counts play time, drains
 * the gold, silver and bronze medal bars and cycles day and night. CLevelResult scores the
 * finished level and writes best times, medals and totals to the profile, and CLevelsConfig is a
 * singleton that survives scene loads and maps a level number to its gold time. Resources enter
 * through AddResource or AddHidenResources, which update both the spendable stockpile and the
 * level-wide tally before refreshing the counters. Completion runs setLevelComplete, then
 * showLevelResultPanel after fireworks and the end dialog, then CLevelResult.show, which reads
 * CLevelTiming's timer and medal, and CLevelTiming.Update halts whenever game_pause is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace game
{

    /// <summary>
    /// Per-level singleton set in Awake; other components reach it through Instance, and
    /// CLevelResult reads all_level_resource and buildings_built from it.
    /// </summary>
    public class CLevelController : MonoBehaviour
    {
        public static CLevelController Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Spendable stockpile: the Add methods add to it and EnoughAndConsiderPrice deducts from
        /// it.
        /// </summary>
        public ResourceList resource
        {
            get;
            private set;
        }

        /// <summary>
        /// Running tally of everything gained this level; the Add methods add to it and nothing
        /// here subtracts from it, so it feeds the score in CLevelResult.show.
        /// </summary>
        public ResourceList all_level_resource
        {
            get;
            private set;
        }

        #region Objects
        public List<CUniversalObject> objects_list { get; private set; }
        /// <summary>
        /// Invoked by updateResourceStrings after every stockpile change.
        /// </summary>
        public UnityEngine.Events.UnityEvent OnResourceCountChange;
        /// <summary>
        /// Invoked at the start of each ChangeDanger call, even when the reachability update is
        /// skipped.
        /// </summary>
        public UnityEngine.Events.UnityEvent OnRoadDangerChange;
        #endregion

        #region Text References
        public CBubble Bubble;

        public HitCircle hit_circle;

        /// <summary>
        /// Indexed in step with ResourceList.BaseResources, so it needs at least as many entries.
        /// </summary>
        public List<Text> resource_text;

        public Text level_number_text;

        public CIncomeText IncomeTextPrefrab;
        public Transform incomParent;
        #endregion

        public int buildings_built
        { get; private set; }

        /// <summary>
        /// Flat amount per resource type that UseAllIncomeResourcesBonus adds after the percentage.
        /// </summary>
        private ResourceList bonus_income_resource;
        /// <summary>
        /// Percentage per resource type, applied before the flat bonus.
        /// </summary>
        private ResourceList bonus_income_resource_percent;
        /// <summary>
        /// Cleared in every LateUpdate, so a value set during a frame lasts only until that frame
        /// ends.
        /// </summary>
        public bool block_object_click;

        private GameObject level_results_panel;
        private GameObject in_game_menu_panel;
        private GameObject tutorial_panel;
        /// <summary>
        /// Guards setLevelComplete against running twice and keeps isUIPanelVisible true once the
        /// level has ended.
        /// </summary>
        private bool is_level_complete;

        /// <summary>
        /// Delay before the result panel when fireworks exist; Start replaces it with the level
        /// config value.
        /// </summary>
        private float firework_timer = 3f;

        /// <summary>
        /// Also read by CLevelTiming.Update, which stops all its timers while this is true.
        /// </summary>
        public bool game_pause;

        public Sprite[] BaseResources;

        public AudioClip add_resource_clip;
        public AudioClip end_level_clip;

        private AudioSource audioSource;

        #region COBJECTIVESCONTROLLER
        private CObjectivesController objectivesController;
        #endregion

        /// <summary>
        /// Publishes BaseResources to the static ResourceList field and creates the empty lists
        /// here, so they exist when other components' Start methods call into Instance.
        /// </summary>
        void Awake()
        {
            print("LEVEL CONTR AWAKE");
            ResourceList.BaseResources = BaseResources;
            resource = new ResourceList();
            objects_list = new List<CUniversalObject>();

            Instance = this;

            bonus_income_resource = new ResourceList();
            bonus_income_resource_percent = new ResourceList();
            all_level_resource = new ResourceList();

            audioSource = gameObject.GetComponent<AudioSource>();

            Bubble = gameObject.GetComponent<CBubble>();

            hit_circle = gameObject.GetComponent<HitCircle>();
        }

        // Use this for initialization
        void Start()
        {
            // The unit controller is told the level began before objects are collected, because
            // addAllObjects ends in ChangeDanger, which reads CUnitController.Instance.place_pos.
            CUnitController.Instance.LevelStart();

            // Seeds the stockpile with the config's start resources; these go to resource only and
            // not to all_level_resource, so they do not count toward the score.
            resource.AddResourceList(CLevelConfig.Instance.start_resorce);
            firework_timer = CLevelConfig.Instance.firework_timer;

            updateResourceStrings();

            addAllObjects();

            if (level_number_text && TextReplaceController.instance)
            {
                // Only the last two digits are shown, and above 100 a suffix marks the range: 42
                // shows 42, 205 shows 5(A) and 1005 shows 5(B).
                int level = GameController.Current_level_number;
                string level_number = (level % 100).ToString();
                if (level > 100)
                {
                    level_number += level > 1000 ? "(B)" : "(A)";
                }
                level_number_text.text = TextReplaceController.getTextWithParameter<string>("Level", level_number);
            }

            level_results_panel = CommonIncludes.getChildGameObject(gameObject, "level_result_panel");
            in_game_menu_panel = CommonIncludes.getChildGameObject(gameObject, "in_game_menu");
            tutorial_panel = CommonIncludes.getChildGameObject(gameObject, "tutorial_panel");

            // Outside collector mode the guide button is hidden; in collector mode the guide scene
            // is told which level was loaded first.
            if (!GameController.isCollectorMode)
            {
                CommonIncludes.getChildGameObject(in_game_menu_panel, "guide_button").SetActive(false);
            }
            else
            {
                in_game_menu_panel.GetComponentInChildren<GuideScene>(true).first_load_level = GameController.Current_level_number;
            }

            CSoundManager.SetAllSoundVolume();
            CInGameBonus.enableBonuses();

            #region OBJECTIVESCONTROLLER
            objectivesController = gameObject.GetComponent<CObjectivesController>();
            #endregion
			// Screens narrower than 16:9 (about 1.778) shrink the objectives and resource panels
			// to 80% and move the objectives panel.
			if (Camera.main.aspect < 1.77f)
            {
                RectTransform r = CommonIncludes.getChildGameObject(gameObject, "objectives_panel").GetComponent<RectTransform>();
                r.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                r.anchoredPosition = new Vector2(-152.2f, -58.8f);

                r = CommonIncludes.getChildGameObject(gameObject, "resource_panel").GetComponent<RectTransform>();
                r.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            }
        }

        void LateUpdate()
        {
            // LateUpdate runs after every Update, so clearing here ends any click block that the
            // current frame's handlers set.
            block_object_click = false;
            // Escape opens the menu only while the level is not paused, so it does nothing after
            // the level completes.
            if (Input.GetKeyUp(KeyCode.Escape) && !game_pause)
            {
                showInGameMenu(true);
            }
        }

        /// <summary>
        /// Spawns one floating income label under incomParent and runs its show coroutine on this
        /// controller.
        /// </summary>
        public void showIncomeText(Sprite resSprite, int count, Vector3 pos, bool isQueue, string prefix_text = "")
        {
            var item = Instantiate<CIncomeText>(IncomeTextPrefrab);
            item.transform.SetParent(incomParent);
            StartCoroutine(item.show(count, resSprite, pos, isQueue, prefix_text));
        }

        /// <summary>
        /// Grants 20 to 45, in steps of 5, of one random base resource; for example Range(0, 6)
        /// returning 3 gives 3 * 5 + 20 = 35. It indexes BaseResources at 0 to 3, so that array
        /// needs at least four entries, and it plays no sound and skips the isNeedShow check.
        /// </summary>
        public void AddRandomRes(Vector3 pos)
        {
            int[] res = { 0, 1, 2, 3 };
            // The upper bound of the int Random.Range is exclusive, so rand is 0, 1, 2 or 3.
            int rand = UnityEngine.Random.Range(0, res.Length);
            int rand_p = UnityEngine.Random.Range(0, 6) * 5 + 20;

            Sprite inc_res = ResourceList.BaseResources[res[rand]];
            resource.AddResource(inc_res, rand_p);
            all_level_resource.AddResource(inc_res, rand_p);
            updateResourceStrings();
            var item = Instantiate<CIncomeText>(IncomeTextPrefrab);
            item.transform.SetParent(incomParent);
            StartCoroutine(item.show(rand_p, inc_res, pos, false, string.Empty));
        }

        /// <summary>
        /// Uses the default position: the three-argument overload replaces a position whose x is
        /// NaN with the unit controller's income_position.
        /// </summary>
        public void AddResource(ResourceList res)
        {
            AddResource(res, CommonIncludes.NanVector3, string.Empty);
        }
        /// <summary>
        /// Wraps a single sprite and count in a new list and shows it like any other income.
        /// </summary>
        public void AddResources(Sprite _sprite, int _count)
        {
            ResourceList res = new ResourceList();
            res.AddResource(_sprite, _count);
            AddResource(res);
        }

        /// <summary>
        /// Plays the add sound once per call, whatever the list holds.
        /// </summary>
        public void AddResource(ResourceList res, Vector3 pos, string prefix_text = "")
        {
            CSoundManager.StartSound(this, audioSource, LevelSounds.Instance.add_resource, 0f);
            // First pass updates the stockpile; the second pass below runs after
            // updateResourceStrings so the animation and income text see the new totals. Resources
            // that isNeedShow rejects are skipped here.
            foreach (var item in res)
            {
                if (!ResourceList.isNeedShow(item.Key))
                    continue;
                resource.AddResource(item.Key, item.Value);
                all_level_resource.AddResource(item.Key, item.Value);
            }

            updateResourceStrings();

            if (float.IsNaN(pos.x))
            {
                pos = CUnitController.Instance.income_position;
            }

            foreach (var item in res)
            {
                if (!ResourceList.isNeedShow(item.Key))
                    continue;

                // Shown non-base resources update the inventory UI instead of a counter and get no
                // floating text.
                if (!ResourceList.isBase(item.Key))
                {
                    CUIinventory.ChangeInventoryObject(item.Key, item.Value);
                    continue;
                }

                // Restarts the add_res animation on the counter at this resource's base index.
                resource_text[ResourceList.getBaseIndex(item.Key)].GetComponent<Animator>().Play("add_res", -1);

                showIncomeText(item.Key, item.Value, pos, false, prefix_text);
            }

        }
        /// <summary>
        /// Adds with no sound, animation or floating text; the counters are still refreshed.
        /// </summary>
        public void AddHidenResources(ResourceList res, bool all_types = false)
        {
            foreach (var item in res)
            {
                // By default only resources that isNeedShow rejects are added silently; all_types
                // adds every entry.
                if (ResourceList.isNeedShow(item.Key) && !all_types)
                    continue;

                resource.AddResource(item.Key, item.Value);
                all_level_resource.AddResource(item.Key, item.Value);
            }

            updateResourceStrings();
        }
        /// <summary>
        /// Single-sprite form; because all_types is false, a sprite that isNeedShow accepts is
        /// skipped and nothing is added.
        /// </summary>
        public void AddHidenResources(Sprite _sprite, int _count = 1)
        {
            ResourceList res = new ResourceList();
            res.AddResource(_sprite, _count);
            AddHidenResources(res, false);
        }

        /// <summary>
        /// Writes each base resource count into its matching text, then fires OnResourceCountChange
        /// so listeners see the updated stockpile.
        /// </summary>
        private void updateResourceStrings()
        {
            for (int i = 0; i < ResourceList.BaseResources.Length; i++)
            {
                resource_text[i].text = resource[ResourceList.BaseResources[i]].ToString();
            }
            OnResourceCountChange.Invoke();
        }

        /// <summary>
        /// Collects every active CUniversalObject in the scene into objects_list, starts each one,
        /// then computes reachability for all of them.
        /// </summary>
        public void addAllObjects()
        {
            objects_list.AddRange(FindObjectsOfType<CUniversalObject>());

            foreach (var item in objects_list)
            {
                item.LevelStart();
            }

            ChangeDanger(-1);
        }

        /// <summary>
        /// When place_pos is a leaf waypoint, only the event fires. Otherwise reachability is
        /// recomputed from the unit's current position, not from place_pos, and each object's
        /// marker is shown when its point's search_type is positive.
        /// </summary>
        public void ChangeDanger(int place_pos = -1)
        {
            OnRoadDangerChange.Invoke();

            if (CWaypoins.Instance.IsLeaf(place_pos))
                return;

            CWaypoins.Instance.MarkAllReachablePointFrom(CUnitController.Instance.place_pos);

            foreach (var item in objects_list)
            {
                int type = CWaypoins.Instance.getPoint(item.place_pos).search_type;
                item.SetReachableMarkActiv(type > 0);
            }
        }

        #region OBJECTIVESCONTROLLER
        /// <summary>
        /// Tells the objectives controller, found in Start, that an object with this name changed
        /// stage.
        /// </summary>
        public void changeStage(CUniversalObject _obj)
        {
            objectivesController.UpdateReadyInfo(_obj.Name);
        }
        #endregion

        /// <summary>
        /// Counts objects whose name matches exactly and whose config is at the given stage;
        /// returns 0 when none match.
        /// </summary>
        public int getObjectCount(string _name, int _stage)
        {
            int result = 0;

            foreach (var item in objects_list)
            {
                if (item.Name == _name && item.config.current_stage == _stage)
                    result++;
            }

            return result;
        }

        /// <summary>
        /// Returns the first object at that waypoint, or null when there is none.
        /// </summary>
        public CUniversalObject getUniObject(int place_pos)
        {
            return objects_list.Find((item) => { return item.place_pos == place_pos; });
        }
        public CUniversalObject getUniObject(string _name)
        {
            return objects_list.Find((item) => { return item.Name == _name; });
        }
        /// <summary>
        /// With contains_this_name the match is a substring test, so a partial name matches every
        /// object whose Name includes it; otherwise names must be equal. Returns an empty list when
        /// nothing matches.
        /// </summary>
        public List<CUniversalObject> getUniObjects(string _name, bool contains_this_name = false)
        {
            return new List<CUniversalObject>(objects_list.FindAll((item) =>
            {
                return contains_this_name ? item.Name.Contains(_name) : item.Name == _name;
            }));
        }

        /// <summary>
        /// Returns 0 for a sprite that was never added instead of indexing a missing key.
        /// </summary>
        public int getInventoryObjectCount(Sprite _sprite)
        {
            if (!resource.ContainsKey(_sprite))
                return 0;
            return resource[_sprite];
        }

        /// <summary>
        /// True while the results panel, a CDialog dialog or the in-game menu is open, or once the
        /// level is complete; the dialog check is skipped when no CDialog is attached.
        /// </summary>
        public bool isUIPanelVisible()
        {
            bool dialog = false;
            if (gameObject.GetComponent<CDialog>())
            {
                dialog = gameObject.GetComponent<CDialog>().dialog_panel.activeSelf;
            }

            return level_results_panel.activeSelf | dialog | is_level_complete | in_game_menu_panel.activeSelf;
        }

        /// <summary>
        /// The name RestartScene reloads the active scene; any other name is loaded as given.
        /// </summary>
        public void moveToScene(string scene_name)
        {
            if (scene_name == "RestartScene")
            {
                CSceneManager.Instance.moveToScene(SceneManager.GetActiveScene().name, false);
            }
            else
            {
                CSceneManager.Instance.moveToScene(scene_name, false);
            }
        }

        /// <summary>
        /// Opening the menu hides the darkness overlay, pauses sounds and sets timeScale to 0.
        /// Closing sets timeScale to 1, whatever it was before.
        /// </summary>
        public void showInGameMenu(bool b)
        {
            GameObject g = transform.Find("darkness").gameObject;
            if (g)
            {
                g.SetActive(!b);
            }
            in_game_menu_panel.SetActive(b);
            CSoundManager.SetAllSoundPause(b);
            Time.timeScale = (b ? 0 : 1);
        }

        /// <summary>
        /// The title comes from the key next_scene plus Message. Listeners are cleared before
        /// adding, so reopening the panel does not stack handlers for earlier targets.
        /// </summary>
        public void showSimplePanel(string next_scene)
        {
            GameObject panel = CommonIncludes.getChildGameObject(in_game_menu_panel, "simple_panel");
            CommonIncludes.getChildGameObject(panel, "title").GetComponent<Text>().text = TextReplaceController.getTextByKey(next_scene + "Message");
            panel.SetActive(true);
            CSoundManager.buttonClick(null);
            CommonIncludes.getChildGameObject(panel, "yes_button").GetComponent<Button>().onClick.RemoveAllListeners();
            CommonIncludes.getChildGameObject(panel, "yes_button").GetComponent<Button>().onClick.AddListener(() =>
            {
                moveToScene(next_scene);
            });
        }

        /// <summary>
        /// An empty key hides the panel and returns; otherwise the panel moves to pos, keeping its
        /// own z, and shows the localized text.
        /// </summary>
        public void showTutorial(string text, Vector3 pos, TutorialDelegate click_delegate = null)
        {
            if (text == string.Empty)
            {
                tutorial_panel.SetActive(false);
                return;
            }

            CSoundManager.StartSound(this, audioSource, LevelSounds.Instance.show_panel, 0f);
            pos.z = tutorial_panel.transform.position.z;

            tutorial_panel.transform.position = pos;
            tutorial_panel.GetComponentInChildren<Text>(true).text = TextReplaceController.getTextByKey(text);
            tutorial_panel.SetActive(true);

            // Width is reset to 500, then cut by any overflow past half this canvas's width. For
            // example, a half-width of 960 and an anchored x of 700 give 1200, so the width
            // becomes 500 - 240 = 260.
            var scr_size = GetComponent<RectTransform>().sizeDelta.x / 2;
            var rect = tutorial_panel.GetComponent<RectTransform>();
            float panel_x = rect.anchoredPosition.x + 500;
            rect.sizeDelta = new Vector2(500, 0);

            if (panel_x > scr_size)
            {
                rect.sizeDelta -= new Vector2(panel_x - scr_size, 0);
            }

            // Without a delegate, the button keeps whatever listener an earlier call set.
            if (click_delegate != null)
            {
                tutorial_panel.GetComponent<Button>().onClick.RemoveAllListeners();
                tutorial_panel.GetComponent<Button>().onClick.AddListener(() =>
                {
                    click_delegate();
                });
            }
        }

        /// <summary>
        /// Runs once. It pauses the game, which stops CLevelTiming's clock and medal, starts the
        /// dance and end sound, and hides the animators under darkness. It then schedules the
        /// result panel after firework_timer seconds, or at once when there is no fireworks child.
        /// </summary>
        public void setLevelComplete()
        {
            if (is_level_complete)
                return;
            is_level_complete = true;
            game_pause = true;
            CUnitController.Instance.endLevelDance();

            CSoundManager.StartSound(this, audioSource, end_level_clip, 0f);
            GameObject firework = CommonIncludes.getChildGameObject(gameObject, "fireworks");

            GameObject darkness = CommonIncludes.getChildGameObject(gameObject, "darkness");
            var anims = darkness.GetComponentsInChildren<Animator>(true);
            foreach (var item in anims)
            {
                item.gameObject.SetActive(false);
            }

            if (firework)
            {
                StartCoroutine(showLevelResultPanel(firework_timer));
                firework.SetActive(true);
            }
            else
            {
                StartCoroutine(showLevelResultPanel(0));
            }
        }

        /// <summary>
        /// Needs a CDialog on this object. After the delay it shows the end dialog, waits until the
        /// dialog panel closes, waits one more second, then shows CLevelResult.
        /// </summary>
        IEnumerator showLevelResultPanel(float time)
        {
            CDialog dialog = gameObject.GetComponent<CDialog>();

            yield return new WaitForSeconds(time);
            dialog.showEndLevelDialog();

            yield return new WaitWhile(() => { return dialog.dialog_panel.activeSelf; });
            yield return new WaitForSeconds(1f);
            game_pause = true;
            level_results_panel.GetComponent<CLevelResult>().show();
        }

        public void goToMap()
        {
            CSceneManager.Instance.moveToScene("MapScene", false);
        }

        /// <summary>
        /// Delegates the comparison to ResourceList's &gt;= operator.
        /// </summary>
        public bool EnoughResources(ResourceList need)
        {
            return resource >= need;
        }

        /// <summary>
        /// False for a sprite that was never added; the default count of 1 tests for at least one.
        /// </summary>
        public bool EnoughResource(Sprite sprite, int count = 1)
        {
            if (!resource.ContainsKey(sprite))
                return false;

            return resource[sprite] >= count;
        }

        /// <summary>
        /// Checks and pays in one step. When short, it returns false and changes nothing. Otherwise
        /// it deducts from resource only, so all_level_resource keeps the gained total, and mirrors
        /// the spend in the inventory UI for shown non-base items.
        /// </summary>
        public bool EnoughAndConsiderPrice(ResourceList need)
        {
            bool result = EnoughResources(need);
            if (!result)
                return result;

            resource.RemResourceList(need);
            foreach (var item in need)
            {
                if (!ResourceList.isNeedShow(item.Key) || ResourceList.isBase(item.Key))
                    continue;
                CUIinventory.ChangeInventoryObject(item.Key, -item.Value);
            }

            updateResourceStrings();

            return result;
        }

        public void addConstructedBuilding()
        {
            buildings_built++;
        }

        /// <summary>
        /// Returns a copy, so the caller's list is untouched. The percentage applies first, then
        /// the flat bonus, in integer math: 40 of a resource with 25% and flat 3 gives 40 * 125 /
        /// 100 = 50, then 53. The flat bonus applies only to entries already above zero, and null
        /// input returns null.
        /// </summary>
        public ResourceList UseAllIncomeResourcesBonus(ResourceList incom)
        {
            if (incom == null)
                return incom;

            ResourceList copy = incom.Copy();
            foreach (var item in bonus_income_resource_percent.Keys)
            {
                if (!copy.ContainsKey(item))
                    continue;

                copy[item] = copy[item] * (bonus_income_resource_percent[item] + 100) / 100;
            }
            foreach (var item in bonus_income_resource.Keys)
            {
                if (!copy.ContainsKey(item) || copy[item] <= 0)
                    continue;

                copy[item] += bonus_income_resource[item];
            }

            return copy;
        }

        /// <summary>
        /// Same formula for one sprite: 10 with 50% and flat 2 gives 10 * 150 / 100 + 2 = 17.
        /// Unlike the list form, the flat bonus is added even when count is 0, and a null sprite
        /// returns count unchanged.
        /// </summary>
        public int UseAllIncomeResourcesBonus(Sprite res, int count)
        {
            if (res == null)
                return count;

            return count * (bonus_income_resource_percent[res] + 100) / 100 + bonus_income_resource[res];
        }

        /// <summary>
        /// Both bonus lists accumulate, so repeated calls stack; for example, adding a 20 percent
        /// bonus twice gives 40%.
        /// </summary>
        public void addBonusIncomeResource(Sprite sprite, int count)
        {
            bonus_income_resource.AddResource(sprite, count);
        }

        public void addBonusIncomeResourcePercent(Sprite sprite, int count)
        {
            bonus_income_resource_percent.AddResource(sprite, count);
        }
    }

    /// <summary>
    /// Result panel that scores the finished level, animates the total and records the outcome in
    /// the profile; show is called from showLevelResultPanel.
    /// </summary>
    public class CLevelResult : MonoBehaviour
    {
        public Text title;
        public Text total_text;
        public Text time_text;
        public Text resources_text;
        public Text buildings_text;
        public List<Image> medals;
        Tip tip;
        /// <summary>
        /// Resources gained times 5, plus the medal bonus.
        /// </summary>
        public int total_points { get; private set; }
        /// <summary>
        /// Profile values from before this result, read in show before anything is written.
        /// </summary>
        public int last_total_points { get; private set; }
        public int last_best_time { get; private set; }
        /// <summary>
        /// Set in show when the game total passes the next point threshold; read by
        /// continueButtonPress.
        /// </summary>
        private bool show_bonus_scene = false;

        void Awake()
        {
        }

        public void show()
        {

            gameObject.SetActive(true);
            // Whole minutes and zero-padded seconds, so 125.7 seconds shows as 2:05.
            int sec = (int)CLevelTiming.Instance.game_main_timer % 60;
            int min = (int)CLevelTiming.Instance.game_main_timer / 60;
            const string format = "{0}:{1:00}";
            string time_str = string.Format(format, min, sec);

            time_text.text = TextReplaceController.getTextWithParameter<string>("Time", time_str);
            resources_text.text = TextReplaceController.getTextWithParameter<int>("Resources_Collected", CLevelController.Instance.all_level_resource.summaryValues());
            buildings_text.text = TextReplaceController.getTextWithParameter<int>("Buildings_Constructed", CLevelController.Instance.buildings_built);

            // Score example: 300 collected gives 1500, plus 10000 for gold (3) or 3000 for silver
            // (2); bronze (1) adds nothing.
            total_points = CLevelController.Instance.all_level_resource.summaryValues() * 5;

            switch (CLevelTiming.Instance.medal)
            {
                case 3:
                    medals.Find((m) => { return m.name.Contains("gold"); }).enabled = true;
                    total_points += 10000;
                    break;
                case 2:
                    medals.Find((m) => { return m.name.Contains("silver"); }).enabled = true;
                    total_points += 3000;
                    break;
                case 1:
                    medals.Find((m) => { return m.name.Contains("bronze"); }).enabled = true;
                    break;
                default:
                    break;
            }


            StartCoroutine(showTotalScore(total_points));

            int level = GameController.Current_level_number;
            // Previous values are read before CInGameAwards.saveResults receives this object and
            // before any profile write below.
            last_best_time = CProfileManager.getProperty("level" + level + "_best_time");
            last_total_points = CProfileManager.getProperty("level" + level + "_last_total");
            CInGameAwards.Instance.saveResults(this);

            // The medal is stored only when it beats the saved one.
            int last_medal = CProfileManager.getProperty("level" + level + "_medal");

            if (CLevelTiming.Instance.medal > last_medal)
            {
                CProfileManager.setProperty("level" + level + "_medal", CLevelTiming.Instance.medal);
            }

            // An unset (0) medal for the next level is set to -1; an existing value is left alone.
            int next_level_medal = CProfileManager.getProperty("level" + (level + 1) + "_medal");
            if (next_level_medal == 0)
            {
                CProfileManager.setProperty("level" + (level + 1) + "_medal", -1);
            }
            // The completion count goes up by one, and the last time is stored as whole seconds.
            CProfileManager.setProperty("level" + level + "_complete_count", CProfileManager.getProperty("level" + level + "_complete_count") + 1);
            CProfileManager.setProperty("level" + level + "_last_time", (int)CLevelTiming.Instance.game_main_timer);
            // The best time is replaced when this run is faster or when none is stored (0).
            if ((last_best_time > CLevelTiming.Instance.game_main_timer)|| last_best_time == 0)
                CProfileManager.setProperty("level" + level + "_best_time", (int)CLevelTiming.Instance.game_main_timer);

            CProfileManager.setProperty("level" + level + "_last_total", total_points);
            // On a new best, full_game_total grows by the improvement: an old best of 5000 and a
            // new 8000 add 3000, and with no prior best the whole total is added.
            int best_points = CProfileManager.getProperty("level" + level + "_best_total");
            if (best_points < total_points || best_points == 0)
            {
                CProfileManager.setProperty("level" + level + "_best_total", total_points);
                
                CProfileManager.setProperty("full_game_total", CProfileManager.getProperty("full_game_total") + Mathf.Abs(best_points - total_points));
            }

            // When point_levels still has an entry at the profile's current_point_level and
            // full_game_total exceeds it, the bonus scene is queued.
            int current_point_level = CProfileManager.getProperty("current_point_level");
            if (BonusScene.point_levels.Count > current_point_level)
            {
                if (CProfileManager.getProperty("full_game_total") > BonusScene.point_levels[current_point_level])
                {
                    show_bonus_scene = true;
                }
            }

            // All the profile changes above are persisted in one save.
            CProfileManager.saveProfile();
        }

        /// <summary>
        /// Destination priority is this level's cartoon scene when showCartoonScene returns a
        /// non-empty name, then the bonus scene, then the map.
        /// </summary>
        public void continueButtonPress()
        {
            string cartoon_scene = CartoonController.showCartoonScene(GameController.Current_level_number, false);
            if (cartoon_scene != string.Empty)
            {
                CSceneManager.Instance.moveToScene(cartoon_scene, false);
                return;
            }

            if (show_bonus_scene)
            {
                CSceneManager.Instance.moveToScene("BonusScene", false);
                return;
            }
            CSceneManager.Instance.moveToScene("MapScene", false);
        }

        /// <summary>
        /// Counts up in steps of total / 25, at least 1, about 1/25 second apart. The last step can
        /// overshoot, so the exact total is written after the loop; 1010 climbs by 40 to 1040, then
        /// shows 1010. A total of 0 skips the count, and afterwards the text grows to 110% and
        /// back, each over 0.25 seconds.
        /// </summary>
        IEnumerator showTotalScore(int total)
        {
            int tmp_total = 0;
            float max_time = 1;
            const float pause_count = 25;
            string total_str = TextReplaceController.getTextByKey("Total");
            float time_step = max_time / pause_count;
            int total_step = Mathf.Max(1, total / (int)pause_count);

            while (tmp_total < total)
            {
                yield return new WaitForSeconds(time_step);
                tmp_total += total_step;
                total_text.text = total_str.Replace("#p", (tmp_total).ToString());
            }
            total_text.text = total_str.Replace("#p", (total).ToString());

            const float scale_time = 0.25f;
            float elapsed_time = 0;
            RectTransform rect = total_text.GetComponent<RectTransform>();
            Vector3 from_scale = new Vector3(1, 1, 1);
            Vector3 to_scale = new Vector3(1.1f, 1.1f, 1f);
            while (elapsed_time <= scale_time)
            {
                elapsed_time += Time.deltaTime;
                rect.localScale = Vector3.Lerp(from_scale, to_scale, elapsed_time / scale_time);
                yield return new WaitForEndOfFrame();
            }

            elapsed_time = 0;
            while (elapsed_time <= scale_time)
            {
                elapsed_time += Time.deltaTime;
                rect.localScale = Vector3.Lerp(to_scale, from_scale, elapsed_time / scale_time);
                yield return new WaitForEndOfFrame();
            }
        }

    }

    /// <summary>
    /// Level clock, medal countdown and day/night cycle; Instance is set in OnEnable, and
    /// CLevelResult reads game_main_timer and medal from it.
    /// </summary>
    public class CLevelTiming : MonoBehaviour
    {
        /// <summary>
        /// Time within the current medal stage; reset to 0 whenever a stage expires and stopped
        /// during freeze.
        /// </summary>
        private float game_current_timer;
        /// <summary>
        /// Total play time; it stops only while the level is paused, not during freeze.
        /// </summary>
        public float game_main_timer
        {
            get;
            private set;
        }

        private bool freeze_pause;

        /// <summary>
        /// Lengths of the medal stages; gold comes from the config and addGoldTimer can extend it.
        /// </summary>
        private float gold_timer;
        private float silver_timer;
        private float bronze_timer;
        public GameObject gold_image;
        public GameObject silver_image;
        public GameObject bronze_image;
        public GameObject freeze_image;

        public GameObject gold_star_image;
        public GameObject silver_star_image;

        public ParticleSystem snow_particle;

        public Image darkness_image;
        public Image day_image;
        public Image night_image;
        public Image day_timer;

        private float max_day_timer;
        private float max_night_timer;
        /// <summary>
        /// Seconds into the current day or night; -1 turns the cycle off.
        /// </summary>
        private float current_daynight_timer;
        public bool day_or_night
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts at 3 (gold) in OnEnable and drops to 2, then 1, as the bars run out; it is never
        /// set below 1 here.
        /// </summary>
        public int medal
        {
            get;
            private set;
        }

        /// <summary>
        /// Set on EASY difficulty; the medal bars then never drain, so medal stays 3.
        /// </summary>
        private bool isRelaxMode;

        public static CLevelTiming Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Resets the medal and day state each time the component is enabled.
        /// </summary>
        void OnEnable()
        {
            Instance = this;
            medal = 3;
            day_or_night = true;
        }

        // Use this for initialization
        void Start()
        {
            if (CLevelConfig.Instance)
            {
                // Silver and bronze stages are fixed at 80 and 60; gold uses the config's
                // Gold_time.
                gold_timer += CLevelConfig.Instance.Gold_time;
                silver_timer = 80;
                bronze_timer = 60;

                isRelaxMode = CProfileManager.Difficulty == DIFFICULTY_NAMES.EASY;
                // A day or night length of 0 turns the cycle off.
                if (CLevelConfig.Instance.day_time == 0 || CLevelConfig.Instance.night_time == 0)
                {
                    current_daynight_timer = -1;
                }
                else
                {
                    max_day_timer += CLevelConfig.Instance.day_time;
                    max_night_timer += CLevelConfig.Instance.night_time;

                    // A negative day time means the level starts at night, with its absolute value
                    // as the day length; enableNight(true) fades night in because day_or_night is
                    // still true from OnEnable.
                    if (max_day_timer < 0)
                    {
                        max_day_timer = -max_day_timer;
                        enableNight(day_or_night);
                        day_or_night = false;
                    }
                    else
                    {
                        day_or_night = true;
                    }
                }
            }
        }

        void Update()
        {
            if (CLevelController.Instance.game_pause)
                return;

            // Play time keeps counting during freeze; only the stage timer, day/night and the
            // medal bars stop.
            game_main_timer += Time.deltaTime;
            if (freeze_pause)
                return;

            game_current_timer += Time.deltaTime;

            upgdateDayNight();

            if (isRelaxMode)
                return;

            // Only the first active image in the chain gold, silver, bronze drains; gold_timer 120
            // at 90 seconds gives a fill of (120 - 90) / 120 = 0.25. When a bar empties, its image
            // hides, medal drops and the stage timer restarts, so the next stage counts from zero.
            if (gold_image.activeSelf)
            {
                float fill_ammount = (gold_timer - game_current_timer) / gold_timer;
                if (fill_ammount <= 0)
                {
                    gold_image.SetActive(false);
                    gold_star_image.GetComponent<Animator>().Play("fall", -1, 0f);
                    medal = 2;
                    game_current_timer = 0;
                }
                else
                {
                    gold_image.GetComponent<Image>().fillAmount = fill_ammount;
                }
            }
            else if (silver_image.activeSelf)
            {
                float fill_ammount = (silver_timer - game_current_timer) / silver_timer;
                if (fill_ammount <= 0)
                {
                    silver_image.SetActive(false);
                    silver_star_image.GetComponent<Animator>().Play("fall", -1, 0f);
                    medal = 1;
                    game_current_timer = 0;
                }
                else
                {
                    silver_image.GetComponent<Image>().fillAmount = fill_ammount;
                }
            }
            else if (bronze_image.activeSelf)
            {
                float fill_ammount = (bronze_timer - game_current_timer) / bronze_timer;
                if (fill_ammount <= 0)
                {
                    bronze_image.SetActive(false);
                    medal = 1;
                    game_current_timer = 0;
                }
                else
                {
                    bronze_image.GetComponent<Image>().fillAmount = fill_ammount;
                }
            }
        }

        /// <summary>
        /// Sets the freeze flag, then fades the overlay alpha up or down in 0.05 steps every 0.05
        /// seconds, about one second in all. The caller must run it as a coroutine; otherwise
        /// neither the flag nor the fade takes effect.
        /// </summary>
        public IEnumerator setFreezePause(bool b)
        {
            freeze_pause = b;
            Color _color = freeze_image.GetComponent<Image>().color;
            if (b)
            {
                snow_particle.Play();
                for (float i = 0; i <= 1; i += .05f)
                {
                    _color.a = i;
                    freeze_image.GetComponent<Image>().color = _color;
                    yield return new WaitForSeconds(.05f);
                }
            }
            else
            {
                snow_particle.Stop();
                for (float i = 1; i >= 0; i -= .05f)
                {
                    _color.a = i;
                    freeze_image.GetComponent<Image>().color = _color;
                    yield return new WaitForSeconds(.05f);
                }
            }
        }

        /// <summary>
        /// At the end of a phase, enableNight receives the phase that is ending, so a finished day
        /// fades night in and a finished night fades it out; the timer bar shows progress within
        /// the current phase.
        /// </summary>
        private void upgdateDayNight()
        {
            if (current_daynight_timer < 0)
                return;

            current_daynight_timer += Time.deltaTime;
            float max = day_or_night ? max_day_timer : max_night_timer;
            if (current_daynight_timer >= max)
            {
                enableNight(day_or_night);
                day_or_night = !day_or_night;
                current_daynight_timer = 0;
            }

            day_timer.fillAmount = current_daynight_timer / max;
        }

        /// <summary>
        /// Stops running coroutines on this component first so an older fade cannot fight the new
        /// one; the darkness alpha goes up to 125/255, about 0.49.
        /// </summary>
        private void enableNight(bool b)
        {
            StopAllCoroutines();
            Color darkness_color = darkness_image.color;
            float darkness_max_alpha = 125;
            if (b)
            {
                StartCoroutine(CommonIncludes.universalTimeLerp(0, 1, 3, (v) =>
                {
                    night_image.color = new Color(1, 1, 1, v);
                }));
                StartCoroutine(CommonIncludes.universalTimeLerp(0, darkness_max_alpha, 3, (v) =>
                {
                    darkness_image.color = new Color(darkness_color.r, darkness_color.g, darkness_color.b, v / 255);
                }));
            }
            else
            {
                StartCoroutine(CommonIncludes.universalTimeLerp(1, 0, 3, (v) =>
                {
                    night_image.color = new Color(1, 1, 1, v);
                }));
                StartCoroutine(CommonIncludes.universalTimeLerp(darkness_max_alpha, 0, 3, (v) =>
                {
                    darkness_image.color = new Color(darkness_color.r, darkness_color.g, darkness_color.b, v / 255);
                }));
            }
        }

        /// <summary>
        /// Extending gold raises the remaining time and the divisor together, so the gold bar
        /// partly refills.
        /// </summary>
        public void addGoldTimer(float inc_time)
        {
            gold_timer += inc_time;
        }

        /// <summary>
        /// Adds to both phase lengths; the cycle stays off when a zero config time disabled it.
        /// </summary>
        public void addDayNightTimers(float _day, float _night)
        {
            max_day_timer += _day;
            max_night_timer += _night;
        }
    }





    /// <summary>
    /// Singleton that survives scene loads: the first instance is kept, and any later copy destroys
    /// its own GameObject.
    /// </summary>
    public class CLevelsConfig : MonoBehaviour
    {
        public static CLevelsConfig Instance;

        public List<float> LevelsGoldTime;
        public List<float> ExtraLevelsGoldTime;
        public List<float> CollectorGoldTime;

        void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        /// Levels below 100 use LevelsGoldTime, 100 to 999 use ExtraLevelsGoldTime and 1000 and up
        /// use CollectorGoldTime, each indexed by level % 100, so 1005 reads CollectorGoldTime[5].
        /// An index past the end of its list returns 0.
        /// </summary>
        public float getGoldTime(int level)
        {
            int l = level % 100;
            if (level < 100)
            {
                if (l >= LevelsGoldTime.Count)
                    return 0;
                return LevelsGoldTime[l];
            }
            
            if (level < 1000)
            {
                if (l >= ExtraLevelsGoldTime.Count)
                    return 0;
                return ExtraLevelsGoldTime[l];
            }

            if (l >= CollectorGoldTime.Count)
                return 0;
            return CollectorGoldTime[l];
        }
    }
}
