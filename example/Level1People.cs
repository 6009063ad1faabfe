/*
 * Sets up everything on Level_1 that moves: the unit controller and hero, the enemy prefabs, the
 * bases that spawn them, and the chain of tutorial hints. It reads static fields filled earlier
 * (worker_prefab, lake, field, tree), so it must run after Prefabs and Objects. Spawning is tied
 * together by name: each EnemyBase's path_name has to match the graph_name of a Graf on the
 * enemies object.
 */
using game;
using UnityEngine;
using static example.Make;

namespace example
{
    public static partial class Level1
    {
        /// <summary>
        /// The unit controller (start workers from its prefab, the teleport blasts) and the hero.
        /// </summary>
        static void People()
        {
            // Needs worker_prefab, which Prefabs sets.
            Obj("units").Add<CUnitController>(u =>
            {
                u.worker_prefab = worker_prefab;
                u.income_position = new Vector3(0, 0.5f);
                u.from_teleport = Animators.Add(Obj("from_teleport")).gameObject;
                u.to_teleport = Animators.Add(Obj("to_teleport")).gameObject;
            });
            // Made with walking false, so the hero waits in sight. It stays in the scene and is
            // not passed to Prefab.
            CHero hero = Person<CHero>("hero", E_PEOPLE_TYPE.E_HERO, 2.5f, false);
            hero.attack_enemy_sound = new AudioClip { name = "attack" };
            hero.gameObject.Add<FightingWeapon>();
        }

        static T Enemy<T>(string name, E_ENEMY_TYPES type, float hp, float speed, string drop, GameObject marker = null) where T : CEnemy
        {
            GameObject go = Obj(name);
            // the sprite of an enemy is what it drops, a hidden resource
            go.Add<SpriteRenderer>(r => r.sprite = Art(drop));
            // The body has a 0.8 box, and a child radar_zone has a 1.6 box.
            Box(go, 0.8f);
            Animators.Add(Pic(go, "image", name).gameObject, Animators.Enemy);
            Box(Obj("radar_zone", go), 1.6f);
            Scenes.CursorOn(go, CURSOR_TYPE.ATTACK_CURSOR);
            return go.Add<T>(e =>
            {
                e.enemy_type = type;
                e.max_HP = hp;
                e.speed = speed;
                e.marker = marker;
                e.create_enemy = new AudioClip { name = "create_enemy" };
                e.kill_enemy = new AudioClip { name = "kill_enemy" };
            });
        }

        static EnemyBase Base(string path, CEnemy prefab, bool day, int count, float timer, float start, CUniversalObject block = null, int limit = -1)
        {
            // The prefab goes through Prefab here, so callers pass the scene object. The counters
            // are set by name. limit defaults to -1, and the two bosses pass 1.
            EnemyBase b = new EnemyBase { path_name = path, enemyPrefrab = Prefab(prefab), Timer = timer, block_object = block };
            b.block_some_objects = new System.Collections.Generic.List<CUniversalObject>();
            Set(b, "day_or_night", day);
            Set(b, "MaxCount", count);
            Set(b, "StartTimer", start);
            Set(b, "FullLevelLimit", limit);
            return b;
        }

        /// <summary>
        /// Skeletons by day on the west road, witches at night from the east camp while the lake
        /// is frozen, the green boss and the black knight once each, into the village.
        /// </summary>
        static void Enemies()
        {
            GameObject marker = Pic(null, "target_marker").gameObject;
            PlayerLoop.MakePrefab(marker);
            CEnemy skeleton = Enemy<CEnemy>("Skeleton", E_ENEMY_TYPES.ENEMY_SKELETON, 3, 1, "skull", marker);
            CEnemy witch = Enemy<CEnemy>("Witch", E_ENEMY_TYPES.ENEMY_WITCH, 3, 1.2f, "witch_hat", marker);

            CEnemy boss = Enemy<CEnemy>("green_boss", E_ENEMY_TYPES.ENEMY_GREEN_BOSS, 10, 0.6f, "boss_trophy");
            // The boss asks for 20 food in steps of 2.
            boss.gameObject.Add<NeedStepByStep>(n => { n.Resource = Art("food"); n.step = 2; n.need_count = 20; });
            GameObject boss_marker = Obj("boss_marker");
            GameObject markers = Obj("markers", boss_marker);
            // Four marker pics at x = 0.2, 0.4, 0.6 and 0.8, height 0.8, hidden at start.
            for (int i = 1; i <= 4; i++)
                Pic(markers, "m" + i, "marker", 0.2f * i, 0.8f, false);
            Pic(Obj("icons", boss_marker), "mid", "food");
            Slider(boss_marker, "timing", 0, 1);
            Obj("bubble_pos", boss_marker, 0, 1.2f);
            PlayerLoop.MakePrefab(boss_marker);
            boss.gameObject.Add<BossController>(b =>
            {
                b.multi_marker = boss_marker;
                // The same two offsets as the road blockers' positions.
                b.offset_points = new[] { Obj("offset_1", boss.gameObject, -0.4f, 0.3f), Obj("offset_2", boss.gameObject, -0.4f, -0.3f) };
            });

            EnemyBlackKnight knight = Enemy<EnemyBlackKnight>("black_knight", E_ENEMY_TYPES.ENEMY_GOBLIN, 5, 0.6f, "knight_trophy");
            knight.boss_name = "black_knight";
            knight.bubble_pos = Obj("bubble_pos", knight.gameObject, 0, 0.8f);
            // Two item_sword, exactly what the chest yields.
            knight.need_res_type = Art("item_sword");
            knight.need_res_count = 2;
            knight.multi_marker = Obj("knight_marker");
            // Only stage1_icons starts active. The sword loop after it finds stage2_icons by name,
            // so it must run after this loop.
            for (int i = 1; i <= 3; i++)
                Obj("stage" + i + "_icons", knight.multi_marker, 0, 0.8f, i == 1);
            for (int i = 1; i <= 2; i++)
                Pic(knight.multi_marker.transform.Find("stage2_icons").gameObject, "sword" + i, "sword", 0.2f * i);
            PlayerLoop.MakePrefab(knight.multi_marker);

            GameObject enemies = Obj("enemies");
            // The west path runs from the west camp (-3, 0), waypoint 35, to waypoint 33. The
            // village path runs from the same camp to (2, 0), waypoint 16. The east path runs from
            // the east camp (8, 0), waypoint 22, to (1, 0), waypoint 15.
            enemies.Add<Graf>(g => { g.graph_name = "west_path"; g.points.AddRange(new[] { new Vector3(-3, 0), new Vector3(-1, 0) }); });
            enemies.Add<Graf>(g => { g.graph_name = "village_path"; g.points.AddRange(new[] { new Vector3(-3, 0), new Vector3(2, 0) }); });
            enemies.Add<Graf>(g => { g.graph_name = "east_path"; g.points.AddRange(new[] { new Vector3(8, 0), new Vector3(1, 0) }); });
            // Skeletons: by day, count 2, timer 30, start 20. Witches: by night, count 2, timer 8,
            // start 3, with the lake as block object. The two bosses come by day, one each, at
            // starts of 80 and 100, with a limit of 1.
            enemies.Add<CEnemyController>(c => c.enemies_base.AddRange(new[]
            {
                Base("west_path", skeleton, true, 2, 30, 20),
                Base("east_path", witch, false, 2, 8, 3, lake),
                Base("village_path", boss, true, 1, 0, 80, null, 1),
                Base("village_path", knight, true, 1, 0, 100, null, 1)
            }));
        }

        /// <summary>
        /// A chain of hints: the field, then a tree, then the enemies.
        /// </summary>
        static void Tutorials()
        {
            GameObject root = Obj("tutorials");
            // Built back to front, because each hint takes its successor: the third comes first.
            // It has no end object and uses start_time 2 and end_time 15.
            TutorialEntry third = Hint(root, "tutorial_3", null, null, null);
            third.start_time = 2;
            third.end_time = 15;
            // The first hint ends when the field reaches cooldown, and the second when tree_1
            // reaches inactive. Hints are created inactive, and only the first is switched on.
            TutorialEntry first = Hint(root, "tutorial_1", field, "cooldown", Hint(root, "tutorial_2", tree, "inactive", third));
            first.start_time = 1;
            first.gameObject.SetActive(true);
        }

        static TutorialEntry Hint(GameObject root, string text, CUniversalObject end, string end_stage, TutorialEntry next)
        {
            GameObject go = Obj(text, root, 0, 0, false);
            Pic(go, "panel", "hint_panel", 1, 1);
            Pic(go, "arrow");
            return go.Add<TutorialEntry>(t =>
            {
                t.text = text;
                t.end_object = end;
                // A null stage name becomes an empty string.
                t.end_object_stage_name = end_stage ?? "";
                // Uses Unity's Object test, so with no end object the arrow has no target.
                t.dynamic_arrow_target = end ? end.gameObject : null;
                t.next = next;
            });
        }
    }
}
