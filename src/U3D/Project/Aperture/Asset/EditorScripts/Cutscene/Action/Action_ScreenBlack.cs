/*
 * Blacks out the screen with a Camera on this object that renders nothing (culling mask 0) and
 * clears to solid black at depth 100, so it covers every camera of lower depth. ScreenBlack adds
 * that camera on first use or re-enables an existing one, stores the value and runs Update at
 * once. Update turns the camera off whenever the value is 0 or less, or 1 or more. For example,
 * ScreenBlack(0.5) keeps the screen black, while ScreenBlack(1) or ScreenBlack(0) removes it in
 * the same call.
 */
using UnityEngine;

[ExecuteInEditMode]
[CutsceneEventOverrideName("Screen Black")]
[AddComponentMenu("Cutscene/Actions/Screen Black")]
public class Action_ScreenBlack : CutsceneAction
{
    private Camera blackCamera;
    private float value;
    [CutsceneEventExclude]
    void Update()
    {
        if (value >= 1.0 || value <= 0)
        {
            if (blackCamera)
            {
                blackCamera.enabled = false;
            }
        }   
    }

    [CutsceneAction("Screen Black")]
    public void ScreenBlack(float value)
    {
        if (!gameObject.GetComponent<Camera>())
        {
            // A newly added Camera starts enabled, so only the reuse branch below has to switch it
            // on.
            blackCamera = gameObject.AddComponent<Camera>();
            blackCamera.depth = 100;
            blackCamera.cullingMask = 0;
            blackCamera.clearFlags = CameraClearFlags.SolidColor;
            blackCamera.backgroundColor = Color.black;
        }
        else
        {
            blackCamera = gameObject.GetComponent<Camera>();
            blackCamera.enabled = true;
        }

        this.value = value;
        Update();
    }
}
