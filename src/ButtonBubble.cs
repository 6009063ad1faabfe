using UnityEngine;

namespace game
{
    public class ButtonBubble : MonoBehaviour
    {
        [SerializeField]
        string title;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                if (button_highlighted)
                    showBubble();
            }
        }

        public UnityEngine.Events.UnityEvent right_click;

        private bool button_highlighted;

        public void showBubble()
        {
            CLevelController.Instance.Bubble.ShowBubble(new BubbleInfo(title, transform.position), 0f);
            button_highlighted = true;
        }

        public void hideBibble()
        {
            CLevelController.Instance.Bubble.hideBubble();
            button_highlighted = false;
        }

        void Update()
        {
#if UNITY_EDITOR || UNITY_STANDALONE
            if (button_highlighted && Input.GetMouseButtonDown(1) && right_click != null)
                right_click.Invoke();
#endif
        }
    }
}
