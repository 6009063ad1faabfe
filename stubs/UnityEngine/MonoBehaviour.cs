// Stand-in of the Unity engine for this project: MonoBehaviour (coroutines, print). Not the engine.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Its messages (Awake, Start, Update, ...) are found by reflection by PlayerLoop.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; null (and a warning) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.coroutines)
                if (c.owner == this) c.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
