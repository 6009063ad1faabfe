/*
 * Builds the map screen in code and hands its pieces to a TmpMapScene on the canvas. The scene's
 * fields receive the created objects, and its methods become the click, hover and pointer
 * callbacks. The map panel carries rows of level buttons sorted into level lists, path graphs
 * through two of those lists, the finger, the tutor object and the switch button. The canvas
 * itself carries the bubble, the texts, the dark panel, the play button and four edge hover zones.
 * The path graphs read the buttons' positions, so the level lists must be made first.
 */
using System.Collections.Generic;
using game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static example.Make;

namespace example
{
    /// <summary>
    /// MapScene: the map of the levels (50 standard ones and a few of every other list the map
    /// script reads), their paths, the bubble, the finger and the buttons.
    /// </summary>
    public static class MapScene
    {
        public static void Build()
        {
            Scenes.Common();
            GameObject screen = Obj("map_canvas", null, 0, 0, true, true);
            screen.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
            screen.Add<AudioSource>();
            TmpMapScene scene = screen.Add<TmpMapScene>();
            GameObject map = Obj("map", screen, -900, 500, true, true);
            map.GetComponent<RectTransform>().sizeDelta = new Vector2(4000, 1500);
            Pointer(map, EventTriggerType.PointerDown, scene.pointerDown);
            Pointer(map, EventTriggerType.PointerUp, scene.pointerUp);

            scene.map = map;
            // Button names come from the numbers, so the lists hold Level_1 to Level_50, Level_51
            // to Level_55, Level_101 to Level_105 followed by Level_1001 to Level_1004, and
            // Level_106 followed by Level_1005, each row at its own height.
            scene.standard_levels = Nodes(scene, map, 1, 50, -600);
            scene.collect_levels = Nodes(scene, map, 51, 5, -1000);
            scene.mini_levels = Nodes(scene, map, 101, 5, -200);
            scene.mini_levels.AddRange(Nodes(scene, map, 1001, 4, -100));
            scene.mini_collect_levels = Nodes(scene, map, 106, 1, -1200);
            scene.mini_collect_levels.AddRange(Nodes(scene, map, 1005, 1, -1300));
            // Eight map positions, each 400 further left than the one before, starting at the
            // map's own starting place: (-900, 500), (-1300, 500) and so on to (-3700, 500).
            for (int i = 0; i < 8; i++)
                scene.map_positions.Add(new Vector2(-900 - 400 * i, 500));
            scene.gold_icon = Art("gold_icon");
            scene.silver_icon = Art("silver_icon");
            scene.bronze_icon = Art("bronze_icon");
            scene.standard_icon = Art("standard_icon");

            // Only the standard and collect lists get a path graph; the mini lists get none.
            scene.path_graf = Path("path_graf", map, scene.standard_levels);
            scene.path_graf_CE = Path("path_graf_CE", map, scene.collect_levels);
            scene.point_template_SE = Image(Obj("road_SE", map, 0, 0, true, true), "point_template_SE", "path_point").gameObject;
            scene.point_template_CE = Image(Obj("road_CE", map, 0, 0, false, true), "point_template_CE", "path_point").gameObject;
            scene.finger = Obj("finger", map, 0, 0, true, true);
            Image(scene.finger, "finger_image");
            scene.collect_levels_tutor = Obj("collect_levels_tutor", map, 2000, -800, false, true);
            Button switcher = Button(Obj("SwitchLevels", map, 100, -100, true, true), "SwitchButton", null);
            Hover(switcher.gameObject, () => scene.showBubble(switcher), scene.hideBubble);

            scene.bubble = Obj("map_bubble", screen, 0, 0, true, true);
            Text(scene.bubble, "title");
            Text(scene.bubble, "text");
            scene.complete_se_text = Text(screen, "complete_se_text", "", 500, 300).gameObject;
            scene.complete_ce_text = Text(screen, "complete_ce_text", "", 500, 300, false).gameObject;
            scene.dark_panel = Image(screen, "dark_panel", null, 0, 0, false);
            Button(screen, "play_button", scene.playLevel, 500, -300);
            string[] zones = { "left_zone", "right_zone", "top_zone", "bottom_zone" };
            for (int i = 0; i < zones.Length; i++)
            {
                // This copy is needed because a for loop has one i for all passes, so lambdas that
                // captured i itself would all see 4 once the loop ends; side gives 0 to 3 in the
                // order of zones.
                int side = i;
                Hover(Obj(zones[i], screen, 0, 0, true, true), () => scene.mouseOverHoverZone(side), () => scene.mouseExitHoverZone(side));
            }
            Scenes.CursorButton(screen);
        }

        /// <summary>
        /// Level buttons "Level_&lt;n&gt;" in a row: a click picks the level, hovering shows its bubble.
        /// </summary>
        static List<GameObject> Nodes(TmpMapScene scene, GameObject map, int first, int count, float y)
        {
            List<GameObject> nodes = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                // Buttons step 75 to the right, and every second one sits 60 higher: with first 1
                // and y -600, Level_1 is at (100, -600), Level_2 at (175, -540) and Level_3 at
                // (250, -600).
                Button b = Button(map, "Level_" + (first + i), null, 100 + 75 * i, y + (i % 2) * 60);
                // b is declared inside the loop, so each closure keeps its own button.
                b.onClick.AddListener(() => scene.buttonClick(b));
                Hover(b.gameObject, () => scene.showBubble(b), scene.hideBubble);
                nodes.Add(b.gameObject);
            }
            return nodes;
        }

        /// <summary>
        /// Five path points from each level to the next.
        /// </summary>
        static GameObject Path(string name, GameObject map, List<GameObject> nodes)
        {
            GameObject go = Obj(name, map);
            go.Add<Graf>(g =>
            {
                g.graph_name = name;
                // Each pair of neighbours adds points at 0, 0.2, 0.4, 0.6 and 0.8 of the way, and
                // then the last node is added, so n nodes give 5(n−1)+1 points, which is 246 for
                // the 50 standard levels. At least one node is needed, since the last one is read
                // even when the loop does nothing.
                for (int i = 0; i + 1 < nodes.Count; i++)
                {
                    for (int k = 0; k < 5; k++)
                        g.points.Add(Vector3.Lerp(nodes[i].transform.position, nodes[i + 1].transform.position, k / 5f));
                }
                g.points.Add(nodes[nodes.Count - 1].transform.position);
            });
            return go;
        }
    }
}
