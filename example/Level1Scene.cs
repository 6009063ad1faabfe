/*
 * Builds Level_1 from scratch in code. Build calls every step in a fixed order, because later
 * steps read static fields set by earlier ones. Services sets up the level's sounds, awards,
 * starting resources, objectives, dialog and day length. Canvas builds the whole UI and hands each
 * controller the Texts, Images and buttons built beside it. R is the shared way every step writes
 * a resource list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using game;
using UnityEngine;
using UnityEngine.UI;
using static example.Make;

namespace example
{
    /// <summary>
    /// Level_1: one of each thing the game's scripts serve. This part holds the level's services
    /// and its UI; Level1Objects the roads, the objects and the altars; Level1People the people,
    /// the enemies and the tutorial.
    /// </summary>
    public static partial class Level1
    {
        /// <summary>
        /// The four base resources in display order. Both the panel texts and the controller's
        /// BaseResources are built from this array, so their indexes line up.
        /// </summary>
        static readonly string[] base_resources = { "food", "wood", "gold", "mana" };

        static GameObject canvas;
        /// <summary>
        /// Set by Canvas. The result and menu buttons call into it when pressed.
        /// </summary>
        static CLevelController level;

        /// <summary>
        /// The order is required: canvas before the bonfire button, points before any Thing, the
        /// prefabs before the hirers and altars, and field, tree and lake before the enemy bases
        /// and hints.
        /// </summary>
        public static void Build()
        {
            Scenes.Common();
            Services();
            Canvas();
            Roads();
            Prefabs();
            Objects();
            Altars();
            People();
            Enemies();
            Tutorials();
        }

        /// <summary>
        /// A resource list from (name, count) pairs.
        /// </summary>
        static ResourceList R(params object[] pairs)
        {
            // Arguments alternate a name and an int: R("gold", 10, "item_gem", 1) adds 10 gold and
            // 1 item_gem. An odd count reads past the array, a wrong type fails the cast, and no
            // arguments give an empty list.
            ResourceList r = new ResourceList();
            for (int i = 0; i < pairs.Length; i += 2)
                r.AddResource(Art((string)pairs[i]), (int)pairs[i + 1]);
            return r;
        }

        static void Services()
        {
            GameObject services = Obj("level");
            services.Add<LevelSounds>(s =>
            {
                // Every public field of LevelSounds gets a clip named after it, so each of those
                // fields must accept an AudioClip.
                foreach (FieldInfo f in typeof(LevelSounds).GetFields())
                    f.SetValue(s, new AudioClip { name = f.Name });
            });
            services.Add<CInGameAwards>();
            services.Add<CLevelConfig>(c =>
            {
                // The level starts with 50 food, 30 wood, 30 gold, 20 mana and 3 workers.
                c.start_resorce = R("food", 50, "wood", 30, "gold", 30, "mana", 20);
                c.start_worker_count = 3;
                // Stage 1 is the built stage of both the mill and the lumbercamp.
                c.objectives.Add(new CObective { object_name = "mill", stage = 1, icon = Art("mill") });
                c.objectives.Add(new CObective { object_name = "lumbercamp", stage = 1, icon = Art("lumbercamp") });
                // the speaker of each line: the three of the start dialog, then the two of the end
                c.DialogSprites = Array.ConvertAll(new[] { "d_hero", "d_raven", "d_hero", "d_raven", "d_hero" }, Art);
                c.dialog_key = "Level_1_start_";
                c.end_dialog_key = "Level_1_end_";
                c.next_cartoon = "Cartoon_1";
                c.day_time = 60;
                c.night_time = 30;
            });
        }

        static void Canvas()
        {
            canvas = Obj("canvas", null, 0, 0, true, true);
            // The UI area is 1280 by 720.
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
            canvas.Add<AudioSource>();

            GameObject resources = Obj("resource_panel", canvas, -500, 330, true, true);
            List<Text> texts = new List<Text>();
            // texts.Count serves as the loop index: the k-th resource's icon sits at x = 100k and
            // its text at 100k + 40. Gold, the third, has its icon at 200 and its text at 240.
            foreach (string r in base_resources)
            {
                Image(resources, r + "_icon", r, texts.Count * 100);
                Text t = Text(resources, r + "_text", "", texts.Count * 100 + 40);
                Animators.Add(t.gameObject);
                texts.Add(t);
            }
            GameObject income = Obj("income_label", null, 0, 0, true, true);
            Image(income, "icon");
            income.Add<Text>();
            // Built once outside the canvas and turned into the prefab the controller spawns under
            // income_texts.
            CIncomeText income_prefab = Prefab(income.Add<CIncomeText>());
            // Kept in level so the buttons Panels builds can call it.
            level = canvas.Add<CLevelController>(c =>
            {
                c.BaseResources = Array.ConvertAll(base_resources, Art);
                c.resource_text = texts;
                c.level_number_text = Text(canvas, "level_number_text", "", 0, 300);
                c.IncomeTextPrefrab = income_prefab;
                c.incomParent = Obj("income_texts", canvas, 0, 0, true, true).transform;
                c.add_resource_clip = new AudioClip { name = "add_resource" };
                c.end_level_clip = new AudioClip { name = "end_level" };
            });
            canvas.Add<HitCircle>();
            // The cheats cover item_sword as well as the four base resources.
            canvas.Add<CLevelCheats>(c => c.cheatsResources = Array.ConvertAll(new[] { "food", "wood", "gold", "mana", "item_sword" }, Art));

            GameObject objectives = Obj("objectives_panel", canvas, 500, 300, true, true);
            canvas.Add<CObjectivesController>(o =>
            {
                // Two slots, one per objective in CLevelConfig, each 40 below the last.
                for (int i = 0; i < 2; i++)
                {
                    o.objective_icons.Add(Image(objectives, "objective_icon" + i, null, 0, -40 * i));
                    o.objective_texts.Add(Text(objectives, "objective_text" + i, "", 40, -40 * i));
                }
            });
            GameObject inventory = Obj("inventory_panel", canvas, 500, -300, true, true);
            inventory.Add<CUIinventory>(u =>
            {
                // Three slots 60 apart, with each text 30 to the right of its icon.
                for (int i = 0; i < 3; i++)
                {
                    u.item_icons.Add(Image(inventory, "item_icon" + i, null, 60 * i));
                    u.item_texts.Add(Text(inventory, "item_text" + i, "", 60 * i + 30));
                }
            });

            Bubble();
            Dialog();
            Timing();
            Panels();
            Scenes.CursorButton(canvas);
        }

        /// <summary>
        /// The bubble: a title and rows of icons and counts; a row's first Text is its label.
        /// </summary>
        static void Bubble()
        {
            GameObject bubble = Obj("bubble", canvas, 0, 0, true, true);
            bubble.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 160);
            canvas.Add<CBubble>(b =>
            {
                b.bubble = bubble;
                b.Title = Text(bubble, "title");
                // The need counts are drawn in red. The now and after rows get one slot each, the
                // others three.
                b.NeedRow = Row(bubble, "need_row", "need_text", new Color(1, 0.3f, 0.3f, 1), "postfix_text");
                b.IncomeRow = Row(bubble, "income_row", "income_text", Color.white, null);
                b.NowRow = Row(bubble, "now_row", "now_text", Color.white, null, 1);
                b.AfterRow = Row(bubble, "after_row", "after_text", Color.white, null, 1);
                b.HeroImage = Image(bubble, "hero_image");
                b.Picture = Image(bubble, "picture");
            });
        }

        /// <summary>
        /// Children in order: the label, then an icon and a count for each slot, then the postfix
        /// if given. With 3 slots and a postfix, that makes eight children.
        /// </summary>
        static GameObject Row(GameObject bubble, string name, string label, Color color, string postfix, int slots = 3)
        {
            GameObject row = Obj(name, bubble, 0, 0, true, true);
            Text(row, label);
            for (int i = 0; i < slots; i++)
            {
                Image(row, name + "_icon" + i);
                Text(row, name + "_count" + i).color = color;
            }
            if (postfix != null)
                Text(row, postfix);
            return row;
        }

        static void Dialog()
        {
            // The dialog panel starts hidden, 200 below the centre.
            GameObject panel = Obj("dialog_panel", canvas, 0, -200, false, true);
            canvas.Add<CDialog>(d =>
            {
                d.dialog_panel = panel;
                // The hero portrait is on the left at -400 and the raven on the right at 400, with
                // each speech bubble at half that distance.
                d.pers_left = Image(panel, "pers_left", "d_hero", -400);
                d.pers_right = Image(panel, "pers_right", "d_raven", 400);
                d.bubble_left = Obj("bubble_left", panel, -200, 0, true, true);
                Text(d.bubble_left, "text_left");
                d.bubble_right = Obj("bubble_right", panel, 200, 0, true, true);
                Text(d.bubble_right, "text_right");
            });
        }

        /// <summary>
        /// The medal windows, day and night and the darkness (with the bonfires' halo template).
        /// </summary>
        static void Timing()
        {
            GameObject darkness = Obj("darkness", canvas, 0, 0, true, true);
            // Black at alpha 0, so the darkness is invisible until its alpha is raised. It is
            // created before the timing panel, so the panel draws on top of it.
            Image dark = darkness.Add<Image>(i => i.color = new Color(0, 0, 0, 0));
            GameObject halo = Obj("fire_halo", darkness, 0, 0, true, true);
            // The halo component starts disabled.
            halo.Add<Halo>(h => h.enabled = false);
            Animators.Add(halo);

            GameObject panel = Obj("timing_panel", canvas, 0, 330, true, true);
            panel.Add<CLevelTiming>(t =>
            {
                t.gold_image = Image(panel, "gold_image").gameObject;
                t.silver_image = Image(panel, "silver_image").gameObject;
                t.bronze_image = Image(panel, "bronze_image").gameObject;
                t.freeze_image = Image(panel, "freeze_image").gameObject;
                // The freeze image starts fully transparent, and so does the night image below.
                t.freeze_image.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                t.gold_star_image = Animators.Add(Image(panel, "gold_star").gameObject).gameObject;
                t.silver_star_image = Animators.Add(Image(panel, "silver_star").gameObject).gameObject;
                t.snow_particle = Obj("snow", panel).Add<ParticleSystem>();
                t.darkness_image = dark;
                t.day_image = Image(panel, "day_image");
                t.night_image = Image(panel, "night_image");
                t.night_image.color = new Color(1, 1, 1, 0);
                t.day_timer = Image(panel, "day_timer");
            });
        }

        /// <summary>
        /// Fireworks, the results, the in-game menu with its confirm panel, the tutorial window.
        /// </summary>
        static void Panels()
        {
            Obj("fireworks", canvas, 0, 0, false);

            // The result panel starts hidden.
            GameObject result = Obj("level_result_panel", canvas, 0, 0, false, true);
            CLevelResult results = result.Add<CLevelResult>(r =>
            {
                r.title = Text(result, "result_title", "Level complete");
                r.total_text = Text(result, "total_text");
                r.time_text = Text(result, "time_text");
                r.resources_text = Text(result, "resources_text");
                r.buildings_text = Text(result, "buildings_text");
                foreach (string medal in new[] { "gold", "silver", "bronze" })
                    r.medals.Add(Image(result, medal + "_medal"));
                // All three medals start disabled.
                r.medals.ForEach(m => m.enabled = false);
            });
            Button(result, "continue_button", results.continueButtonPress);
            // level is read when the button is pressed.
            Button(result, "replay_button", () => level.moveToScene("RestartScene"));

            GameObject menu = Obj("in_game_menu", canvas, 0, 0, false, true);
            Button(menu, "resume_button", () => level.showInGameMenu(false));
            // The map, restart and main menu buttons each pass their scene name to
            // showSimplePanel.
            Button(menu, "map_button", () => level.showSimplePanel("MapScene"));
            Button(menu, "restart_button", () => level.showSimplePanel("RestartScene"));
            Button(menu, "menu_button", () => level.showSimplePanel("MainMenuScene"));
            Button(menu, "guide_button", null).gameObject.Add<GuideScene>();
            GameObject confirm = Obj("simple_panel", menu, 0, 0, false, true);
            Text(confirm, "title");
            Button(confirm, "yes_button", null);
            // The no button only hides the confirm panel.
            Button(confirm, "no_button", () => confirm.SetActive(false));

            // The tutorial window starts hidden and has a Button on its panel and a text.
            GameObject tutorial = Obj("tutorial_panel", canvas, 0, 0, false, true);
            tutorial.Add<Button>();
            Text(tutorial, "tutorial_text");
        }
    }
}
