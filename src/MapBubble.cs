using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// The map's bubble beside a level button: a text, or the level's results from the profile.
    /// The bubble object holds a "title" and a "text" Text.
    /// </summary>
    public class MapBubble
    {
        GameObject bubble;
        GameObject owner;
        Text title_text;
        Text info_text;

        /// <summary>
        /// The bubble moves to the map, so it scrolls with the buttons; owner is the screen the
        /// map is shown on.
        /// </summary>
        public MapBubble(GameObject _bubble, GameObject map, GameObject _owner)
        {
            bubble = _bubble;
            owner = _owner;
            title_text = CommonIncludes.getChildGameObject(bubble, "title").GetComponent<Text>();
            info_text = CommonIncludes.getChildGameObject(bubble, "text").GetComponent<Text>();
            bubble.transform.SetParent(map.transform, true);
            bubble.SetActive(false);
        }

        public void show(string text, Button button)
        {
            title_text.text = text;
            info_text.text = string.Empty;
            place(button);
        }

        /// <summary>
        /// A won level shows its best time and best total; any other its lack of results.
        /// </summary>
        public void show(int level, Button button)
        {
            string key = "level" + level;
            title_text.text = TextReplaceController.getTextWithParameter<int>("Level", level);
            if (CProfileManager.getProperty(key + "_medal") > 0)
            {
                int time = CProfileManager.getProperty(key + "_best_time");
                info_text.text = TextReplaceController.getTextWithParameter<string>("Best_time", string.Format("{0}:{1:00}", time / 60, time % 60))
                    + "\n" + TextReplaceController.getTextWithParameter<int>("Best_total", CProfileManager.getProperty(key + "_best_total"));
            }
            else
                info_text.text = TextReplaceController.getTextByKey("No_results");
            place(button);
        }

        /// <summary>
        /// Beside the button, on the side towards the middle of the screen.
        /// </summary>
        void place(Button button)
        {
            RectTransform rect = bubble.GetComponent<RectTransform>();
            rect.position = button.transform.position;
            rect.pivot = new Vector2(button.transform.position.x > owner.transform.position.x ? 1.1f : -0.1f, 0.5f);
            bubble.SetActive(true);
        }

        public void hide()
        {
            bubble.SetActive(false);
        }
    }
}
