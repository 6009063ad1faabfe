using System;
using System.Collections;
using UnityEngine;

namespace game
{
    public static class CommonIncludes
    {
        public delegate void procedure();

        /// <summary>
        /// The "no position" marker: every component is NaN.
        /// </summary>
        public static readonly Vector3 NanVector3 = new Vector3(float.NaN, float.NaN, float.NaN);

        /// <summary>
        /// Runs the procedure after the given scaled seconds; zero waits for the next frame.
        /// </summary>
        public static IEnumerator doAfterSeconds(float seconds, procedure need_to_do)
        {
            yield return new WaitForSeconds(seconds);
            need_to_do();
        }

        /// <summary>
        /// The first object of that name under parent at any depth, inactive ones too; null when
        /// there is none.
        /// </summary>
        public static GameObject getChildGameObject(GameObject parent, string name)
        {
            foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
            {
                if (t.gameObject.name == name)
                    return t.gameObject;
            }
            return null;
        }

        public static Color ConvertColor(int r, int g, int b, int a)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// Calls set_value every frame with a value going from 'from' to 'to' over time scaled
        /// seconds, the last call with 'to' itself.
        /// </summary>
        public static IEnumerator universalTimeLerp(float from, float to, float time, Action<float> set_value)
        {
            float elapsed_time = 0;
            while (elapsed_time < time)
            {
                set_value(Mathf.Lerp(from, to, elapsed_time / time));
                yield return null;
                elapsed_time += Time.deltaTime;
            }
            set_value(to);
        }

        /// <summary>
        /// Goes from 'from' to 'to' and back, time seconds each way; once false repeats forever.
        /// </summary>
        public static IEnumerator universalPingPongLerp(float from, float to, float time, bool once, Action<float> set_value)
        {
            do
            {
                IEnumerator there = universalTimeLerp(from, to, time, set_value);
                while (there.MoveNext())
                    yield return there.Current;
                IEnumerator back = universalTimeLerp(to, from, time, set_value);
                while (back.MoveNext())
                    yield return back.Current;
            } while (!once);
        }

        /// <summary>
        /// Shows or hides every renderer of the object and its children.
        /// </summary>
        public static void setAllChildVisible(GameObject parent, bool visible)
        {
            foreach (Renderer r in parent.GetComponentsInChildren<Renderer>(true))
                r.enabled = visible;
        }
    }
}
