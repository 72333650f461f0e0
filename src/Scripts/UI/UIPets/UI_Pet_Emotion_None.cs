/*
 * Entering this state removes any emotion bubble through the host's UI_Pet_Emotion_Util, adding
 * that component first if it is absent.
 */
using UnityEngine;

[System.Serializable]
public class UI_Pet_Emotion_None : PetEmotionState
{
    public UI_Pet_Emotion_None()
    {
    }

    public override void OnEnter()
    {
        base.OnEnter ();

        UI_Pet_Emotion_Util util = mMonoBehaviour.GetComponent<UI_Pet_Emotion_Util>();
        if( util == null )
        {
            util = mMonoBehaviour.gameObject.AddComponent<UI_Pet_Emotion_Util>();
        }
        util.Delete ();
    }

}
