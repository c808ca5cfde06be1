/*
 * Drives a screen-space parking indicator with a fill image, kept as a lazily found singleton. It
 * hides itself when the game status becomes MainMenu. It is sized from its filler sprite. Each
 * update it is positioned at a world point and then shifted by the offset that ConstrainRect
 * computes against the UI root's world rect.
 */
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.World
{
    public class UI_ParkingIndicator : UI_WorldObjectImage
    {
        private static UI_ParkingIndicator _instance;
        public static UI_ParkingIndicator Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Finds the first instance in the scene when no instance has registered itself
                    // through Awake yet.
                    _instance = FindObjectOfType<UI_ParkingIndicator>();
                }
                return _instance;
            }
        }

        public Image Filler;

        public float FillAmount
        {
            get { return Filler.fillAmount; }
            set { Filler.fillAmount = value; }
        }

        protected override void Awake()
        {
            TorralioLogger.Log("UI_ParkingIndicator Awake");
            // Raises an exception on a second instance that wakes while _instance is already set.
            if (_instance != null)
            {
                throw new UnityException("UI_ParkingIndicator instance is not null");
            }
            _instance = this;

            //если индикатор не вложен в какой либо объект, то сделаем его вечным (глобальным)
            if (transform.parent == null)
            {
                DontDestroyOnLoad(_instance);
            }

            base.Awake();

            GameInfo.GameStatusChanged += GameInfoOnGameStatusChanged;
            // Applied immediately with the current status, so an indicator created in the main
            // menu starts hidden.
            GameInfoOnGameStatusChanged(GameInfo.CurrentState.GameStatus, GameInfo.PreviousState.GameStatus);
        }

        protected override void OnDestroy()
        {
            GameInfo.GameStatusChanged -= GameInfoOnGameStatusChanged;
            base.OnDestroy();
        }

        protected override float GetActualSize()
        {
            //768.0f - основная дефолтная высота
            return Filler.sprite.rect.height * Canvas.pixelRect.height / 768.0f;
        }

        protected void GameInfoOnGameStatusChanged(GameStatus gameStatus, GameStatus prevStatus)
        {
            if (gameStatus == GameStatus.MainMenu)
            {
                Hide();
            }
        }

        protected override void UpdateScreenPosition()
        {
            if (CameraMovement.Instance != null && CameraMovement.Instance.Camera != null)
            {
                // Unlike the base class, _offset here is used as the world point itself, not as an
                // offset from this transform.
                CanvasChild.position = CameraMovement.Instance.Camera.WorldToScreenPoint(_offset);
            }

            var childRect = CanvasChild.GetWorldRect();
            var rectTransformRect = UGUIRoot.Instance.RectTransform.GetWorldRect();

            var deltaVectot = childRect.min.ConstrainRect(childRect.max, rectTransformRect.min, rectTransformRect.max);
            // The world rects of the child and the UI root are passed to ConstrainRect, and the
            // resulting delta is subtracted from the child's position.
            CanvasChild.position = CanvasChild.position - (Vector3)deltaVectot;
        }
    }
}
