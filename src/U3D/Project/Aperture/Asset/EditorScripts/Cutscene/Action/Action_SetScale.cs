/*
 * Keeps transform.localScale equal to the stored scale on every Update, in edit mode as well. Each
 * setter changes the stored scale and calls Update so the change shows at once. Reset copies the
 * current scale, so adding the component does not snap the object to zero scale.
 */
using UnityEngine;

[AddComponentMenu("Cutscene/Actions/Set Scale")]
[CutsceneEventOverrideName("Set Scale")]
[ExecuteInEditMode]
public class Action_SetScale : CutsceneAction {

    public Vector3 scale;

	void Reset () {
		scale = transform.localScale;
	}

	[CutsceneEventExclude]
	void Update () {
		if (transform.localScale != scale) {
			transform.localScale = scale;
		}
	}

    public void SetScale(Vector3 value)
    {
        scale = value;
        Update();
    }

    [CutsceneAction("Set Scale XYZ")]
    public void SetScaleXYZ(float precent)
    {
        // A uniform factor on all three axes, for example 2 gives (2, 2, 2).
        scale = Vector3.one * precent;
        Update();
    }

	[CutsceneAction("Set Scale X")]
	public void SetScaleX(float value){
		scale.x = value;
		Update ();
	}
	
	[CutsceneAction("Set Scale Y")]
	public void SetScaleY(float value){
		scale.y = value;
		Update ();
	}
	
	[CutsceneAction("Set Scale Z")]
	public void SetScaleZ(float value){
		scale.z = value;
		Update ();
	}
}
