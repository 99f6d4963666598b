/*
 * Fades the UIPanel's alpha from its current value to 1 or 0 in a coroutine, so a call made
 * mid-fade starts where the last fade stopped instead of jumping. Appear and Disappear cancel any
 * running fade first. While a fade runs, IsShowed and IsHided both read false.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// Shows and hides its panel's UI by fading the panel in (Appear) or out (Disappear) over duration, and
    /// tells the listeners once the UI has appeared or disappeared. It starts hidden.
    /// </summary>
    public class TallenorUITransitionPlayer : MonoBehaviour
    {
        public float duration = 0.3f;
        public event Action<TallenorUITransitionPlayer> onUIAppeared;
        public event Action<TallenorUITransitionPlayer> onUIDisappeared;
        private bool mIsShowed;
        /// <summary>
        /// Starts true to match Awake setting the panel's alpha to 0.
        /// </summary>
        private bool mIsHided = true;

        public bool IsShowed
        {
            get { return mIsShowed; }
        }

        public bool IsHided
        {
            get { return mIsHided; }
        }

        private void Awake()
        {
            GetComponent<UIPanel>().alpha = 0f;
        }

        public void Appear()
        {
            StopAllCoroutines();
            StartCoroutine(Fade(1f));
        }

        public void Disappear()
        {
            StopAllCoroutines();
            StartCoroutine(Fade(0f));
        }

        private IEnumerator Fade(float pAlpha)
        {
            mIsShowed = false;
            mIsHided = false;
            UIPanel tPanel = GetComponent<UIPanel>();
            float tFrom = tPanel.alpha;
            // The Lerp fraction runs from 0 to just under 1. With duration 0.3 and a fade from 0
            // to 1, alpha is 0.5 at tTime 0.15. A duration of 0 or less skips the loop, so the
            // whole fade and the listener call finish inside StartCoroutine.
            for (float tTime = 0f; tTime < duration; tTime += Time.deltaTime)
            {
                tPanel.alpha = Mathf.Lerp(tFrom, pAlpha, tTime / duration);
                yield return null;
            }
            // The last frame's fraction stays below 1, so the exact target alpha is set here.
            tPanel.alpha = pAlpha;
            mIsShowed = pAlpha > 0f;
            mIsHided = !mIsShowed;
            Action<TallenorUITransitionPlayer> tListeners = mIsShowed ? onUIAppeared : onUIDisappeared;
            if (tListeners != null)
            {
                tListeners(this);
            }
        }
    }
}
