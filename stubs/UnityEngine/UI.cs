// Stand-in of the Unity engine for this project: UnityEngine.UI (Graphic, Image, Text, Button, Slider), drawing nothing. Not the engine.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        float fill_amount = 1f;

        /// <summary>0..1, clamped.</summary>
        public float fillAmount { get { return fill_amount; } set { fill_amount = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    /// <summary>A click on an active button calls onClick.</summary>
    public class Button : UIBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive()) onClick.Invoke();
        }
    }

    /// <summary>value stays within 0..1.</summary>
    public class Slider : UIBehaviour
    {
        float current;

        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    }
}
