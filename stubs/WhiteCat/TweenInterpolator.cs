// Stand-in for WhiteCat.TweenInterpolator (WhiteCat tween/path asset): runs a tween's time over its duration in game time and drives its tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WhiteCat
{
    public class TweenInterpolator : MonoBehaviour
    {
        // Seconds from start to end.
        public float duration = 1f;

        public WrapMode wrapMode = WrapMode.Clamp;

        // Called when the tween reaches its end.
        public Action onArriveAtEnding;

        bool playing;
        float normalizedTime;
        List<TweenPathDriver> drivers = new List<TweenPathDriver>();

        // Set true to run the tween from where it is; it turns false at the end.
        public bool isPlaying
        {
            get { return playing; }
            set { playing = value; }
        }

        internal void Add(TweenPathDriver driver)
        {
            if (!drivers.Contains(driver))
            {
                drivers.Add(driver);
            }
            driver.Apply(normalizedTime);
        }

        internal void Remove(TweenPathDriver driver)
        {
            drivers.Remove(driver);
        }

        void Update()
        {
            if (!playing)
            {
                return;
            }
            normalizedTime = duration > 0f ? Mathf.Clamp01(normalizedTime + Time.deltaTime / duration) : 1f;
            foreach (TweenPathDriver driver in drivers.ToArray())
            {
                if (driver != null)
                {
                    driver.Apply(normalizedTime);
                }
            }
            if (normalizedTime >= 1f)
            {
                playing = false;
                if (onArriveAtEnding != null)
                {
                    onArriveAtEnding();
                }
            }
        }
    }
}
