/*
 * Plays a full-screen fade by animating a UI Image with CrossFadeAlpha on unscaled time. When a
 * fade finishes, it raises FadeInControlEvent or FadeOutControlEvent on GameEventSystem. FadeIn
 * and FadeOut first stop every coroutine on this component, so a new fade cancels the one in
 * progress along with its completion event. During a fade-out, if ConfigLoaded is Updating, the
 * screen stays dimmed behind a progress panel. The panel shows the download percentage and
 * animated dots until other code sets the status, then shows a result message before the fade
 * completes. InFade is true while the background object is active.
 */
using ParkingMania2.Events;
using System.Collections;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Managers
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Менеджер проигрывания fade анимации между окнами UGUI
    /// </summary>
    public class FadeManager : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private Image _fadeBackground;

        [SerializeField]
        [Header("Progress")]
        private GameObject _progress;

        [SerializeField]
        private GameObject _progressIndicator;

        [SerializeField]
        private TextMeshProUGUI _progressPercentLabel;

        [SerializeField]
        private TextMeshProUGUI _progressLabel;

        [SerializeField]
        private TextMeshProUGUI _resultLabel;

        [SerializeField]
        private TextMeshProUGUI _documentIdLabel;

        /// <summary>
        /// Written by other code through the ConfigLoaded setter; the fade-out loop reads it once
        /// per frame.
        /// </summary>
        private ConfigStatus _configLoaded;

        /// <summary>
        /// These keys are passed to Localization.GetLangText without '&amp;' delimiters.
        /// </summary>
        private const string UpdatingKey = "windows.fade.config_updating_label";

        private const string SuccessKey = "windows.fade.config_success_label";

        private const string FailKey = "windows.fade.config_fail_label";

        #endregion

        #region Properties

        /// <summary>
        /// Выполняется ли fade анимация?
        /// </summary>
        public bool InFade
        {
            get { return _fadeBackground.gameObject.activeSelf; }
        }
        
        /// <summary>
        /// Была ли загружена конфигурация с сервера?
        /// </summary>
        public ConfigStatus ConfigLoaded
        {
            get { return _configLoaded; }
            set
            {
                _configLoaded = value;
                // Any status other than Updating returns the screen sleep timeout to the system
                // setting. Setting Updating leaves the timeout unchanged.
                if (_configLoaded != ConfigStatus.Updating)
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }
            }
        }

        #endregion

        #region Public Methods

        private void Awake()
        {
            // Starts transparent and inactive, so InFade is false until the first fade begins.
            _fadeBackground.canvasRenderer.SetAlpha(0f);
            _fadeBackground.gameObject.SetActive(false);
        }

        /// <summary>
        /// Зафейдить экран
        /// </summary>
        public void FadeIn(float duration, float alpha)
        {
            // StopAllCoroutines also stops the nested wait coroutines. An interrupted fade leaves
            // the alpha where it was and raises no completion event.
            StopAllCoroutines();
            StartCoroutine(IEFadeIn(duration, alpha));
        }

        /// <summary>
        /// Отзафейдить экран
        /// </summary>
        public void FadeOut(float duration, float alpha)
        {
            StopAllCoroutines();
            StartCoroutine(IEFadeOut(duration, alpha));
        }

        #endregion
        #region Utils Methods

        private IEnumerator IEFadeIn(float duration, float alpha = 1f)
        {
            _fadeBackground.gameObject.SetActive(true);
            _fadeBackground.canvasRenderer.SetAlpha(0f);
            // The third argument of CrossFadeAlpha ignores the time scale, as WaitForRealTime
            // does, so the fade still plays while the game is paused.
            _fadeBackground.CrossFadeAlpha(alpha, duration, true);

            yield return StartCoroutine(UGUITools.WaitForRealTime(duration));

            GameEventSystem.Instance.AddEvent(new FadeInControlEvent());
        }

        private IEnumerator IEFadeOut(float duration, float alpha = 1f)
        {
            _fadeBackground.gameObject.SetActive(true);
            _fadeBackground.canvasRenderer.SetAlpha(alpha);
            // Example: with alpha 1 and duration 1, the image dims to 0.8 over 0.2 s, and the
            // final fade to 0 takes 0.8 s, about 1 s in total when no config update is shown.
            _fadeBackground.CrossFadeAlpha(alpha/1.25f, duration/5, true);

            yield return StartCoroutine(UGUITools.WaitForRealTime(duration/5));

            if (ConfigLoaded == ConfigStatus.Updating)
            {
                _progress.SetActive(true);
                _progressIndicator.SetActive(true);

                _progressLabel.gameObject.SetActive(true);
                _progressPercentLabel.gameObject.SetActive(true);

                _progressPercentLabel.text = "0%";
                
                _resultLabel.gameObject.SetActive(false);

                // ObserveOnMainThread delivers each percentage on the main thread before the label
                // text is set.
                UGUIRoot.Instance.DownloadingProgress.ObserveOnMainThread().Subscribe((percent) =>
                {
                    _progressPercentLabel.text = percent + "%";
                });

                float startTime = Time.unscaledTime;
                const float timeStep = 0.5f;

                var localText = LocalizationSystem.Localization.Instance.GetLangText(UpdatingKey, null);

                if (HelperFunctions.IsDebugMode)
                {
                    _documentIdLabel.gameObject.SetActive(true);
                    _documentIdLabel.text = ConfigManager.GetConfigLink();
                }

                while (ConfigLoaded == ConfigStatus.Updating)
                {
                    // The cast applies to the elapsed time divided by 0.5, then %3 and +1 are
                    // applied. At 0–0.49 s this gives 1 dot, at 0.5–0.99 s 2 dots, at 1.0–1.49 s 3
                    // dots, and at 1.5 s it returns to 1.
                    int dots = 1 + (int)((Time.unscaledTime - startTime) / timeStep) % 3;
                    _progressLabel.text = string.Format("{0}{1}", localText, new string('.', dots));

                    // Waits one frame per pass; the loop ends only when other code sets
                    // ConfigLoaded to a value other than Updating.
                    yield return null;
                }

                // A failure message is shown only in debug mode; otherwise a failed update goes
                // straight to the final fade. When the message is shown, it stays up for the full
                // duration.
                if (ConfigLoaded == ConfigStatus.Success || HelperFunctions.IsDebugMode)
                {
                    _progressIndicator.SetActive(true);

                    _progressLabel.gameObject.SetActive(false);
                    _progressPercentLabel.gameObject.SetActive(true);
                    _resultLabel.gameObject.SetActive(true);

                    _resultLabel.text = LocalizationSystem.Localization.Instance.GetLangText(ConfigLoaded == ConfigStatus.Success ? SuccessKey : FailKey, null);

                    yield return StartCoroutine(UGUITools.WaitForRealTime(duration));
                }

                _progress.SetActive(false);
            }

            _fadeBackground.CrossFadeAlpha(0f, duration/1.25f, true);
            
            yield return StartCoroutine(UGUITools.WaitForRealTime(duration/1.25f));
            
            // The background is deactivated before FadeOutControlEvent is raised, so handlers of
            // that event already see InFade as false.
            _fadeBackground.gameObject.SetActive(false);

            GameEventSystem.Instance.AddEvent(new FadeOutControlEvent());
        }
        #endregion
    }
}
