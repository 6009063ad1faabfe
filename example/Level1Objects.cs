/*
 * Lays out Level_1's world of waypoints, objects, hirers, hazards and altars. Roads fills the
 * shared waypoint list that Thing reads to place every object, so Roads must run before any Thing
 * call, Prefabs included. Prefabs keeps the worker, mercenary and ice block in static fields,
 * which Objects and Altars then hand to hirers and altar effects. Each object is a
 * CUniversalObject whose stages are reached by index. Hire, Toggle, Once and the fire and tower
 * wiring hook listeners onto stages[0] or stages[1], so the order of stages given to Thing
 * matters.
 */
using System.Collections.Generic;
using game;
using UnityEngine;
using UnityEngine.UI;
using static example.Make;
using Mode = game.Stage.Mode;

namespace example
{
    public static partial class Level1
    {
        /// <summary>
        /// Filled once by Roads. The place index passed to Thing looks up its position here, and
        /// CWaypoins is given this same list object, so both work from the same indexes.
        /// </summary>
        static List<Waypoint> points;
        /// <summary>
        /// Set by Prefabs, then read by Hire, the unit controller and the mercenary altar.
        /// </summary>
        static CWorker worker_prefab, mercenary_prefab;
        /// <summary>
        /// ice_block goes to the freeze and harvest altars, and lake becomes the witches' block
        /// object. field and tree end the tutorial hints. tree keeps only the last tree made.
        /// </summary>
        static CUniversalObject ice_block, field, tree, lake;

        /// <summary>
        /// (x, y, linked waypoint) from waypoint 15 on; 0 is home (the castle), 1 the road up to
        /// the altars (2..14, x -6..6).
        /// </summary>
        static readonly float[] road =
        {
            1, 0, 0,   2, 0, 15,   3, 0, 16,   4, 0, 17,   5, 0, 18,   6, 0, 19,   7, 0, 20,   8, 0, 21,   // 15..22: 19 blocker, 21 lake, 22 east camp
            8, -1, 22, 1, -1, 15,  2, -1, 16,  3, -1, 17,  4, -1, 18,  1, 1, 15,   2, 1, 16,   3, 1, 17,   // 23 chest, 24 field, 25 26 trees, 27 mine, 28 mill, 29 lumbercamp, 30 bonfire
            4, -2, 27, 3, -2, 26,  -1, 0, 0,   -2, 0, 33,  -3, 0, 34,  -1, -1, 33                          // 31 fire, 32 ent, 35 west camp, 36 tower
        };

        /// <summary>
        /// Index 1 sits at (0, 1.5) linked to 0, and the loop adds 2..14 in a row at y = 3. Each
        /// row point links to the point added just before it, except x = 0 (index 8), which links
        /// to 1. x = -6 (index 2) also links to 1, because points.Count - 1 is 1 at that moment.
        /// </summary>
        static void Roads()
        {
            points = new List<Waypoint> { new Waypoint(), new Waypoint { position = new Vector3(0, 1.5f), links = { 0 } } };
            for (int x = -6; x <= 6; x++)
                points.Add(new Waypoint { position = new Vector3(x, 3), links = { x == 0 ? 1 : points.Count - 1 } });
            // Joins x = 0 to x = -1. Without it, the left half of the row would reach the rest
            // only through the link from x = -6 to waypoint 1.
            points[8].links.Add(7);
            // Each triple becomes the next waypoint: the second triple (2, 0, 15) gives waypoint
            // 16 at (2, 0), linked to 15. road.Length must stay a multiple of three.
            for (int i = 0; i < road.Length; i += 3)
                points.Add(new Waypoint { position = new Vector3(road[i], road[i + 1]), links = { (int)road[i + 2] } });
            Obj("roads").Add<CWaypoins>(w => w.points = points);
        }

        /// <summary>
        /// A null need or incom becomes an empty ResourceList, so callers can leave either out.
        /// next is stored as next_stage, through which an object's stages chain: the mine's four
        /// stages name 1, 2, 3 and 0 in turn.
        /// </summary>
        static Stage St(string name, Mode mode, float time, int next, ResourceList need = null, ResourceList incom = null, bool built = false)
        {
            Stage s = new Stage { StageName = name, mode = mode, WorkTime = time, next_stage = next, built = built };
            s.Need.Resources = need ?? new ResourceList();
            s.Incom.Resources = incom ?? new ResourceList();
            return s;
        }

        /// <summary>
        /// An object on its waypoint: a main image, the reachable and ordered marks, a finger cursor.
        /// </summary>
        static CUniversalObject Thing(string go_name, string name, int place, params Stage[] stages)
        {
            // place must be a valid index into points, so Roads has to have run already. The
            // object is created at that waypoint's position.
            Vector3 p = points[place].position;
            GameObject go = Obj(go_name, null, p.x, p.y);
            Pic(go, "main_image", name);
            Obj("reachable_mark", go);
            Obj("v_marker", go, 0, 0.5f, false);
            Scenes.CursorOn(go, CURSOR_TYPE.FINGER_CURSOR);
            // The stages keep the order given, which later code relies on when it reads stages[0]
            // and stages[1] directly.
            return go.Add<CUniversalObject>(u =>
            {
                u.Name = name;
                u.place_pos = place;
                u.config.stages.AddRange(stages);
            });
        }

        /// <summary>
        /// Relies on the main_image child that Thing creates. Transform.Find returns null for a
        /// missing child, and reading gameObject from that null would throw.
        /// </summary>
        static GameObject MainImage(CUniversalObject u)
        {
            return u.transform.Find("main_image").gameObject;
        }

        /// <summary>
        /// The exclamation mark over an object: when its need can be paid, or when its road home is open.
        /// </summary>
        static void Exclaim(CUniversalObject u, bool path)
        {
            GameObject mark = Obj("exclamation", u.gameObject, 0, 0.6f, false);
            u.gameObject.Add<Exclamation>(e =>
            {
                // path turns on exactly one monitor: true watches the road home, false watches
                // whether the need can be paid. SpellMark later switches the resource monitor off
                // as well.
                e.path_monitoring = path;
                e.resource_monitoring = !path;
                Shows(e.enable_events, mark, true);
                Shows(e.disable_events, mark, false);
            });
        }

        /// <summary>
        /// Builds the body every unit shares (animated image, star, timing slider, radar box,
        /// hidden effect children, sound) and then adds the T component. walking chooses between
        /// two waiting modes: true gives a 5 s invisible timer, and false sets it to
        /// float.MaxValue.
        /// </summary>
        static T Person<T>(string name, E_PEOPLE_TYPE type, float speed, bool walking) where T : CWorker
        {
            GameObject go = Obj(name);
            Animators.Add(Pic(go, "image", name).gameObject, Animators.Worker);
            Pic(go, "star");
            Slider(go, "timing", 0, 0.6f);
            Box(Obj("radar_zone", go), 1);
            foreach (string effect in new[] { "contusion", "scary_particle", "invisible_particle", "shield" })
                Obj(effect, go, 0, 0, false);
            go.Add<SoundActivator>();
            T w = go.Add<T>(p =>
            {
                p.unit_type = type;
                p.speed = speed;
                // walkers wander hidden; the others stand at home in sight
                p.walking_wait_state = walking;
                p.invisible_wait_state = walking;
                p.invisible_timer = walking ? 5 : float.MaxValue;
            });
            // walk_speed is set by name and is half of speed: the worker's 2 gives 1, and the
            // mercenary's and hero's 2.5 give 1.25.
            Set(w, "walk_speed", speed / 2);
            return w;
        }

        static void Prefabs()
        {
            // The worker goes straight from Person to Prefab, and the returned component is what
            // the field keeps.
            worker_prefab = Prefab(Person<CWorker>("worker", E_PEOPLE_TYPE.E_WORKER, 2, true));
            mercenary_prefab = Person<CWorker>("mercenary", E_PEOPLE_TYPE.E_MERCENARY, 2.5f, false);
            // The weapon is attached before Prefab is called, so the object passed in already
            // carries it.
            mercenary_prefab.gameObject.Add<FightingWeapon>();
            Prefab(mercenary_prefab);
            // Placed at waypoint 0. Its first stage is 2 s of worker time that yields 3 mana and
            // moves on to stage 1, which has no mode and names itself as next.
            ice_block = Thing("ice_block", "ice_block", 0, St("ice", Mode.WORKER, 2, 1, null, R("mana", 3)), St("inactive", Mode.NONE, 0, 1));
            ice_block.gameObject.Add<BoxCollider2D>();
            Prefab(ice_block);
        }

        static void Objects()
        {
            // the castle: a click pays its stage's need, the mercenary price, and hires one
            CUniversalObject castle = Thing("castle", "castle", 0, St("castle", Mode.CLICK, 1, 0, R("gold", 10)));
            // Gold is taken with a step of 5 against the castle stage's need of 10 gold.
            castle.gameObject.Add<NeedStepByStep>(n => { n.Resource = Art("gold"); n.step = 5; });
            CUniversalObject house = Thing("house", "house", 0, St("house", Mode.CLICK, 1, 0, R("food", 20)));
            // SetParent with false keeps the house's local values, which still hold waypoint 0's
            // world position. The next line zeroes them so the house sits exactly on the castle.
            house.transform.SetParent(castle.transform, false);
            house.transform.localPosition = Vector3.zero;
            // Both the castle's and the house's only stage name 0, their own index, as next.
            Hire(castle, mercenary_prefab, "mercenary_button");
            Hire(house, worker_prefab, "worker_button");

            // Costs 5 food and 4 s of worker time and yields 20 food, a net gain of 15. It then
            // cools down on its own for 5 s before returning to stage 0.
            field = Thing("food_field", "food_field", 24, St("field", Mode.WORKER, 4, 1, R("food", 5), R("food", 20)), St("cooldown", Mode.AUTO, 5, 0));
            // Sprites field_0 to field_3, added in that order.
            MainImage(field).Add<CImageHolder>(h => { for (int i = 0; i < 4; i++) h.Sprites.Add(Art("field_" + i)); });
            Obj("leafs", field.gameObject, 0, 0, false);
            Exclaim(field, false);
            // Counts down, so the static tree field ends on tree_1 at waypoint 25; tree_2 goes to
            // 26. Each tree yields 10 wood for 3 s of work, then rests in inactive, whose next is
            // 0.
            for (int i = 2; i >= 1; i--)
            {
                // the first tree is the tutorial's
                tree = Thing("tree_" + i, "tree", 24 + i, St("active", Mode.WORKER, 3, 1, null, R("wood", 10)), St("inactive", Mode.NONE, 0, 0));
                Animators.Add(MainImage(tree));
            }
            // Stages 1 to 3 each yield 10 gold for 3 s of work and pass on to the next. Stage 3
            // also yields one item_gem and names 0, the empty stage with no mode. A run from stage
            // 1 gives 30 gold and one gem.
            CUniversalObject mine = Thing("gold_mine", "gold_mine", 27, St("empty", Mode.NONE, 0, 1), St("stage1", Mode.WORKER, 3, 2, null, R("gold", 10)),
                St("stage2", Mode.WORKER, 3, 3, null, R("gold", 10)), St("stage3", Mode.WORKER, 3, 0, null, R("gold", 10, "item_gem", 1)));
            // Starts past the empty stage, so the mine opens with gold to dig.
            mine.config.current_stage = 1;
            Pic(MainImage(mine), "gold5");
            Obj("gold_anim", mine.gameObject).Add<ParticleSystem>();

            CUniversalObject blocker = Thing("road_blocker", "stone", 19, St("active", Mode.WORKER, 3, 1, R("food", 10)), St("inactive", Mode.NONE, 0, 1));
            lake = Thing("lake", "lake", 21, St("water", Mode.NONE, 0, 1), St("inactive", Mode.NONE, 0, 0));
            // Alpha 0, so the lake's image is present but not seen.
            MainImage(lake).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            // Both become road blockers with the same two spots beside them, at (-0.4, 0.3) and
            // (-0.4, -0.3).
            foreach (CUniversalObject b in new[] { blocker, lake })
            {
                b.road_blocker = true;
                b.gameObject.Add<RoadBlockerPositions>(r => r.positions.AddRange(new[] { new Vector3(-0.4f, 0.3f), new Vector3(-0.4f, -0.3f) }));
            }
            // beyond the lake: the hero opens it
            CUniversalObject chest = Thing("chest", "chest", 23, St("closed", Mode.WORKER, 2, 1, null, R("gold", 30, "item_sword", 2)), St("open", Mode.NONE, 0, 1));
            // Only the hero works the closed chest. Its two item_sword match the two that the
            // black knight asks for.
            chest.config.stages[0].worker_type = E_PEOPLE_TYPE.E_HERO;
            Exclaim(chest, true);

            foreach (string name in new[] { "mill", "lumbercamp" })
            {
                bool mill = name == "mill";
                // The mill's ruins need 20 wood, and the rebuilt mill yields 15 food. The
                // lumbercamp's ruins need 30 food, and it yields 10 wood. Stage 1 is marked built
                // and names itself as next, so its work repeats. It is also the stage the level
                // objectives check.
                CUniversalObject b = Thing(name, name, mill ? 28 : 29, St("ruins", Mode.WORKER, 3, 1, mill ? R("wood", 20) : R("food", 30)),
                    St(name, Mode.WORKER, 3, 1, null, mill ? R("food", 15) : R("wood", 10), true));
                b.gameObject.Add<UpgradeBuilding>();
                b.gameObject.Add<YankeeBuilding>(y => y.work_timer = 8);
            }

            // The bonfire button is made on canvas, so Canvas must have run before Objects.
            Bonfire();
            Hazards();
            Tower();
        }

        /// <summary>
        /// An AddWorker on the object (its stage's end hires), a button that clicks it.
        /// </summary>
        static void Hire(CUniversalObject u, CWorker prefab, string button)
        {
            // add runs when stage 0 ends, so the object needs at least one stage. WorkerPrefrab is
            // set by name through Set.
            AddWorker hire = u.gameObject.Add<AddWorker>(a =>
            {
                Set(a, "WorkerPrefrab", prefab);
                a.anim_name = "dance";
                a.dance_timer = 1.5f;
            });
            u.config.stages[0].on_stage_end.AddListener(hire.add);
            // The button calls the object's own OnMouseUp, so pressing it acts like clicking the
            // object. It sits at (0.5, -0.5) from the object.
            Button b = Button(u.gameObject, button, u.OnMouseUp, 0.5f, -0.5f);
            Bubbled(b.gameObject, "add_" + prefab.name);
        }

        static ButtonBubble Bubbled(GameObject button, string title)
        {
            // The title is set by name, and hovering shows or hides the bubble.
            ButtonBubble bubble = button.Add<ButtonBubble>(b => Set(b, "title", title));
            Hover(button, bubble.showBubble, bubble.hideBibble);
            return bubble;
        }

        static void Bonfire()
        {
            // Waypoint 30. Its only stage needs 5 wood and names 0 as next.
            CUniversalObject place = Thing("bonfire", "bonfire", 30, St("bonfire", Mode.WORKER, 10000, 0, R("wood", 5)));
            // Made with no handler. The Bonfire component that handles the press takes this
            // button's icon, so it can only be added afterwards, and the listener is attached at
            // the end.
            Button button = Button(canvas, "bonfire_button", null, 300, -300);
            Bubbled(button.gameObject, "add_worker");
            Image icon = Image(button.gameObject, "icon", "bonfire_icon");
            Bonfire fire = place.gameObject.Add<Bonfire>(b =>
            {
                // The radar is a circle of radius 1.5 around the bonfire.
                b.radar = Circle(place.gameObject, "radar", 1.5f);
                b.radar_image = Pic(place.gameObject, "radar_image");
                b.button_image = icon;
                b.button_marker = Pic(place.gameObject, "marker");
                b.resource = Art("wood");
            });
            button.onClick.AddListener(fire.buttonPress);
        }

        /// <summary>
        /// The ent by the second tree, and a fire by the gold mine that smoulders 20 s, burns 30 s
        /// and so on.
        /// </summary>
        static void Hazards()
        {
            // The ent has no stages; EntAgressive drives it, with a radar of radius 1.3.
            CUniversalObject ent = Thing("ent", "ent", 32);
            Animators.Add(MainImage(ent));
            ent.gameObject.Add<EntAgressive>(e =>
            {
                e.radar = Circle(ent.gameObject, "radar", 1.3f);
                e.radar_image = Pic(ent.gameObject, "radar_image");
                e.ent_sound = new AudioClip { name = "ent" };
            });

            // Stage 0 (active) has no mode and 0 time. Stage 1 (inactive) runs 20 s on its own and
            // then returns to 0.
            CUniversalObject fire = Thing("fire", "fire", 31, St("active", Mode.NONE, 0, 1), St("inactive", Mode.AUTO, 20, 0));
            CircleCollider2D zone = fire.gameObject.Add<CircleCollider2D>(c => c.radius = 1);
            // The collider of radius 1 is the fire's zone: it is enabled when the active stage
            // starts and disabled when the inactive one starts.
            fire.config.stages[0].on_stage_start.AddListener(() => zone.enabled = true);
            fire.config.stages[1].on_stage_start.AddListener(() => zone.enabled = false);
            // The fire begins in its inactive stage.
            fire.config.current_stage = 1;
            Slider(fire.gameObject, "fire_timing", 0, 0.6f);
            fire.gameObject.Add<FireAgressive>();
        }

        /// <summary>
        /// A tower paid step by step, then built; its cannon swings the radar over the west road.
        /// </summary>
        static void Tower()
        {
            // The ruins stage lists no need of its own. Instead it is marked step_by_step, and
            // NeedStepByStep takes gold with step 10 and need_count 30, three steps of 10.
            CUniversalObject tower = Thing("tower", "tower", 36, St("ruins", Mode.WORKER, 3, 1), St("tower", Mode.NONE, 0, 1, null, null, true));
            tower.config.stages[0].step_by_step = true;
            tower.gameObject.Add<NeedStepByStep>(n => { n.Resource = Art("gold"); n.step = 10; n.need_count = 30; });
            tower.gameObject.Add<UpgradeBuilding>();
            Tower t = tower.gameObject.Add<Tower>();
            // The Tower component is switched off when the ruins stage starts and on when the
            // built stage starts.
            tower.config.stages[0].on_stage_start.AddListener(() => t.enable(false));
            tower.config.stages[1].on_stage_start.AddListener(() => t.enable(true));
            CannonRotate cannon = tower.gameObject.Add<CannonRotate>(c =>
            {
                c.head = Pic(tower.gameObject, "head");
                c.radar_image = Pic(tower.gameObject, "radar_image").gameObject;
                // Three positions with radars of radius 0.8 at offset (i - 1, 1). i = 0 gives (-1,
                // 1), up and to the left of the tower, which stands at waypoint 36, (-1, -1).
                for (int i = 0; i < 3; i++)
                    c.positions.Add(new CannonPos { head_image = Art("head_" + i), radar = Circle(tower.gameObject, "radar_" + i, 0.8f, i - 1, 1) });
            });
            // Assigned after CannonRotate is added, because its setter is what fills positions.
            // The tower starts with the first, leftmost radar.
            t.radar = cannon.positions[0].radar;
        }

        /// <summary>
        /// An altar with its effect component: a click pays mana and a worker presses it, then the
        /// effect lasts the active stage, then the altar recharges.
        /// </summary>
        static T Altar<T>(string kind, int place, System.Action<T> set = null) where T : Component
        {
            // The three stages cycle 0, 1, 2, 0: 5 mana and 2 s of worker time, then 10 s of
            // effect, then 10 s of recharge. place runs from 2 to 14 along the row at y = 3, so an
            // altar's x is place - 8; the freeze altar at 2 stands at x = -6.
            CUniversalObject altar = Thing(kind + "_altar", kind + "_altar", place, St("press_stage", Mode.WORKER, 2, 1, R("mana", 5)),
                St("active_stage", Mode.AUTO, 10, 2), St("default_stage", Mode.AUTO, 10, 0));
            altar.gameObject.Add<BoxCollider2D>();
            Animators.Add(Obj("indicator_anim", Obj("indicator", altar.gameObject, 0, 0.4f)));
            Exclaim(altar, false);
            // Returns the effect component configured by set, which Toggle, Once and SpellMark
            // then work on.
            return altar.gameObject.Add(set);
        }

        /// <summary>
        /// The effect on at the active stage's start, off at its end.
        /// </summary>
        static void Toggle<T>(T c, System.Action<T, bool> effect) where T : Component
        {
            // Reads stages[1], which is the active stage only on objects built by Altar.
            Stage active = c.GetComponent<CUniversalObject>().config.stages[1];
            active.on_stage_start.AddListener(() => effect(c, true));
            active.on_stage_end.AddListener(() => effect(c, false));
        }

        static void Once<T>(T c, System.Action<T> effect) where T : Component
        {
            // Hooks only the start, so the effect runs once each time the active stage begins.
            c.GetComponent<CUniversalObject>().config.stages[1].on_stage_start.AddListener(() => effect(c));
        }

        /// <summary>
        /// The altar's "!" as the spell's mark (its script switches it): it watches neither resources nor roads.
        /// </summary>
        static T SpellMark<T>(T c) where T : Component
        {
            // Needs the Exclamation that Altar adds through Exclaim with path false, whose path
            // monitor is already off.
            c.GetComponent<Exclamation>().resource_monitoring = false;
            return c;
        }

        static void Altars()
        {
            // Relies on Prefabs having run: the freeze and harvest altars take the ice block, and
            // the mercenary altar takes the mercenary.
            Toggle(Altar<FreezeEnemy>("freeze", 2, f => f.iceblock_prefab = ice_block), (f, b) => f.enableAltar(b));
            Toggle(Altar<FrozenLake>("lake", 3), (l, b) => l.enableAltar(b));
            Once(Altar<GrowUpGold>("gold", 4), g => g.grow());
            Once(Altar<GrowUpTree>("tree", 5), g => g.grow());
            Once(SpellMark(Altar<HarvestOfLife>("harvest", 6, h => h.iceblock_prefab = ice_block)), h => h.enableAltar());
            Once(Altar<KillAllEnemies>("kill", 7), k => k.enableAltar());
            Once(SpellMark(Altar<MagicFougas>("fougas", 8)), m => m.enableAltar());
            Toggle(SpellMark(Altar<MagicSilence>("silence", 9)), (m, b) => m.enableAltar(b));
            Toggle(Altar<SpeedGrowField>("field", 10, f => f.delta_time = 2), (f, b) => f.enableAltar(b));
            Toggle(Altar<SpeedUpController>("speed", 11), (s, b) => s.enableAltar(b));
            Toggle(Altar<SuperMercenary>("mercenary", 12, s => s.warrior_prefab = mercenary_prefab), (s, b) => s.enableAltar(b));
            Toggle(Altar<WorkerShieldController>("shield", 13), (s, b) => s.enableShields(b));
            Toggle(Altar<WorkerUntouchController>("untouch", 14), (u, b) => u.enableUntouch(b));
        }
    }
}
