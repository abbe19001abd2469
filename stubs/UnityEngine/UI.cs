// Stand-in for Unity's UI (UnityEngine.UI): text that keeps its string and its faded alpha. Nothing
// is drawn.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [NonSerialized] float fadeFrom = 1f, fadeTo = 1f, fadeStart, fadeDuration;

        // The alpha the fade has reached by now.
        public float alpha => fadeDuration <= 0f ? fadeTo
            : fadeFrom + (fadeTo - fadeFrom) * Math.Min(1f, (Time.time - fadeStart) / fadeDuration);

        // Fades from the current alpha; the first step is taken at once, as Unity's tween does.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = this.alpha;
            fadeTo = alpha;
            fadeStart = Time.time - Time.deltaTime;
            fadeDuration = duration;
        }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : Behaviour { }
}
