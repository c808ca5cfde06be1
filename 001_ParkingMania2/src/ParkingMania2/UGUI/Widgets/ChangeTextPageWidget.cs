using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Switches the page of the text on this object: the text fades out, the change callback runs
    /// and the page is set, then it fades back in. Page indices are zero-based here.
    /// </summary>
    [RequireComponent(typeof(TMP_Text))]
    public class ChangeTextPageWidget : BaseWidget
    {
        [SerializeField]
        private float _fadeDuration = 0.15f;

        private Coroutine _changePageCoroutine;

        private TMP_Text Text
        {
            get { return GetComponent<TMP_Text>(); }
        }

        public int GetSelectedPage()
        {
            return Text.pageToDisplay - 1;
        }

        public void ChangePage(int pageIndex, Action changed)
        {
            if (_changePageCoroutine != null)
            {
                StopCoroutine(_changePageCoroutine);
                _changePageCoroutine = null;
            }

            // Without a running object there is nothing to fade: the page changes at once.
            if (!isActiveAndEnabled)
            {
                SetPage(pageIndex, changed);
                CanvasGroup.alpha = 1f;
                return;
            }

            _changePageCoroutine = StartCoroutine(ChangePageRoutine(pageIndex, changed));
        }

        private IEnumerator ChangePageRoutine(int pageIndex, Action changed)
        {
            yield return Fade(CanvasGroup.alpha, 0f);
            SetPage(pageIndex, changed);
            yield return Fade(0f, 1f);
            _changePageCoroutine = null;
        }

        private IEnumerator Fade(float from, float to)
        {
            for (float time = 0f; time < _fadeDuration; time += Time.unscaledDeltaTime)
            {
                CanvasGroup.alpha = Mathf.Lerp(from, to, time / _fadeDuration);
                yield return null;
            }
            CanvasGroup.alpha = to;
        }

        private void SetPage(int pageIndex, Action changed)
        {
            if (changed != null)
                changed();

            Text.pageToDisplay = pageIndex + 1;
        }
    }
}
