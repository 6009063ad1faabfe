using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace game
{
    public class CDialog : MonoBehaviour
    {
        public GameObject dialog_panel;
        public Image pers_left;
        public Image pers_right;
        public GameObject bubble_left;
        public GameObject bubble_right;

        Vector2 left_pers_pos;
        Vector2 right_pers_pos;
        public Sprite[] persSprites;
        public string strings_key;
        public UnityEngine.Events.UnityEvent end_events;
        Text text_left;
        Text text_right;
        Color darkTextColor;

        float raven_x_offset = -47;

        bool notAllText;
        public int current_string;
        string textPart;

        public int maxLength = 150;
        public bool game_play_scene = true;

        bool is_left_first = true;
        int pers_sprite_offset = 0;
        bool end_dialog_complete = false;

        Vector3 imageBigSize = new Vector3(1.05f, 1.05f, 1.05f);

        void Start()
        {
            if (game_play_scene)
            {
                if (!CLevelConfig.Instance)
                {
                    Time.timeScale = 1;
                    StartCoroutine(setWorkersVisible(true));
                    CLevelController.Instance.game_pause = false;
                    return;
                }
                persSprites = CLevelConfig.Instance.DialogSprites;
                strings_key = CLevelConfig.Instance.dialog_key;
                is_left_first = CLevelConfig.Instance.dialog_left_first;
                StartCoroutine(setWorkersVisible(false));
                CLevelController.Instance.game_pause = true;
            }
            if (!TextReplaceController.instance || strings_key == string.Empty || persSprites.Length <= 0)
            {
                hidePanel();
                return;
            }
            dialog_panel.SetActive(true);
            Time.timeScale = 0f;
            is_left_first |= (persSprites.Length <= 1);
            pers_left.sprite = persSprites[is_left_first? 0 : 1];
            left_pers_pos = pers_left.rectTransform.anchoredPosition;
            right_pers_pos = pers_right.rectTransform.anchoredPosition;
            if (persSprites.Length <= 1)
            {
                pers_right.gameObject.SetActive(false);
            }
            else
            {
                pers_right.sprite = persSprites[is_left_first ? 1 : 0];
                if (pers_right.sprite.name == "d_raven")
                    pers_right.rectTransform.anchoredPosition += new Vector2(raven_x_offset, 0);
            }
            text_left = bubble_left.GetComponentInChildren<Text>();
            text_right = bubble_right.GetComponentInChildren<Text>();
            bubble_right.SetActive(is_left_first);
            bubble_left.SetActive(!is_left_first);
#if UNITY_WSA
            if (TextReplaceController.language == "ru")
            {
                GetComponentInChildren<EventTrigger>().enabled = true;
            }
#endif
            showNextString();
        }

        IEnumerator setWorkersVisible(bool b)
        {
            yield return new WaitForEndOfFrame();
        }

        string getNameByKey(string _name)
        {
            string name_ending = "_name";
            Debug.Log(_name + name_ending);
            string tmp_name = TextReplaceController.getTextByKey(_name + name_ending);
            if (tmp_name != _name + name_ending)
                return tmp_name;
            _name = _name.Substring(0, _name.LastIndexOf('_'));
            Debug.Log(_name + name_ending);
            return TextReplaceController.getTextByKey(_name + name_ending);
        }

        void Update()
        {
            if (dialog_panel.activeSelf && Input.GetMouseButtonUp(0))
            {
                if (notAllText)
                    showNextStringPart();
                else
                    showNextString();
            }
        }

        private void showNextString()
        {
            current_string++;
            string key = strings_key + current_string;
            string text = key;
            if (TextReplaceController.instance)
                text = TextReplaceController.getTextByKey(key);
            if (text == key)
            {
                hidePanel();
                return;
            }
            bool is_right_persone_shown = !bubble_right.activeSelf;
            bubble_left.SetActive(!is_right_persone_shown);
            bubble_right.SetActive(is_right_persone_shown);
            Text cur_text = is_right_persone_shown ? text_right : text_left;
            cur_text.text = TextCuter(text);
            if (current_string + pers_sprite_offset <= persSprites.Length)
            {
                Image cur_pers = is_right_persone_shown ? pers_right : pers_left;
                cur_pers.sprite = persSprites[current_string - 1 + pers_sprite_offset];
                Vector2 cur_pers_pos = is_right_persone_shown ? right_pers_pos : left_pers_pos;
                if(cur_pers.sprite.name == "d_raven")
                    cur_pers_pos = is_right_persone_shown? cur_pers_pos + new Vector2(raven_x_offset, 0) : cur_pers_pos - new Vector2(raven_x_offset, 0);
                cur_pers.rectTransform.anchoredPosition = cur_pers_pos;
            }
            if (text == "-")
                showNextString();
        }

        string TextCuter(string text)
        {
            notAllText = text.Length > maxLength;
            if (!notAllText)
                return text;
            string tmp = string.Empty;
            int index = text.LastIndexOfAny(new char[] { '.', '!', '?', ';' }, maxLength);
            if (index < 0)
            {
                index = text.LastIndexOf(',', maxLength);
                if (index < 0)
                {
                    tmp = "...";
                    index = text.LastIndexOf(' ', maxLength);
                }
                else tmp = ",";
            }
            else
                tmp = text[index].ToString();
            textPart = text.Remove(0, index + 1);
            return text.Substring(0, index) + tmp;
        }

        private void showNextStringPart()
        {
            string text = TextCuter(textPart);
            text_left.text = text;
            text_right.text = text;
        }

        private void hidePanel()
        {
            if (game_play_scene)
            {
                StartCoroutine(setWorkersVisible(true));
                CLevelController.Instance.game_pause = false;
                Time.timeScale = 1;
            }
            dialog_panel.SetActive(false);
            end_events.Invoke();
        }

        private IEnumerator showBubble(float _timer, Image _bubble)
        {
            float elapsed_time = 0;
            while (elapsed_time < _timer)
            {
                elapsed_time += Time.deltaTime;
                _bubble.rectTransform.localScale = Vector3.Lerp(new Vector3(0, 0, 1), new Vector3(1, 1, 1), elapsed_time / _timer);
                yield return new WaitForEndOfFrame();
            }
        }

        public void showEndLevelDialog()
        {
            if (CLevelConfig.Instance.end_dialog_key == string.Empty || end_dialog_complete)
                return;
            strings_key = CLevelConfig.Instance.end_dialog_key;
            bubble_right.SetActive(is_left_first);
            bubble_left.SetActive(!is_left_first);
            if (current_string < persSprites.Length)
            {
                pers_right.sprite = persSprites[current_string];
                if (pers_right.sprite.name == "d_raven")
                    pers_right.rectTransform.anchoredPosition += new Vector2(raven_x_offset, 0);
            }
            CLevelController.Instance.game_pause = true;
            dialog_panel.SetActive(true);
            Time.timeScale = 0f;
            end_dialog_complete = true;
            pers_sprite_offset += current_string - 1;
            current_string = 0;
            showNextString();
        }

    }
}
