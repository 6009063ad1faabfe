/*
 * Tooltip panel that shows a title and rows of resource icons with amounts: what an action needs
 * and what it yields. ShowBubble fills the rows, places the panel at z 100 and starts a delay;
 * once the delay passes, Update calls showBubble, which moves the panel to z -25 and clamps it
 * inside its parent. Resource change events from CLevelController re-run UpdateBuble, which
 * recolours the need row or, in shortfall mode, lists only the missing amounts until they are
 * covered. hideBubble returns the panel to z 100 and cancels any pending show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Math = System.Math;

namespace game
{
    /// <summary>
    /// A null needRes or incomRes hides its row, because fillBubbleLine reports nothing filled; an
    /// empty need_postfix means no postfix text is shown.
    /// </summary>
    public struct BubbleInfo
    {
        public BubbleInfo(string _title, Vector2 _position, ResourceList _needRes = null, ResourceList _incomRes = null, string _postfix = "")
        {
            title = _title;
            position = _position;
            needRes = _needRes;
            incomRes = _incomRes;
            nowCount = 0;
            afterCount = 0;
            need_postfix = _postfix;
        }

        public string title;
        public Vector2 position;
        public ResourceList needRes;
        public ResourceList incomRes;
        public int nowCount;
        public int afterCount;
        public string need_postfix;
    }

    public class CBubble : MonoBehaviour
    {
        public GameObject bubble;
        RectTransform bubbleRectTransform;
        /// <summary>
        /// Half of the parent's sizeDelta, which showBubble uses as the bound around the parent's
        /// centre.
        /// </summary>
        Vector2 halfInterfaceSize;
        public Text Title;
        public GameObject NeedRow;
        public GameObject IncomeRow;
        public GameObject NowRow;
        public GameObject AfterRow;
        public Image HeroImage;
        public Image Picture;
        public Sprite[] PeopleTypeToSprite;

        BubbleInfo bubbleInfo;

        List<Text> incomeTexts = new List<Text>();
        List<Text> needTexts = new List<Text>();
        List<Image> incomeImage = new List<Image>();
        List<Image> needImage = new List<Image>();

        Text nowText;
        Image nowImage;
        Text afterText;
        Image afterImage;

        Color defaultColor;
        /// <summary>
        /// brightColor is read from the first need slot and marks amounts the player cannot afford;
        /// defaultColor is read from the first income slot and marks affordable ones.
        /// </summary>
        Color brightColor;

        /// <summary>
        /// While isTimeSet is true, Update waits until Time.time reaches endTime before it
        /// positions the bubble.
        /// </summary>
        float endTime;
        bool isTimeSet;
        /// <summary>
        /// About one frame at 120 fps; ShowBubble compares its delay against this value.
        /// </summary>
        static float frameTime = 1f/120f;

        bool invert_need_row = false;
        bool isNeedReShowBubble = false;

        void Start()
        {
            bubble.SetActive(true);
            bubbleRectTransform = bubble.GetComponent<RectTransform>();
            halfInterfaceSize = bubble.transform.parent.GetComponent<RectTransform>().sizeDelta / 2;
            incomeTexts.AddRange(IncomeRow.GetComponentsInChildren<Text>());
            // The first Text found under each row is left out of the amount slots; the Image lists
            // are not trimmed, and fillBubbleLine pairs texts and images by index up to the
            // shorter length.
            incomeTexts.RemoveAt(0);
            needTexts.AddRange(NeedRow.GetComponentsInChildren<Text>());
            needTexts.RemoveAt(0);
            incomeImage.AddRange(IncomeRow.GetComponentsInChildren<Image>());
            needImage.AddRange(NeedRow.GetComponentsInChildren<Image>());
            // Index 1 skips the first Text in the row, so each of these rows needs at least two
            // Text children or this throws.
            nowText = NowRow.GetComponentsInChildren<Text>()[1];
            afterText= AfterRow.GetComponentsInChildren<Text>()[1];
            nowImage = NowRow.GetComponentInChildren<Image>();
            afterImage = AfterRow.GetComponentInChildren<Image>();
            brightColor = needTexts[0].color;
            defaultColor = incomeTexts[0].color;
            // Subscribing here makes the need row refresh whenever the player's resources change.
            CLevelController.Instance.OnResourceCountChange.AddListener(UpdateBuble);
        }

        public void ShowBubble(BubbleInfo _bubbleInfo, float time_offset = 0.25f, bool is_invert_need_row = false)
        {
            // A null title cancels the call and leaves the previous bubble content as it was.
            if (_bubbleInfo.title == null)
                return;
            bubbleInfo = _bubbleInfo;
            Title.text = TextReplaceController.getTextByKey(bubbleInfo.title);
            invert_need_row = is_invert_need_row;
            // In shortfall mode the need row lists only what is missing: needing 5 wood with 3 in
            // stock shows 2, and resources already covered go negative and are removed.
            if (invert_need_row && bubbleInfo.need_postfix == string.Empty)
            {
                NeedRow.transform.Find("need_text").GetComponent<Text>().text = TextReplaceController.getTextByKey("Not_enough");
                ResourceList tmp_res_list = bubbleInfo.needRes.Copy();
                tmp_res_list.RemResourceList(CLevelController.Instance.resource);
                tmp_res_list.RemoveNegativeValues();
                NeedRow.SetActive(fillBubbleLine(tmp_res_list, needImage, needTexts, true));
                NeedRow.transform.Find("postfix_text").GetComponent<Text>().text = string.Empty;
            }
            else
            {
                NeedRow.SetActive(fillBubbleLine(bubbleInfo.needRes, needImage, needTexts, true));
                NeedRow.transform.Find("need_text").GetComponent<Text>().text = TextReplaceController.getTextByKey("Need");
                if(bubbleInfo.need_postfix != string.Empty)
                    NeedRow.transform.Find("postfix_text").GetComponent<Text>().text = TextReplaceController.getTextByKey(bubbleInfo.need_postfix);
                else
                    NeedRow.transform.Find("postfix_text").GetComponent<Text>().text = string.Empty;
            }
            // The bonus-adjusted income list is stored back into bubbleInfo, so later UpdateBuble
            // calls show the adjusted figures.
            bubbleInfo.incomRes = CLevelController.Instance.UseAllIncomeResourcesBonus(bubbleInfo.incomRes);
            // In shortfall mode the income row stays hidden even when it has entries.
            IncomeRow.SetActive(fillBubbleLine(bubbleInfo.incomRes, incomeImage, incomeTexts, false) && !invert_need_row);
            NowRow.SetActive(false);
            AfterRow.SetActive(false);
            // Positioning waits for Update, which calls showBubble once endTime passes.
            endTime = Time.time + time_offset;
            isTimeSet = true;
            // A pivot y of -0.17 puts the panel's bottom edge slightly above the given point.
            bubbleRectTransform.pivot = new Vector2(0.5f, -0.17f);
            bubbleRectTransform.position = new Vector3(bubbleInfo.position.x, bubbleInfo.position.y, 100);
            if (time_offset < frameTime)
                isNeedReShowBubble = true;
        }

        /// <summary>
        /// Repositions at once and skips the show delay.
        /// </summary>
        public void updatePosition(Vector2 new_pos)
        {
            bubbleInfo.position = new_pos;
            showBubble();
        }

        private void UpdateBuble()
        {
            if (!bubble.activeSelf)
                return;
            // When the shortfall reaches zero, the bubble switches back to the normal need and
            // income rows and leaves shortfall mode for good.
            if (invert_need_row)
            {
                ResourceList tmp_res_list = bubbleInfo.needRes.Copy();
                tmp_res_list.RemResourceList(CLevelController.Instance.resource);
                tmp_res_list.RemoveNegativeValues();
                if (tmp_res_list.isEmpy())
                {
                    NeedRow.transform.Find("need_text").GetComponent<Text>().text = TextReplaceController.getTextByKey("Need");
                    NeedRow.SetActive(fillBubbleLine(bubbleInfo.needRes, needImage, needTexts, true));
                    IncomeRow.SetActive(fillBubbleLine(bubbleInfo.incomRes, incomeImage, incomeTexts, false));
                    invert_need_row = false;
                }
                else
                    NeedRow.SetActive(fillBubbleLine(tmp_res_list, needImage, needTexts, true));
            }
            else
                NeedRow.SetActive(fillBubbleLine(bubbleInfo.needRes, needImage, needTexts, true));
        }

        void Update()
        {
            // With a delay of 0, the timed branch shows the bubble in the first Update it reaches;
            // in the next frame isTimeSet is false and isNeedReShowBubble is set, so the bubble is
            // positioned once more.
            if (!isTimeSet) {
                if (isNeedReShowBubble)
                {
                    showBubble();
                    isNeedReShowBubble = false;
                }
                return;
            }
            if (Time.time < endTime)
                return;
            showBubble();
            isTimeSet = false;
        }

        private void showBubble()
        {
            bubbleRectTransform.position = new Vector3(bubbleInfo.position.x, bubbleInfo.position.y, -25);
            Vector2 anchored_pos = bubbleRectTransform.anchoredPosition;
            // If the panel's top would reach the parent's upper bound, the pivot moves to y 1.25
            // and the panel hangs below the point; only ShowBubble sets the pivot back.
            if (anchored_pos.y + bubbleRectTransform.sizeDelta.y >= halfInterfaceSize.y)
            {
                bubbleRectTransform.pivot = new Vector2(0.5f, 1.25f);
            }
            // With a parent 1920 wide and a panel 400 wide, x_offset is 960 - 200 = 760, so the
            // centre pivot is kept within -760..760 and the panel stays inside horizontally.
            float x_offset = halfInterfaceSize.x - bubbleRectTransform.sizeDelta.x / 2;
            if (anchored_pos.x > x_offset)
            {
                anchored_pos.x = x_offset;
            }
            else
                if (anchored_pos.x < -x_offset)
            {
                anchored_pos.x = -x_offset;
            }
            bubbleRectTransform.anchoredPosition = anchored_pos;
        }

        public void hideBubble()
        {  
            // Only z changes here and the bubble object stays active, so isBubbleVisible and
            // UpdateBuble still treat it as shown.
            bubbleRectTransform.position = new Vector3(bubbleRectTransform.position.x, bubbleRectTransform.position.y, 100);
            isTimeSet = false;
            invert_need_row = false;
        }

        public bool isBubbleVisible()
        {
            return bubble.activeSelf;
        }

        /// <summary>
        /// Returns whether at least one slot was filled. Entries with an amount of 0 or less, or
        /// that ResourceList.isNeedShow rejects, are skipped, and entries beyond the slot count are
        /// dropped.
        /// </summary>
        private bool fillBubbleLine(ResourceList res, List<Image> images, List<Text> texts, bool isChangeColor)
        {
            if (res == null)
                return false;
            int count = Math.Min(images.Count, texts.Count);
            int current = 0;
            foreach (KeyValuePair<Sprite, int> pair in res)
            {
                if (current >= count)
                    break;
                if (pair.Value <= 0)
                    continue;
                if (!ResourceList.isNeedShow(pair.Key))
                    continue;
                // Amounts of exactly 1 or above 999 show the icon only: 1 and 1000 print nothing,
                // while 25 prints "25".
                texts[current].text = (pair.Value == 1 || pair.Value > 999) ? string.Empty : pair.Value.ToString();
                images[current].sprite = pair.Key;
                
                if (isChangeColor)
                {
                    // Only need rows pass isChangeColor; an affordable amount gets defaultColor
                    // and a missing one gets brightColor.
                    bool enough = CLevelController.Instance.EnoughResource(pair.Key, pair.Value);
                    texts[current].color = enough ? defaultColor : brightColor;
                }
                current++;
            }
            // Trailing slots are hidden so no stale icon from an earlier bubble stays visible.
            for (int i = 0; i < count; ++i)
            {
                bool visible = (i < current);
                images[i].gameObject.SetActive(visible);
                texts[i].gameObject.SetActive(visible);
            }
            return current == 0? false : true;
        }
    }
}
