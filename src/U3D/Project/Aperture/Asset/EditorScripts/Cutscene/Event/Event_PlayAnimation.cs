/*
 * Cross-fades a named clip on this object's legacy Animation component, which is fetched once in
 * Start. The bool picks looping or play-once playback. Both overloads return without effect when
 * no component was found or the clip name is unknown.
 */
using UnityEngine;

[CutsceneEventOverrideName("Play Animation")]
[AddComponentMenu("Cutscene/Events/Play Animation")]
public class Event_PlayAnimation : CutsceneEvent
{
    Animation animation;
	[CutsceneEventExclude]
	void Start ()
	{
		animation = GetComponent<Animation> ();
	}
    /// <summary>
    /// 淡入淡出播放动画
    /// </summary>
    public void CrossAnimation(string animationName,bool wrapMode)
    {
        if (animation == null)
        {
            return;   
        }
        // The indexer gives null for a clip name the component lacks, so this guard keeps the
        // wrapMode writes below from failing.
        if (animation[animationName] == null)
        {
            return;
        }
        if (wrapMode)
        {
            animation[animationName].wrapMode = WrapMode.Loop;
        }
        else
        {
            animation[animationName].wrapMode = WrapMode.Once;
        }         
        animation.CrossFade(animationName);
    }
    /// <summary>
   /// 淡入淡出播放动画
   /// </summary>
    public void CrossAnimation(string animationName, bool wrapMode,float speed = 1)
    {
        if (animation == null)
        {
            return;
        }
        if (animation[animationName] == null)
        {
            return;
        }
        if (wrapMode)
        {
            animation[animationName].wrapMode = WrapMode.Loop;
        }
        else
        {
            animation[animationName].wrapMode = WrapMode.Once;
        }  
        // Speed is stored on the clip's state, so 2 plays it twice as fast and 0 freezes it.
        animation[animationName].speed = speed;
        animation.CrossFade(animationName);
    }
}
