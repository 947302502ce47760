/*
 * Shrinks a UI bar's width from its starting width down to minLength over ShrinkTime seconds, then
 * destroys the bar DestroyAfterShrink seconds later. The start width is read in Start, so a width
 * set before the first frame, as Boom sets it, becomes the maximum. Mathf.Lerp clamps, so the
 * width stays at minLength during the final wait.
 */
using UnityEngine;

namespace Effect
{
    public class BoomShrink : MonoBehaviour
    {
        RectTransform rectTransform;
        public float ShrinkTime = 1;
        public float minLength = 7;
        float max;
        float t;
        public float DestroyAfterShrink = 0.5f;
        void Start()
        {
            rectTransform = GetComponent<RectTransform>();
            max = rectTransform.sizeDelta.x;
        }

        void Update()
        {
            t += Time.deltaTime;
            var size= rectTransform.sizeDelta;
            size.x = Mathf.Lerp(max,minLength,t/ShrinkTime);
            rectTransform.sizeDelta = size;
            if (t > ShrinkTime + DestroyAfterShrink)
            {
                Destroy(gameObject);
            }
        }
    }
}
