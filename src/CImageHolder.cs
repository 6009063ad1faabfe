/*
 * Holds an ordered list of sprites and shows one at a time, on the object's SpriteRenderer or,
 * when there is none, on its UI Image. Frames can be set directly, stepped forward or back, chosen
 * at random or by ratio, or advanced by coroutines: one runs on a fixed timer, the other follows
 * the work progress of the parent's CUniversalObject. anim_enabled is true while either coroutine
 * is stepping frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
    public class CImageHolder : MonoBehaviour
    {
        SpriteRenderer spriteRenderer;
        Image image;
        public List<Sprite> Sprites = new List<Sprite>();
        public int currentIndex = 0;
        public bool anim_enabled { get; private set; }

        CUniversalObject uni_object;

        void OnEnable()
        {
            anim_enabled = false;
            spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            image = gameObject.GetComponent<Image>();
            uni_object = transform.parent.GetComponent<CUniversalObject>();
        }

        public void addSprite(Sprite _sprite)
        {
            Sprites.Add(_sprite);
        }

        public void removeLastSprites(int _count)
        {
            // A count of zero, or more sprites than exist, does nothing; currentIndex is not
            // adjusted after removal.
            if (_count > Sprites.Count || _count == 0)
                return;
            Sprites.RemoveRange(Sprites.Count - _count, _count);
        }

        public bool SetSpriteByIndex(int index)
        {
            if (index < 0 || index >= Sprites.Count)
                return false;
            // Returns false both for an index out of range and for the frame already shown, so a
            // false from NextSprite ends the stepping loops at the last frame.
            if (index == currentIndex) return false;
            if (spriteRenderer)
                spriteRenderer.sprite = Sprites[index];
            else
                image.sprite = Sprites[index];
            currentIndex = index;
            return true;
        }

        public void setLastSprite()
        {
            SetSpriteByIndex(Sprites.Count - 1);
        }

        public bool NextSprite()
        {
            return SetSpriteByIndex(currentIndex + 1);
        }

        public bool PrivSprite()
        {
            return SetSpriteByIndex(currentIndex - 1);
        }

        public int getCount()
        {
            return Sprites.Count;
        }

        public void RandomSprite()
        {
            // The upper bound is exclusive, so every index can come up; picking the current one
            // changes nothing.
            int tmp_index = Random.Range(0, Sprites.Count);
            SetSpriteByIndex(tmp_index);
        }

        public void autoUpdate(float time)
        {
            // The index is reset without assigning sprite 0, so the timer steps from frame 0 to
            // frame 1 onward.
            currentIndex = 0;
            StartCoroutine(switchImageByTimer(time));
        }

        public void uniObjectUpdate()
        {
            if (!uni_object) return;
            // StopAllCoroutines also ends a running timer coroutine on this component.
            StopAllCoroutines();
            StartCoroutine(switchImageByCurrentWorkTime());
        }


        IEnumerator switchImageByCurrentWorkTime()
        {
            if (Sprites.Count <= 1 || currentIndex >= Sprites.Count)
                yield break;
            anim_enabled = true;
            Stage work_stage = uni_object.config.getCurrentStage();
            int cur_finished_stage_count = uni_object.finished_stage_count;
            while (uni_object.is_working_now)
            {
                // Each frame covers an equal share of the stage time: a 10 s stage with 5 sprites
                // gives 2 s per frame, and 5 s of elapsed work sets currentIndex to 1, so
                // NextSprite then shows frame 2.
                float timer = (work_stage.WorkTime / Sprites.Count);
                currentIndex = (int)(uni_object.current_work_time / timer) - 1;
                float tmp_timer = 0;
                while (tmp_timer < timer && uni_object.is_working_now) {
                    tmp_timer += Time.deltaTime;
                    timer = (work_stage.WorkTime / Sprites.Count);
                    yield return new WaitForEndOfFrame();
                }

                // Stepping stops at the last frame or when a stage finishes in the meantime, and
                // the last sprite is then forced.
                if (!NextSprite() || cur_finished_stage_count != uni_object.finished_stage_count)
                {
                    SetSpriteByIndex(Sprites.Count - 1);
                    break;
                }
            }
            anim_enabled = false;
        }

        IEnumerator switchImageByTimer(float time)
        {
            if (Sprites.Count <= 1 || currentIndex >= Sprites.Count)
                yield break;
            anim_enabled = true;
            // The time is split over the frames that remain from currentIndex: 3 s with 4 sprites
            // gives 0.75 s per wait, and the failing NextSprite ends the loop after four waits, 3
            // s in all.
            float waitSeconds = time / (Sprites.Count - currentIndex);
            yield return new WaitForSeconds(waitSeconds);
            while (NextSprite())
            {
                yield return new WaitForSeconds(waitSeconds);
            }
            anim_enabled = false;
        }

        public void switchImageByRatio(float ratio)
        {
            // A ratio of 0.5 with 4 sprites selects index 2; a ratio of 1 gives index 4, which is
            // out of range and leaves the sprite unchanged.
            float tmp = 1.0f / Sprites.Count;
            SetSpriteByIndex((int)(ratio / tmp));
        }

    }
}
