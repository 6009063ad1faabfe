/*
 * Drives a scene from the console. Main reads the arguments, registers the scenes, loads one
 * scene, runs a first frame and then hands each trimmed line of standard input to Run. Run turns a
 * command into input for PlayerLoop, into direct calls of the target's pointer handler interfaces,
 * or into a printed report from Show and ShowAll. Most commands then advance time by frames of
 * FRAME seconds. Run compares Camera.main before and after the command to notice a newly loaded
 * scene, which gets one more frame.
 */
using System;
using System.Globalization;
using System.Linq;
using game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace example
{
    /// <summary>
    /// The start: loads a scene (Level_1 or MapScene, the default), runs the frame loop and
    /// reads typed commands from standard input, one a line.
    /// Options: --build=CHEATS,COLLECTION,MAP_CHEATS,... sets the game's build flags.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// This is the length of one simulated frame in seconds: a click, hover, leave, key or
        /// button command advances one frame, and a drag advances ten, so 0.2 s.
        /// </summary>
        const float FRAME = 0.02f;

        public static void Main(string[] args)
        {
            string scene = "MapScene";
            foreach (string arg in args)
            {
                // Substring(8) drops the eight characters of "--build=". Enum.Parse ignores case,
                // ORs comma-separated names together as the flags in the usage need, and throws on
                // an unknown name, which ends the program. Any other argument becomes the scene,
                // so the last one given wins.
                if (arg.StartsWith("--build="))
                    Scenes.build_type = Enum.Parse<BUILDS_TYPE>(arg.Substring(8), true);
                else
                    scene = arg;
            }
            Scenes.Register();
            PlayerLoop.LoadScene(scene);
            PlayerLoop.RunFrame(FRAME);
            Console.WriteLine("Scene " + scene + ". Commands: wait S, click NAME, hover NAME, leave NAME, drag NAME DX DY, key KEYCODE, button NAME, show, show NAME, quit");
            string line;
            // The loop ends at end of input, when ReadLine gives null, or when Run returns false
            // for quit.
            while ((line = Console.ReadLine()) != null && Run(line.Trim()))
            {
            }
        }

        /// <summary>
        /// Runs one command and says what it did; false on quit.
        /// </summary>
        public static bool Run(string line)
        {
            // The line splits into at most two parts, the command and the rest of the line as one
            // argument, so "drag map 300 0" gives "drag" and "map 300 0". A blank line gives no
            // parts and is ignored.
            string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            string command = words[0], arg = words.Length > 1 ? words[1].Trim() : null;
            Camera camera = Camera.main;
            if (command == "quit")
                return false;
            if (command == "show")
            {
                if (arg == null)
                    Console.WriteLine(ShowAll());
                else
                {
                    // every object of that name (one for a path)
                    var found = arg.Contains("/") ? new[] { PlayerLoop.Find(arg) }.Where(g => g != null)
                        : PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Where(t => t.name == arg).Select(t => t.gameObject);
                    Console.WriteLine(found.Any() ? string.Join("\n", found.Select(Show)) : "no object " + arg);
                }
                return true;
            }
            if (command == "wait")
            {
                float seconds;
                // The invariant culture makes "2.5" parse the same on every machine and refuses
                // "2,5".
                if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("wait takes seconds: wait 2.5");
                    return true;
                }
                PlayerLoop.Run(seconds, FRAME);
                Console.WriteLine("waited " + seconds + " s (game time " + Time.time.ToString("F2") + " s)");
            }
            else if (command == "key")
            {
                KeyCode key;
                // Case is ignored, and a plain number such as "27" also parses even when no
                // KeyCode has that value. A missing argument fails and prints the hint.
                if (!Enum.TryParse(arg, true, out key))
                {
                    Console.WriteLine("no key " + arg + " (KeyCode names: Escape, Alpha1, KeypadEnter...)");
                    return true;
                }
                PlayerLoop.KeyUp(key);
                PlayerLoop.RunFrame(FRAME);
                Console.WriteLine("key " + key + " released");
            }
            else if (command == "drag")
            {
                // drag NAME DX DY: the pointer goes down on the object, moves DX, DY screen pixels
                // over ten frames and goes up
                string[] a = (arg ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Anything but exactly three words (a name and two numbers), or a name that finds
                // nothing, gives the usage hint. A DX or DY that is not a number throws
                // FormatException at float.Parse.
                GameObject go = a.Length == 3 ? PlayerLoop.Find(a[0]) : null;
                if (go == null)
                {
                    Console.WriteLine("drag takes an object and a move: drag map 300 0");
                    return true;
                }
                PointerEventData data = new PointerEventData(null);
                // The moves start from the current mouse position, not from the object's position.
                // With by (300, 0), the pointer goes to from+(30, 0), then from+(60, 0), and so on
                // to from+(300, 0), one frame each.
                Vector3 from = Input.mousePosition;
                Vector3 by = new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture), 0);
                // The down handlers and the up handlers share one PointerEventData, which carries
                // no position.
                foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
                    h.OnPointerDown(data);
                for (int i = 1; i <= 10; i++)
                {
                    PlayerLoop.MouseMove(from + by * (i / 10f));
                    PlayerLoop.RunFrame(FRAME);
                }
                foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
                    h.OnPointerUp(data);
                Console.WriteLine("dragged " + Make.PathOf(go) + " by " + by);
            }
            else if (command == "click" || command == "hover" || command == "leave" || command == "button")
            {
                GameObject go = arg == null ? null : PlayerLoop.Find(arg);
                if (go == null)
                {
                    Console.WriteLine("no object " + arg);
                    return true;
                }
                // An inactive object gets no input, but the frame below still runs either way.
                Console.WriteLine(go.activeInHierarchy ? Pointer(command, go) : Make.PathOf(go) + " is not active");
                PlayerLoop.RunFrame(FRAME);
            }
            else
                Console.WriteLine("unknown command " + command);
            // a scene (re)loaded at the end of the frame starts in the next one
            if (Camera.main != camera)
            {
                PlayerLoop.RunFrame(FRAME);
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name + " loaded");
            }
            return true;
        }

        /// <summary>
        /// The input for the next frame, and the event system's part for UI objects.
        /// </summary>
        static string Pointer(string command, GameObject go)
        {
            PointerEventData data = new PointerEventData(null);
            string path = Make.PathOf(go);
            // A click goes only through PlayerLoop.Click. Hover and leave both tell PlayerLoop and
            // call the object's own enter or exit handlers. A button command needs a Button
            // component, releases the mouse through PlayerLoop and then calls every click handler
            // on the object itself, not on its parents.
            switch (command)
            {
                case "click":
                    PlayerLoop.Click(go);
                    return "clicked " + path;
                case "hover":
                    PlayerLoop.PointerEnter(go);
                    foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>())
                        h.OnPointerEnter(data);
                    return "pointer over " + path;
                case "leave":
                    PlayerLoop.PointerExit(go);
                    foreach (IPointerExitHandler h in go.GetComponents<IPointerExitHandler>())
                        h.OnPointerExit(data);
                    return "pointer left " + path;
                default:
                    Button button = go.GetComponent<Button>();
                    if (button == null)
                        return path + " is not a button";
                    PlayerLoop.MouseUp();
                    foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
                        h.OnPointerClick(data);
                    return "pressed " + path;
            }
        }

        /// <summary>
        /// Every active Text with its text, the resources, the active panels, the cursor.
        /// </summary>
        static string ShowAll()
        {
            string s = "time " + Time.time.ToString("F2") + " s, scene " + SceneManager.GetActiveScene().name;
            foreach (GameObject root in PlayerLoop.Roots)
            {
                // GetComponentsInChildren without true skips inactive objects, so only texts that
                // are shown are listed. Empty texts are left out, and newlines print as \n so each
                // text stays on one line.
                foreach (Text t in root.GetComponentsInChildren<Text>())
                {
                    if (t.text != "")
                        s += "\n  " + Make.PathOf(t.gameObject) + ": \"" + t.text.Replace("\n", "\\n") + "\"";
                }
            }
            // The bool test is false both when there is no instance and when it has been
            // destroyed, so these lines simply drop out.
            if (CLevelController.Instance)
                s += "\nresources: " + string.Join(", ", CLevelController.Instance.resource.Select(r => r.Key.name + " " + r.Value));
            if (CUnitController.Instance)
                s += "\npeople: " + string.Join(", ", CUnitController.Instance.getWorkers().GroupBy(w => w.unit_type).Select(g => g.Key + " " + g.Count()));
            // Only active RectTransforms whose names end in "panel" or "_menu" are listed, so a
            // hidden panel does not appear.
            var panels = PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>())
                .Where(t => t is RectTransform && (t.name.EndsWith("panel") || t.name.EndsWith("_menu"))).Select(t => t.name);
            s += "\npanels: " + string.Join(", ", panels);
            return s + "\ncursor: " + (Cursor.texture ? Cursor.texture.name : "system");
        }

        /// <summary>
        /// One object: active, position, animator state, stage.
        /// </summary>
        static string Show(GameObject go)
        {
            // The note tells apart an object that is switched on from one that is actually shown,
            // when a parent is off.
            string s = Make.PathOf(go) + ": active " + go.activeSelf + (go.activeSelf != go.activeInHierarchy ? " (hidden by a parent)" : "")
                + ", position " + go.transform.position;
            // its own animator or its image's
            Animator a = go.GetComponent<Animator>();
            // The object's own Animator comes first, then the one on a child named "image", then
            // the one on "main_image". The !a test stops the search at the first animator found.
            foreach (string child in new[] { "image", "main_image" })
            {
                if (!a && go.transform.Find(child))
                    a = go.transform.Find(child).GetComponent<Animator>();
            }
            if (a)
            {
                s += ", animator " + Animators.State(a, 0) + (a.enabled ? "" : " (off)");
                // Only worker animators also report the state of their second layer.
                if (a.runtimeAnimatorController == Animators.Worker)
                    s += " / " + Animators.State(a, 1);
            }
            CUniversalObject u = go.GetComponent<CUniversalObject>();
            if (u)
            {
                // With no current stage, only "none" prints. Otherwise the output gives the stage
                // name, the progress while working (such as "working 1.5/3"), and the needed
                // resources unless that set is empty.
                Stage stage = u.config.getCurrentStage();
                s += ", stage " + (stage == null ? "none" : stage.StageName + (u.is_working_now ? " working " + u.current_work_time.ToString("F1") + "/" + stage.WorkTime : "")
                    + (stage.Need.Resources.isEmpy() ? "" : ", need " + string.Join(" ", stage.Need.Resources.Select(r => r.Key.name + " " + r.Value))));
            }
            CPeople p = go.GetComponent<CPeople>();
            if (p)
                s += ", " + (p.isVisible() ? "visible" : "hidden") + (p.isMoving ? ", moving" : "") + ", speed " + p.speed;
            FightingWeapon weapon = go.GetComponent<FightingWeapon>();
            if (weapon)
                s += ", damage " + weapon.damage;
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            if (particles)
                s += particles.isPlaying ? ", playing" : ", stopped";
            Text text = go.GetComponent<Text>();
            if (text)
                s += ", text \"" + text.text + "\"";
            Slider slider = go.GetComponent<Slider>();
            if (slider)
                s += ", value " + slider.value.ToString("F2");
            SpriteRenderer r = go.GetComponent<SpriteRenderer>();
            Image image = go.GetComponent<Image>();
            // A SpriteRenderer wins over an Image, and "(off)" refers to whichever of the two
            // supplied the sprite.
            Sprite sprite = r ? r.sprite : image ? image.sprite : null;
            if (sprite)
                s += ", sprite " + sprite.name + ((r ? r.enabled : image.enabled) ? "" : " (off)");
            // An object with neither component counts as white, so no alpha appears, and alpha
            // prints only when it is below 1.
            Color color = r ? r.color : image ? image.color : Color.white;
            if (color.a < 1)
                s += ", alpha " + color.a.ToString("F2");
            if (image && image.fillAmount < 1)
                s += ", fill " + image.fillAmount.ToString("F2");
            return s;
        }
    }
}
