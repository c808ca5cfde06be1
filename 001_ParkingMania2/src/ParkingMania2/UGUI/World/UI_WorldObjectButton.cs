/*
 * World-anchored image that acts as a button and raises OnButtonClick with itself as the argument.
 * It turns interaction on when shown and off when hidden, so it cannot be clicked while shrinking
 * away. Its pop-in starts after a 0.5 s delay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.World
{
    public class UI_WorldObjectButton : UI_WorldObjectImage
    {
        public event System.Action<UI_WorldObjectButton> OnButtonClick;

        public Button Button;

        public bool Interactable
        {
            get
            {
                return Button.interactable;
            }
            set
            {
                Button.interactable = value;
            }
        }

        public override float Delay
        {
            get
            {
                return 0.5f;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Removed again in OnDestroy, if the Button still exists.
            Button.onClick.AddListener(OnButtonClicked);
        }

        protected override void OnDestroy()
        {
            if (Button != null)
            {
                Button.onClick.RemoveListener(OnButtonClicked);
            }
            base.OnDestroy();
        }

        public override void Show(Vector3 offset)
        {
            Interactable = true;
            base.Show(offset);
        }

        public override void Hide()
        {
            Interactable = false;
            base.Hide();
        }

        protected void OnButtonClicked()
        {
            if (OnButtonClick != null)
            {
                OnButtonClick(this);
            }
        }

        protected override float GetActualSize()
        {
            //768.0f - основная дефолтная высота
            return Button.image.rectTransform.rect.height * Canvas.pixelRect.height / 768.0f;
        }
    }
}
