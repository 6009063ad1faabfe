/*
 * A component holding a radar collider and its sprite, with no behaviour of its own.
 */
using UnityEngine;

namespace game
{
    public class MilitaryTent : MonoBehaviour
    {
        public Collider2D radar;
        public SpriteRenderer radar_image;
    }
}
