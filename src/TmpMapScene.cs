/*
 * Drives the level-select map screen. On Start it recomputes award counters from the saved medals,
 * gives each level node an icon and visibility, builds dotted paths from graph points, and places
 * the map and the pointer finger at the current standard and collection levels. It then reveals
 * the path up to the current level and may animate the newest level's first appearance. After
 * that, the player can toggle between the standard and collection maps, pan by hover zones or
 * drag, and launch the selected level. The pan and drag limits are the camera-derived borders
 * computed in resizeMap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine.SceneManagement;

namespace game
{
    public class TmpMapScene : MonoBehaviour
    {

        public GameObject map;
        /// <summary>
        /// Pan speed for hover-zone scrolling in anchored units per second; it is scaled by
        /// Time.deltaTime each frame.
        /// </summary>
        public float shift_speed = 100.0f;
        /// <summary>
        /// Inset applied to the camera corners in resizeMap: added at the left corners and
        /// subtracted at the right corners, so the pan limits sit inside the screen edges.
        /// </summary>
        public Vector3 border_offset;
        public GameObject bubble;
        public GameObject complete_se_text;
        public GameObject complete_ce_text;
        public UnityEngine.UI.Image dark_panel;
        public GameObject collect_levels_tutor;

        public List<GameObject> standard_levels;
        public List<GameObject> collect_levels;
        public List<GameObject> mini_levels;
        public List<GameObject> mini_collect_levels;
        /// <summary>
        /// Anchored map positions chosen by updateMapPosition from the current level number; values
        /// outside 1 to 60 fall to index 7, so the list needs at least eight entries.
        /// </summary>
        public List<Vector2> map_positions;

        public Sprite gold_icon, silver_icon, bronze_icon, standard_icon;
        public GameObject finger;

        public GameObject path_graf;
        public GameObject path_graf_CE;
        public GameObject point_template_SE;
        public GameObject point_template_CE;

        /// <summary>
        /// Path dots for each map, in graph order; showPath treats every five consecutive dots as
        /// the stretch leading to the next level.
        /// </summary>
        private List<GameObject> path_points_SE;
        private List<GameObject> path_points_CE;
        private GameObject road_SE, road_CE;

        enum MapShiftSide
        {
            LEFT,
            RIGHT,
            TOP,
            BOTTOM
        }

        private UnityEngine.UI.Button standard_current_level, collect_current_level;
        private bool standard_levels_visible = true;
        private UnityEngine.UI.Text bubble_text;
        private RectTransform map_rect;
        /// <summary>
        /// Starts at 0, so the first Update always sees a change and calls resizeMap, which fills
        /// the border fields before any panning or dragging uses them.
        /// </summary>
        private float current_aspect;
        /// <summary>
        /// Highest reachable level number on each map, parsed from the current level button's
        /// "Level_N" name in Start; collection numbers start at 51.
        /// </summary>
        private int max_standard_count = 1, max_collect_count = 1;
        /// <summary>
        /// Handles to the running pan coroutines, kept so that a new hover or a hover exit can stop
        /// the previous one.
        /// </summary>
        private Coroutine horisontal_shift_c, vertical_shift_c;
        /// <summary>
        /// Pan limits derived from the camera corners in resizeMap; default_map_position is where
        /// updateMapPosition last placed the map and where resizeMap puts it back.
        /// </summary>
        private Vector2 border_left_top, border_left_bottom, border_right_top, border_right_bottom, default_map_position;
        /// <summary>
        /// Pointer and map positions at the previous drag step; drag resets both each frame, so
        /// each step applies only the movement since the last frame.
        /// </summary>
        private Vector3 start_mouse_position, start_map_position;
        private bool drag_enabled = false;
        private MapBubble map_bubble;

        // Use this for initialization
        void Start()
        {
            CSoundManager.SetAllSoundVolume();

            //ALWAYS UPDATE MAP
            if (CProfileManager.getProperty("level1_medal") == 0)
            { 
                //ALWAYS RESET LEVELS FIRST TIME
                CProfileManager.setProperty("level1_medal", -1);
                CProfileManager.setProperty("level51_medal", -1);
                CProfileManager.saveProfile();
            }

            int best_horses_count = 0;
            // Counts tournament levels 1001 to 1005 with a best_horses value of at least 3 and
            // saves the count only when it differs from the stored one.
            for (int i = 1001; i <= 1005; i++)
            {
                if (CProfileManager.getProperty("level" + i + "_best_horses") >= 3)
                    best_horses_count++;
            }
            if (CProfileManager.getProperty("award12_") != best_horses_count)
            {
                CProfileManager.setProperty("award12_", best_horses_count);
                CProfileManager.saveProfile();
            }
            
            int[] awards = new int[5];
            // Medal values run from -1 (started) to 3 (gold), so adding 1 makes them indexes 0 to
            // 4 of the tally array.
            for (int i = standard_levels.Count + collect_levels.Count; i >= 1; i--) //-1 - started level, 0 - not played yet
            {
                awards[CProfileManager.getProperty("level" + i + "_medal") + 1]++;
            }
            // Suffix sum, so each entry counts that medal or better. Example: medal tallies
            // [0,1,1,2,1] become awards[4]=1 gold, awards[3]=3 silver or better and awards[2]=4
            // bronze or better.
            for (int i = 4; i > 0; i--) //update [0] and [1] too
                awards[i - 1] += awards[i];

            // The profile is written only when one of the three award counters changed.
            if (CProfileManager.getProperty("award1_") != awards[4] ||
                CProfileManager.getProperty("award24_") != awards[3] ||
                CProfileManager.getProperty("award2_") != awards[2])
            {
                CProfileManager.setProperty("award1_", awards[4]);
                CProfileManager.setProperty("award24_", awards[3]);
                CProfileManager.setProperty("award2_", awards[2]);
                CProfileManager.saveProfile();
            }
            //END - ALWAYS UPDATE MAP

            map_rect = map.GetComponent<RectTransform>();
            default_map_position = map_rect.anchoredPosition;

            map_bubble = new MapBubble(bubble, map, gameObject);

            int total_count = standard_levels.Count + collect_levels.Count;
            int levels_played = 0;
            // Defaults to the last node of each list; a started level found below replaces it.
            standard_current_level = standard_levels[standard_levels.Count - 1].GetComponent<UnityEngine.UI.Button>();
            collect_current_level = collect_levels[collect_levels.Count - 1].GetComponent<UnityEngine.UI.Button>();

            // Walks from the highest number down, so when several levels are marked started, the
            // lowest-numbered one ends up as the current level.
            for (int j = total_count; j >= 1; j--)
            {
                int medal_number = CProfileManager.getProperty("level" + j + "_medal");
                // Numbers up to standard_levels.Count map to standard nodes; higher numbers index
                // collect_levels after subtracting that count.
                GameObject level_node = j <= standard_levels.Count ? standard_levels[j - 1] : collect_levels[j - standard_levels.Count - 1];

                // Medal values other than -1 to 3 match no case and leave the node unchanged.
                switch (medal_number)
                {
                    case 0: //standard
                        level_node.GetComponent<UnityEngine.UI.Image>().sprite = standard_icon;
                        // Unplayed levels stay hidden unless map cheats are on.
                        if(!GameController.isMapCheats)
                            level_node.SetActive(false);
                        break;
                    case -1: //started
                        level_node.GetComponent<UnityEngine.UI.Image>().sprite = standard_icon;
                        if (j <= standard_levels.Count)
                            standard_current_level = level_node.GetComponent<UnityEngine.UI.Button>();
                        else
                            collect_current_level = level_node.GetComponent<UnityEngine.UI.Button>();
                        break;
                    case 3: //gold
                        level_node.GetComponent<UnityEngine.UI.Image>().sprite = gold_icon;
                        levels_played++;
                        break;
                    case 2: //silver
                        level_node.GetComponent<UnityEngine.UI.Image>().sprite = silver_icon;
                        levels_played++;
                        break;
                    case 1: //bronze
                        level_node.GetComponent<UnityEngine.UI.Image>().sprite = bronze_icon;
                        levels_played++;
                        break;
                }
            }

            //CREATE PATH BETWEEN STANDARD LEVELS
            path_points_SE = new List<GameObject>();
            path_points_CE = new List<GameObject>();
            road_SE = point_template_SE.transform.parent.gameObject;
            road_CE = point_template_CE.transform.parent.gameObject;
            // Each graph point becomes one dot; the template itself is reused as the first dot.
            createPaths(path_graf, point_template_SE, path_points_SE);
            createPaths(path_graf_CE, point_template_CE, path_points_CE);
            //END - CREATE PATH BETWEEN STANDARD LEVELS
            finger.transform.position = standard_current_level.transform.position;

            // Button names must follow "Level_N", otherwise int.Parse throws here and in playLevel
            // and showBubble.
            max_standard_count = int.Parse(standard_current_level.name.Replace("Level_", string.Empty));
            max_collect_count = int.Parse(collect_current_level.name.Replace("Level_", string.Empty));
            print("MAX MAX MAX: " + max_collect_count);

            if (max_standard_count == 1) standard_levels[0].SetActive(true);
            //update complete text for maps
            complete_se_text.GetComponent<Text>().text = (CProfileManager.getProperty("level"+ standard_levels.Count+"_medal") > 0 ? max_standard_count : (max_standard_count - 1)) + "/" + standard_levels.Count;

            //update complete text for maps
            complete_ce_text.GetComponent<Text>().text = (CProfileManager.getProperty("level" + (50 + collect_levels.Count) + "_medal") > 0 ? (max_collect_count - 50) : (max_collect_count - 51)) + "/" + collect_levels.Count;


            //move map to right position
            updateMapPosition();

            // A negative full_time shows the dots at once with no waits; five dots per finished
            // level, e.g. Level_3 reveals dots 0 to 10. When the current level is the first one,
            // to is 0 and showPath exits at once, so the dots keep the hidden state they were
            // created with.
            StartCoroutine(showPath(path_points_SE, 0, (max_standard_count - 1) * 5, -1f));
            StartCoroutine(showPath(path_points_CE, 0, (max_collect_count - 50 - 1) * 5, -1f));
            showFirstTimeLevel();

            //add level switcher
            Button switch_button = CommonIncludes.getChildGameObject(map, "SwitchButton").GetComponent<Button>();
            switch_button.onClick.AddListener(() =>
                {
                    switchButtons(switch_button);  
                });

            // Coming back from a collection level (51 to 100) or a mini-game of the collection map
            // opens the collection map. blink_time 0 switches at once while the dark panel fades out.
            if ((GameController.Current_level_number > 50 && GameController.Current_level_number <= 100) || mini_collect_levels.Exists(lev => lev.name == "Level_" + GameController.Current_level_number))
                switchButtons(null, 0);

            // The collection map opens only after the last standard level has a medal and
            // collector mode is on; the tutorial hint and finger appear just once, guarded by the
            // saved collect_levels_enable flag.
            if (CProfileManager.getProperty("level" + standard_levels.Count + "_medal") > 0 && GameController.isCollectorMode)
            {
                if (CProfileManager.getProperty("collect_levels_enable") == 0)
                {
                    collect_levels_tutor.SetActive(true);
                    finger.transform.position = collect_levels_tutor.transform.position;
                    CProfileManager.setProperty("collect_levels_enable", 1);
                    CProfileManager.saveProfile();
                }
            }
            else if(!GameController.isMapCheats)
            {
                // Without access, the level switcher stays hidden unless map cheats are on.
                CommonIncludes.getChildGameObject(map, "SwitchLevels").SetActive(false);
            }

            // Runs last, after the map switch and the node visibility above, so locked mini-games
            // end up hidden.
            disableMiniGames();
        }

        void LateUpdate()
        {
            // The Escape key, which is the Back button on Android, returns to the main menu.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                CSceneManager.Instance.moveToScene("MainMenuScene", false);
            }
        }

        /// <summary>
        /// Places the map for the visible map's current level. Example: max_standard_count 15 falls
        /// in 13 to 20, so the map goes to map_positions[2]. The result is stored as the new
        /// default, which resizeMap restores.
        /// </summary>
        private void updateMapPosition()
        {
            int current_level = standard_levels_visible? max_standard_count : max_collect_count;
            if (current_level >= 1 && current_level <= 6)
                map_rect.anchoredPosition = map_positions[0];
            else if (current_level >= 7 && current_level <= 12)
                map_rect.anchoredPosition = map_positions[1];
            else if (current_level >= 13 && current_level <= 20)
                map_rect.anchoredPosition = map_positions[2];
            else if (current_level >= 21 && current_level <= 27)
                map_rect.anchoredPosition = map_positions[3];
            else if (current_level >= 28 && current_level <= 41)
                map_rect.anchoredPosition = map_positions[4];
            else if (current_level >= 42 && current_level <= 50)
                map_rect.anchoredPosition = map_positions[5];
            else if(current_level >= 51 && current_level <= 60)
                map_rect.anchoredPosition = map_positions[6];
            else
                map_rect.anchoredPosition = map_positions[7];

            default_map_position = map_rect.anchoredPosition;
        }

        /// <summary>
        /// The template is deactivated before it is cloned, so every copy also starts inactive, and
        /// all the dots stay hidden until showPath turns them on. The holder receives the dots in
        /// graph point order.
        /// </summary>
        void createPaths(GameObject _path, GameObject _template, List<GameObject> holder)
        {
            Graf graf_holder = _path.GetComponent<Graf>();
            _template.transform.position = graf_holder.points[0];
            _template.SetActive(false);
            holder.Add(_template);

            for (int i = 1; i < graf_holder.points.Count; i++)
            {
                GameObject instance = Instantiate(_template, _template.transform.parent);
                instance.transform.position = graf_holder.points[i];
                holder.Add(instance);
            }
        }

        /// <summary>
        /// Each mini-game or tournament node stays hidden until its gate level has a medal; a value
        /// of 0 or -1 (not played or only started) counts as locked. Every name looked up must
        /// exist in its list, since Find returns null otherwise.
        /// </summary>
        private void disableMiniGames()
        {
            if (GameController.isMapCheats) return;
            //FIRST TIME MINIGAMES
            if (CProfileManager.getProperty("level5_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_101").SetActive(false);
            }
            if (CProfileManager.getProperty("level15_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_102").SetActive(false);
            }
            if (CProfileManager.getProperty("level25_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_103").SetActive(false);
            }
            if (CProfileManager.getProperty("level35_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_104").SetActive(false);
            }
            if (CProfileManager.getProperty("level45_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_105").SetActive(false);
            }
            if (CProfileManager.getProperty("level60_medal") <= 0)
            {
                mini_collect_levels.Find(lev => lev.name == "Level_106").SetActive(false);
            }

            //TOURNAMENT MINIGAMES
            if (CProfileManager.getProperty("level10_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_1001").SetActive(false);
            }
            if (CProfileManager.getProperty("level20_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_1002").SetActive(false);
            }
            if (CProfileManager.getProperty("level30_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_1003").SetActive(false);
            }
            if (CProfileManager.getProperty("level40_medal") <= 0)
            {
                mini_levels.Find(lev => lev.name == "Level_1004").SetActive(false);
            }
            if (CProfileManager.getProperty("level55_medal") <= 0)
            {
                mini_collect_levels.Find(lev => lev.name == "Level_1005").SetActive(false);
            }
        }

        /// <summary>
        /// Hides every dot from `from` onward, then shows dots `from` to `to` inclusive. A negative
        /// full_time shows them in one frame; otherwise the time is spread evenly, e.g. 0.5 s over
        /// 5 dots waits 0.1 s before each dot. Negative `from` or an empty range exits before
        /// hiding anything.
        /// </summary>
        private IEnumerator showPath(List<GameObject> points, int from, int to, float full_time)
        {
            if (to <= from || to > points.Count || from < 0) yield break;

            //hide all points
            for (int i = from; i < points.Count; i++)
                points[i].SetActive(false);

            float show_time = full_time / (to - from); //single points showing
            for (int i = from; i <= to; i++)
            {
                if (full_time >= 0) yield return new WaitForSeconds(show_time);
                points[i].SetActive(true);
            }
        }

        /// <summary>
        /// Repeatedly highlights one dot red for pause_time, turns it back to white and moves on,
        /// wrapping from `to` back to `from`; the loop has no exit, so it runs until stopped or the
        /// object is destroyed.
        /// </summary>
        private IEnumerator animPath(List<GameObject> points, int from, int to, float pause_time)
        {
            if (to <= from || to > points.Count) yield break;
            int current_point = from;
            while (true)
            {
                points[current_point].GetComponent<Image>().color = Color.red;
                yield return new WaitForSeconds(pause_time);
                points[current_point].GetComponent<Image>().color = Color.white;
                current_point = current_point == to ? from : current_point + 1;
            }
        }

        /// <summary>
        /// Plays only on the first visit to the newest standard level, tracked by a per-level
        /// "_firsttime" flag. The flag is saved right away, before the delayed animations run.
        /// </summary>
        private void showFirstTimeLevel()
        {
            if (standard_levels_visible)
            {
                if (CProfileManager.getProperty("level" + max_standard_count + "_firsttime") == 0)
                {
                    RectTransform button_rect = standard_levels[max_standard_count - 1].GetComponent<RectTransform>();
                    Image finger_image = finger.GetComponentInChildren<Image>(true);
                    // The button starts at zero scale and the finger fully transparent, so both
                    // can animate in.
                    button_rect.localScale = new Vector3(0, 0, 0);
                    finger_image.color = new Color(1, 1, 1, 0);

                    StartCoroutine(CommonIncludes.doAfterSeconds(0, () =>
                    {
                        // Reveals only the five dots leading to this level over 0.5 s; for level 1
                        // the start index is -5, so showPath exits and nothing animates.
                        StartCoroutine(showPath(path_points_SE, (max_standard_count - 2) * 5, (max_standard_count - 1) * 5, 0.5f));
                    }));

                    // Starts after the path reveal has had its 0.5 s, then grows the button and
                    // fades in the finger together while the attached AudioSource plays.
                    StartCoroutine(CommonIncludes.doAfterSeconds(0.5f, () =>
                    {
                        StartCoroutine(CommonIncludes.universalTimeLerp(0, 1, 1, v =>
                        {
                            button_rect.localScale = new Vector3(v, v, v);
                        }));


                        StartCoroutine(CommonIncludes.universalTimeLerp(0, 1, 1, v =>
                        {
                            finger_image.color = new Color(1, 1, 1, v);
                        }));

                        GetComponent<AudioSource>().Play();
                    }));

                    CProfileManager.setProperty("level" + max_standard_count + "_firsttime", 1);
                    CProfileManager.saveProfile();
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Recomputes the pan borders whenever the camera aspect changes, for example after a
            // window resize or a rotation.
            if (current_aspect != Camera.main.aspect)
            {
                resizeMap();
            }

            drag();
        }

        /// <summary>
        /// With blink_time above 0 the dark panel pulses for a window of blink_time * 2 and the map
        /// flips after blink_time, the middle of that window. With 0, as when returning from a
        /// collection level in Start, the map flips at once while the panel fades out over 0.5 s.
        /// </summary>
        public void switchButtons(UnityEngine.UI.Button _button, float blink_time = 0.5f)
        {
            Color panel_color = dark_panel.color;
            dark_panel.gameObject.SetActive(true);
            if (blink_time > 0)
            {
                StartCoroutine(CommonIncludes.universalPingPongLerp(0, 1, blink_time, true, v =>
                {
                    panel_color.a = v;
                    dark_panel.color = panel_color;
                }));
            }
            else
            {
                StartCoroutine(CommonIncludes.universalTimeLerp(1, 0, 0.5f, v =>
                {
                    panel_color.a = v;
                    dark_panel.color = panel_color;
                }));
            }
            StartCoroutine(CommonIncludes.doAfterSeconds(blink_time > 0 ? blink_time * 2 : 0.5f, () =>
            {
                dark_panel.gameObject.SetActive(false);
            }));

            //TIMING SUBSTRACTION
            StartCoroutine(CommonIncludes.doAfterSeconds(blink_time, () =>
            {
                //LEVEL BUTTONS
                standard_levels_visible = !standard_levels_visible;
                standard_levels.ForEach(s => s.SetActive(standard_levels_visible));
                mini_levels.ForEach(s => s.SetActive(standard_levels_visible));
                collect_levels.ForEach(s => s.SetActive(!standard_levels_visible));
                // On the collection map, nodes past the current collection level are hidden.
                // Example: with 50 standard levels and max_collect_count 53, indexes 3 onward are
                // hidden, leaving the first three nodes visible.
                if (!standard_levels_visible)
                {
                    //disable all levels to show path, and enable only last one
                    for (int i = max_collect_count - standard_levels.Count; i < collect_levels.Count; i++)
                    {
                        collect_levels[i].SetActive(false);
                    }
                }
                mini_collect_levels.ForEach(s => s.SetActive(!standard_levels_visible));

                // Moves the map to the newly visible map's current level before the finger and the
                // roads are updated.
                updateMapPosition();

                string t = standard_levels_visible ? TextReplaceController.getTextByKey("CollectionLevels") : TextReplaceController.getTextByKey("NormalLevels");

                collect_levels_tutor.SetActive(false);
                // Runs after the blanket SetActive calls above, which turned all mini-game nodes
                // of the visible map back on.
                disableMiniGames();

                finger.transform.position = standard_levels_visible ? standard_current_level.transform.position : collect_current_level.transform.position;
                road_SE.SetActive(standard_levels_visible);
                road_CE.SetActive(!standard_levels_visible);

                complete_se_text.SetActive(standard_levels_visible);
                complete_ce_text.SetActive(!standard_levels_visible);
            }));

        }

        //CANVAS SIZE
        private void resizeMap()
        {
            current_aspect = Camera.main.aspect;
            // Viewport corners converted to world space and scaled by 100 into the map's anchored
            // units, then pulled inward by border_offset.
            border_left_top = Camera.main.ViewportToWorldPoint(new Vector2(0, 1)) * 100; //LEFT TOP CORNER
            border_left_top += (Vector2)border_offset;

            border_left_bottom = Camera.main.ViewportToWorldPoint(new Vector2(0, 0)) * 100; //LEFT BOTTOM CORNER
            border_left_bottom += (Vector2)border_offset;

            border_right_top = Camera.main.ViewportToWorldPoint(new Vector2(1, 1)) * 100; //RIGHT TOP CORNER
            border_right_top -= (Vector2)border_offset;

            border_right_bottom = Camera.main.ViewportToWorldPoint(new Vector2(1, 0)) * 100; //RIGHT BOTTOM CORNER
            border_right_bottom -= (Vector2)border_offset;

            // Puts the map back at its default position, because the new borders may not fit the
            // position it was panned to.
            map_rect.anchoredPosition = default_map_position;
        }


        //BUTTONS
        public void buttonClick(Button _button)
        {
            if (standard_levels_visible)
            {
                standard_current_level = _button;
            }
            else
            {
                collect_current_level = _button;
            }
            finger.transform.position = _button.transform.position;
        }

        public void playLevel()
        {
            Button _button = standard_levels_visible ? standard_current_level : collect_current_level;
            int current_level = int.Parse(_button.name.Replace("Level_", string.Empty));
            // A cartoon scene, when one is returned, plays before the level itself. Otherwise the
            // number chooses the route: above 1000 goes to the tournament, 101 to 1000 to a
            // mini-game scene, e.g. 103 loads "MiniGame1_3", and the rest load the scene named
            // after the button.
            string cartoon_scene = CartoonController.showCartoonScene(current_level, true);
            if (cartoon_scene != string.Empty)
            {
                CSceneManager.Instance.moveToScene(cartoon_scene, false);
            }
            else if (current_level > 1000)
            {
                //Tournament
                GameController.Current_level_number = current_level;
                CSceneManager.Instance.moveToScene("Tournament", false);
            }
            else if (current_level > 100)
            {
                //mini games
                GameController.Current_level_number = current_level;
                CSceneManager.Instance.moveToScene("MiniGame1_" + current_level % 100, false);
            }
            else
            {
                CSceneManager.Instance.moveToScene(_button.gameObject.name, false);
            }
        }

        public void moveToScene(string scene_name)
        {
            CSoundManager.buttonClick();
            CSceneManager.Instance.moveToScene(scene_name, false);
        }

        /// <summary>
        /// Types 0 to 3 are the left, right, top and bottom zones. Hovering does nothing while a
        /// drag is in progress, and any pan already running on that axis is stopped first, so only
        /// one runs at a time.
        /// </summary>
        public void mouseOverHoverZone(int type)
        {
            if (drag_enabled) return;
            switch (type)
            {
                case 0:
                    //Left
                    if (horisontal_shift_c != null) StopCoroutine(horisontal_shift_c);
                    horisontal_shift_c = StartCoroutine(horisontalShift(MapShiftSide.LEFT));
                    break;

                case 1:
                    //Right
                    if (horisontal_shift_c != null) StopCoroutine(horisontal_shift_c);
                    horisontal_shift_c = StartCoroutine(horisontalShift(MapShiftSide.RIGHT));
                    break;

                case 2:
                    //Top
                    if (vertical_shift_c != null) StopCoroutine(vertical_shift_c);
                    vertical_shift_c = StartCoroutine(verticalShift(MapShiftSide.TOP));
                    break;

                case 3:
                    //Bottom
                    if (vertical_shift_c != null) StopCoroutine(vertical_shift_c);
                    vertical_shift_c = StartCoroutine(verticalShift(MapShiftSide.BOTTOM));
                    break;

                default: break;
            }
        }

        /// <summary>
        /// LEFT moves the map right until its left edge reaches the left border; RIGHT moves it
        /// left until its right edge, x plus width, reaches the right border. At 100 units per
        /// second and 0.02 s per frame, that is 2 units per step.
        /// </summary>
        private IEnumerator horisontalShift(MapShiftSide side)
        {
            if (side == MapShiftSide.LEFT)
            {
                while (map_rect.anchoredPosition.x < border_left_top.x)
                {
                    map_rect.anchoredPosition = new Vector2(map_rect.anchoredPosition.x + shift_speed * Time.deltaTime, map_rect.anchoredPosition.y);
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                while (map_rect.anchoredPosition.x + map_rect.rect.width > border_right_top.x)
                {
                    map_rect.anchoredPosition = new Vector2(map_rect.anchoredPosition.x - shift_speed * Time.deltaTime, map_rect.anchoredPosition.y);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        /// <summary>
        /// TOP lowers y until it reaches the top border; BOTTOM raises y until the bottom edge, y
        /// minus height, reaches the bottom border.
        /// </summary>
        private IEnumerator verticalShift(MapShiftSide side)
        {
            if (side == MapShiftSide.TOP)
            {
                while (map_rect.anchoredPosition.y > border_left_top.y)
                {
                    map_rect.anchoredPosition = new Vector2(map_rect.anchoredPosition.x, map_rect.anchoredPosition.y - shift_speed * Time.deltaTime);
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                while (map_rect.anchoredPosition.y - map_rect.rect.height < border_right_bottom.y)
                {
                    map_rect.anchoredPosition = new Vector2(map_rect.anchoredPosition.x, map_rect.anchoredPosition.y + shift_speed * Time.deltaTime);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        /// <summary>
        /// Stops only the pan coroutine on the axis that the zone belongs to.
        /// </summary>
        public void mouseExitHoverZone(int type)
        {
            switch (type)
            {
                case 0:
                case 1:
                    if (horisontal_shift_c != null) StopCoroutine(horisontal_shift_c);
                    break;
                case 2:
                case 3:
                    if (vertical_shift_c != null) StopCoroutine(vertical_shift_c);
                    break;
            }
        }

        /// <summary>
        /// For the switcher, the bubble names the map that a click would switch to; for a level
        /// node, it shows that level's number.
        /// </summary>
        public void showBubble(Button _button)
        {
            if (_button.name == "SwitchButton")
            {
                string t = standard_levels_visible ? TextReplaceController.getTextByKey("CollectionLevels") : TextReplaceController.getTextByKey("NormalLevels");
                map_bubble.show(t, _button);
            }
            else
            {
                int track_level = int.Parse(_button.name.Replace("Level_", string.Empty));
                map_bubble.show(track_level, _button);
            }
        }

        public void hideBubble()
        {
            map_bubble.hide();
        }

        //drag
        public void pointerDown()
        {
            // A second pointer-down during a drag is ignored, so the drag's starting point is not
            // reset.
            if (drag_enabled) return;
            drag_enabled = true;
            start_mouse_position = Input.mousePosition;
            start_map_position = map_rect.anchoredPosition;
        }

        public void drag()
        {
            if (drag_enabled)
            {
                // The pointer movement since the last frame, in viewport units, is scaled by 1000
                // into anchored units and added to the map position.
                Vector2 target_position = start_map_position + Camera.main.ScreenToViewportPoint(Input.mousePosition - start_mouse_position) * 1000;

                // Clamps each axis to the same limits the hover pans stop at: the left edge stays
                // at or left of the left border, and the right edge at or right of the right
                // border.
                if (target_position.x > border_left_top.x)
                {
                    target_position.x = border_left_top.x;
                }
                else if (target_position.x + map_rect.rect.width < border_right_top.x)
                {
                    target_position.x = border_right_top.x - map_rect.rect.width;
                }
                // Vertically, y stays at or above the top border, and y minus height stays at or
                // below the bottom border.
                if (target_position.y < border_left_top.y)
                {
                    target_position.y = border_left_top.y;
                }
                else if (target_position.y - map_rect.rect.height > border_right_bottom.y)
                {
                    target_position.y = border_right_bottom.y + map_rect.rect.height;
                }

                map_rect.anchoredPosition = target_position;
                // Resetting both start points each frame makes every step relative to the last
                // one, so after a clamp the movement continues from the clamped position.
                start_map_position = map_rect.anchoredPosition;
                start_mouse_position = Input.mousePosition;
            }
        }

        public void pointerUp()
        {
            drag_enabled = false;
        }

    }
}
