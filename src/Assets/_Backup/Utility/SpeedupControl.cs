/*
 * Applies a temporary speed-up to the local player. Start adds 1 to the TravelTime state's
 * speedFactor, attaches an effect, turns on camera turbo and adds a MagnetControl with allRoad
 * set. Update counts the lifetime down and destroys the component when it runs out, or at once in
 * the endless or level state. OnDestroy undoes each change.
 */
using UnityEngine;
using GameCommon;

public class SpeedupControl : MonoBehaviour
{
    GameObject effectObj;
    PlayerBehaviour pb;
    float existTime = 1;
    P_TravelTimeState state;
    MagnetControl _MagnetControl;
    /// <summary>
    /// Overwrites the remaining lifetime, which defaults to 1 second. Update reads it every frame,
    /// so a call at any time before expiry takes effect.
    /// </summary>
    public void Begin(string time)
    {
        if (!string.IsNullOrEmpty(time))
        {
            // float.Parse throws on text that is not a number.
            existTime = float.Parse(time);
        }
    }
    void Start()
    {
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        state = pb.GetState((long)StateMachine.StateType.TravelTime) as P_TravelTimeState;
        // Matched by the decrement in OnDestroy, so overlapping speed-ups each add 1.
        state.speedFactor++;
        EffectAssetManager.Instance.CreateEffect("hudun_01", pb.transform, delegate(UnityEngine.GameObject o)
        {
            effectObj = o;
        });
        RuntimeGlobalValue.FollowCamera.targetTurboMode = true;
        _MagnetControl = pb.gameObject.AddComponent<MagnetControl>();
        _MagnetControl.allRoad = true;
    }
    void Update()
    {
        existTime -= Time.deltaTime;
        if (existTime < 0)
        {
            Destroy(this);
        }
        // The effect therefore lasts only while the game is in some state other than endless or
        // level.
        if (GameFlow.Instance.CurrentState == (long)GameFlowState.E_Endless || GameFlow.Instance.CurrentState == (long)GameFlowState.E_Level)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        EffectAssetManager.Instance.DestroyEffect(effectObj);
        state.speedFactor--;
        RuntimeGlobalValue.FollowCamera.targetTurboMode = false;
        if (_MagnetControl)
        {
            Destroy(_MagnetControl);
        }
    }
}
