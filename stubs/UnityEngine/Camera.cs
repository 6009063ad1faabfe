// Stand-in of the Unity engine for this project: Camera (orthographic view math), Screen and Cursor. Not the engine.
namespace UnityEngine
{
    /// <summary>An orthographic camera looking along +z from its position.</summary>
    public class Camera : Behaviour
    {
        public float aspect { get; set; } = (float)Screen.width / Screen.height;
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera on an active object in the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>(0,0) bottom left, (1,1) top right; z is the distance in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * h * aspect, c.y + (p.y - 0.5f) * 2f * h, c.z + p.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
    }

    /// <summary>The window in pixels; the host may set another size.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        /// <summary>The texture of the last SetCursor (null: the system cursor); not an engine member.</summary>
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
        }
    }
}
