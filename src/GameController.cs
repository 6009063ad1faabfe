/*
 * Persistent singleton that holds build flags, the interface language and the cursor textures, all
 * reached through static members. Awake keeps the first instance across scene loads and destroys
 * later copies. The static mode checks test bits of the serialized build_type and return false, or
 * "en" for language, when no instance exists. setSystemCursor switches between the platform cursor
 * and the custom cursors, and setCursor applies a texture only while custom mode is on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace game
{
    public enum CURSOR_TYPE
    {
        GAME_CURSOR,
        HIT_CURSOR,
        FINGER_CURSOR,
        BUILD_CURSOR,
        ATTACK_CURSOR,
        HEAL_CURSOR
    }

    /// <summary>
    /// These are bit flags combined in the inspector; STANDART is zero, so a test for it passes
    /// whenever an instance exists.
    /// </summary>
    public enum BUILDS_TYPE
    {
        STANDART = 0,
        STANDALONE = 0x1,
        APPSTORE = 0x2,
        GOOGLE_PLAY = 0x4,
        COLLECTION = 0x8,
        CHEATS = 0x800,
        MAP_CHEATS = 0x400
    }

    public class GameController : MonoBehaviour, ISerializationCallbackReceiver
    {
        [EnumFlags]
        [SerializeField]
        BUILDS_TYPE build_type;
        /// <summary>
        /// When true, isGamePlayCheats and isMapCheats pass whatever build_type holds.
        /// </summary>
        static bool SUPER_CHEATS = false;

        private static GameController Instance = null;
        [SerializeField]
        private Texture2D game_cursor;
        [SerializeField]
        private Texture2D hit_cursor;
        [SerializeField]
        private Texture2D finger_cursor;
        [SerializeField]
        private Texture2D build_cursor;
        [SerializeField]
        private Texture2D attack_cursor;
        [SerializeField]
        private Texture2D heal_cursor;
        [SerializeField]
        private string LANGUAGE = "en";
        private bool is_system_cursor;

        public static int Current_level_number { get; set; }

        static bool isTypeActiv(BUILDS_TYPE b)
        {
            // Every requested bit must be set: with build_type APPSTORE|CHEATS, isAppStoreMode is
            // true and isCollectorMode is false.
            return Instance ? (Instance.build_type & b) == b : false;
        }

        public static bool isGamePlayCheats
        {
            get { return isTypeActiv(BUILDS_TYPE.CHEATS) || SUPER_CHEATS; }
        }

        public static bool isAppStoreMode { get { return isTypeActiv(BUILDS_TYPE.APPSTORE); }  }

        public static bool isCollectorMode { get { return isTypeActiv(BUILDS_TYPE.COLLECTION); } }

        public static bool isMapCheats { get { return isTypeActiv(BUILDS_TYPE.MAP_CHEATS) || SUPER_CHEATS; } }

        public static string language
        {
            get
            {
                return Instance ? Instance.LANGUAGE : "en";
            }
        }

        public void OnBeforeSerialize()
        {

        }

        /// <summary>
        /// This sets the instance as soon as serialized data is loaded, before Awake; Awake then
        /// keeps the object because Instance == this.
        /// </summary>
        public void OnAfterDeserialize()
        {
            if (Instance == null)
                Instance = this;
        }

        void Awake()
        {
            if (Instance == null)
                Instance = this;
            else if (Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            Current_level_number = 1;
        }

        void OnEnable()
        {
            // Each enable resets to the system cursor, so custom cursors stay off until
            // setSystemCursor(false) is called.
            Application.runInBackground = false;
            is_system_cursor = true;
            setSystemCursor(is_system_cursor);
        }

        public static void setSystemCursor(bool b)
        {
            if (!Instance)
                return;
            Instance.is_system_cursor = b;
            // A null texture restores the platform's default cursor.
            if (b)
                Cursor.SetCursor(null, Vector3.zero, CursorMode.Auto);
            else
                setCursor(CURSOR_TYPE.GAME_CURSOR);
        }

        public static void setCursor(CURSOR_TYPE _type)
        {
            if (!Instance)
                return;
            if (Instance.is_system_cursor)
                return;
            switch (_type)
            {
                case CURSOR_TYPE.GAME_CURSOR:
                    Cursor.SetCursor(Instance.game_cursor, Vector3.zero, CursorMode.Auto);
                    break;
                // All cursors except this one use the top-left corner as hotspot; the attack
                // cursor is centred, so a 32x32 texture gets the hotspot (16, 16).
                case CURSOR_TYPE.ATTACK_CURSOR:
                    Cursor.SetCursor(Instance.attack_cursor, new Vector2(Instance.attack_cursor.width / 2, Instance.attack_cursor.height / 2), CursorMode.Auto);
                    break;
                case CURSOR_TYPE.BUILD_CURSOR:
                    Cursor.SetCursor(Instance.build_cursor, Vector3.zero, CursorMode.Auto);
                    break;
                case CURSOR_TYPE.FINGER_CURSOR:
                    Cursor.SetCursor(Instance.finger_cursor, Vector3.zero, CursorMode.Auto);
                    break;
                case CURSOR_TYPE.HEAL_CURSOR:
                    Cursor.SetCursor(Instance.heal_cursor, Vector3.zero, CursorMode.Auto);
                    break;
                case CURSOR_TYPE.HIT_CURSOR:
                    Cursor.SetCursor(Instance.hit_cursor, Vector3.zero, CursorMode.Auto);
                    break;
                default:
                    break;
            }

        }

    }

}
