/*
 * Makes a pet blink at random intervals of 2 to 5 seconds, crossfading a one-shot blink clip in
 * over 0.1 s on animation layer 5.
 */
using UnityEngine;

/// <summary>
/// 界面宠物的表情：每隔几秒在上层动画层眨一次眼。
/// 播放进化等整身动作时关闭(enabled = false)，以免表情盖住动作。
/// </summary>
public class PetFaceControl : MonoBehaviour
{
    const string FaceAnimationName = "blink";
    const int FaceLayer = 5;
    const float MinInterval = 2f;
    const float MaxInterval = 5f;

    private Animation _animation;
    private float timer;

    void Start()
    {
        _animation = GetComponentInChildren<Animation>();
        timer = Random.Range(MinInterval, MaxInterval);
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer > 0)
        {
            return;
        }
        // The next interval is drawn before the clip check, so a model without the clip keeps
        // timing without error.
        timer = Random.Range(MinInterval, MaxInterval);

        if (_animation == null || _animation[FaceAnimationName] == null)
        {
            return;
        }
        _animation[FaceAnimationName].layer = FaceLayer;
        _animation[FaceAnimationName].wrapMode = WrapMode.Once;
        _animation.CrossFade(FaceAnimationName, 0.1f);
    }
}
