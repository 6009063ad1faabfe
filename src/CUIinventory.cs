using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// The inventory panel: the level's non-base items, each in a slot (icon and count) in the
    /// order they were first got; empty slots are hidden.
    /// </summary>
    public class CUIinventory : MonoBehaviour
    {
        static CUIinventory instance;

        public List<Image> item_icons;
        public List<Text> item_texts;

        ResourceList items = new ResourceList();

        void Awake()
        {
            instance = this;
            showItems();
        }

        /// <summary>
        /// Adds count (negative: takes) of the item and redraws the panel.
        /// </summary>
        public static void ChangeInventoryObject(Sprite item, int count)
        {
            instance.items.AddResource(item, count);
            instance.showItems();
        }

        void showItems()
        {
            int slot = 0;
            foreach (var item in items)
            {
                if (item.Value <= 0 || slot >= item_icons.Count)
                    continue;
                item_icons[slot].sprite = item.Key;
                item_texts[slot].text = item.Value.ToString();
                slot++;
            }
            for (int i = 0; i < item_icons.Count; i++)
            {
                item_icons[i].gameObject.SetActive(i < slot);
                item_texts[i].gameObject.SetActive(i < slot);
            }
        }
    }
}
