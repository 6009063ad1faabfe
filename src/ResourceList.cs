using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Resource counts keyed by the resource's sprite; a missing resource reads 0. Base resources
    /// (food, wood, gold, mana) are the level's BaseResources; an inventory item is a sprite whose
    /// name starts with "item_"; any other sprite is a hidden resource (enemy kills, altar charges,
    /// fires), counted but never shown. The engine keeps it as two lists, as it does not
    /// serialize dictionaries.
    /// </summary>
    [Serializable]
    public class ResourceList : Dictionary<Sprite, int>, ISerializationCallbackReceiver
    {
        public static Sprite[] BaseResources;

        const string ITEM_PREFIX = "item_";

        [SerializeField]
        List<Sprite> sprites;
        [SerializeField]
        List<int> counts;

        public ResourceList()
        {
        }

        public ResourceList(Sprite sprite, int count)
        {
            Add(sprite, count);
        }

        public new int this[Sprite key]
        {
            get
            {
                int count;
                return TryGetValue(key, out count) ? count : 0;
            }
            set { base[key] = value; }
        }

        public void OnBeforeSerialize()
        {
            sprites = new List<Sprite>(Keys);
            counts = new List<int>(Values);
        }

        public void OnAfterDeserialize()
        {
            Clear();
            for (int i = 0; i < sprites.Count; i++)
                this[sprites[i]] = counts[i];
        }

        public ResourceList Copy()
        {
            ResourceList copy = new ResourceList();
            copy.AddResourceList(this);
            return copy;
        }

        public void AddResource(Sprite sprite, int count)
        {
            this[sprite] += count;
        }

        public void AddResourceList(ResourceList res)
        {
            foreach (var item in res)
                AddResource(item.Key, item.Value);
        }

        /// <summary>
        /// Subtracts every count of res; a resource missing here goes negative.
        /// </summary>
        public void RemResourceList(ResourceList res)
        {
            foreach (var item in res)
                AddResource(item.Key, -item.Value);
        }

        public void RemoveNegativeValues()
        {
            foreach (Sprite key in new List<Sprite>(Keys))
            {
                if (base[key] < 0)
                    Remove(key);
            }
        }

        /// <summary>
        /// True when no resource has a count above zero.
        /// </summary>
        public bool isEmpy()
        {
            foreach (int count in Values)
            {
                if (count > 0)
                    return false;
            }
            return true;
        }

        public int getValue(string sprite_name)
        {
            foreach (var item in this)
            {
                if (item.Key.name == sprite_name)
                    return item.Value;
            }
            return 0;
        }

        public int summaryValues()
        {
            int sum = 0;
            foreach (int count in Values)
                sum += count;
            return sum;
        }

        public static bool isBase(Sprite sprite)
        {
            return getBaseIndex(sprite) >= 0;
        }

        public static int getBaseIndex(Sprite sprite)
        {
            return Array.IndexOf(BaseResources, sprite);
        }

        /// <summary>
        /// False for hidden resources: those are added only through AddHidenResources and never
        /// appear on the panels or bubbles.
        /// </summary>
        public static bool isNeedShow(Sprite sprite)
        {
            return isBase(sprite) || sprite.name.StartsWith(ITEM_PREFIX);
        }

        /// <summary>
        /// True when a holds at least every count of b; a null or empty b is always covered.
        /// </summary>
        public static bool operator >=(ResourceList a, ResourceList b)
        {
            if (b == null)
                return true;
            foreach (var item in b)
            {
                if (a[item.Key] < item.Value)
                    return false;
            }
            return true;
        }

        public static bool operator <=(ResourceList a, ResourceList b)
        {
            return b >= a;
        }
    }
}
