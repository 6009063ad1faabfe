/*
 * Shows a floating income label, built from a prefix, an amount and an optional resource icon. The
 * label scales up, then drifts upward, then destroys itself. Queued labels share the static
 * LastTime, so they appear at least half a second apart.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using game;

namespace game
{
    public class CIncomeText : MonoBehaviour
    {
        public IEnumerator show (int count, Sprite resSprite, Vector2 pos, bool isQueue, string prefix_text = "")
        {
			if (isQueue)
			{
				// Example: with LastTime 0.3 s ahead, this label waits 0.3 s and moves LastTime to
				// 0.8 s ahead. A label queued during that wait therefore waits the full 0.8 s.
				var waitTime = LastTime - Time.time;
                if (waitTime > 0)
                {
					LastTime += 0.5f;
					yield return new WaitForSeconds (waitTime);
                }
				// A later label's reservation made during the wait is kept.
				LastTime = Mathf.Max(LastTime, Time.time + 0.5f);
			}

            Transform trans = gameObject.transform;
            gameObject.SetActive(true);

            gameObject.GetComponent<Text>().text = prefix_text + count;
			if (resSprite != null) 
			{
				CommonIncludes.getChildGameObject (gameObject, "icon").GetComponent<Image> ().sprite = resSprite;
			} 
			else 
			{
				// Without a sprite the icon is hidden, not left showing an old image.
				CommonIncludes.getChildGameObject (gameObject, "icon").GetComponent<Image> ().enabled = false;
			}

            Vector3 startPos = pos;
            // Resets to the parent first, then places the label at pos in world space while
            // keeping the z that results.
            trans.localPosition = Vector3.zero;
            startPos.z = trans.position.z;
            trans.position = startPos;
			
            // Grows over roughly a third of a second, then rises one world unit over about one
            // second before being destroyed.
            for (float _scale = 0; _scale <= 1; _scale += Time.deltaTime * 3)
            {
                trans.localScale = new Vector3(_scale, _scale, 1);
                yield return null;
            }
            Vector3 endPosition = startPos + new Vector3(0, 1f);
            for (float t = 0; t <= 1.0f; t += Time.deltaTime)
            {
                trans.position = Vector3.Lerp(startPos, endPosition, t);
                yield return null;
            }
            Destroy(gameObject);
        }

		private static float LastTime = 0;
    }
}
