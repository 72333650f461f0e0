// Stand-in for WhiteCat.TweenPathDriver (WhiteCat tween/path asset): a tween that moves the PathDriver beside it from 0 to `to` along its path.
using UnityEngine;

namespace WhiteCat
{
    public class TweenPathDriver : MonoBehaviour
    {
        // Distance along the path at the end of the tween (from 0 at its start).
        public float to;

        TweenInterpolator source;

        // The interpolator whose time drives this tween.
        public TweenInterpolator interpolator
        {
            get { return source; }
            set
            {
                if (source != null)
                {
                    source.Remove(this);
                }
                source = value;
                if (source != null)
                {
                    source.Add(this);
                }
            }
        }

        internal void Apply(float value)
        {
            PathDriver driver = GetComponent<PathDriver>();
            if (driver != null)
            {
                driver.Place(to * value);
            }
        }

        void OnDestroy()
        {
            if (source != null)
            {
                source.Remove(this);
            }
        }
    }
}
