/*
 * Shows a need-food emotion bubble over a pet, using the host's UI_Pet_Emotion_Util to build and
 * drive it. OnEnter reads the pet ID from an object array payload and asks the pet manager for
 * that pet's foods. If it gets a dictionary, it creates, places, skins and animates the bubble,
 * then puts in the model of the first food still lacking. If it gets null, it exits at once. Where
 * the bubble goes depends on whether the UI_Pets screen is showing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UI_Pet_Emotion_NeedFood : PetEmotionState
{
    public UI_Pet_Emotion_NeedFood()
    {
    }

    public override void OnEnter( object data )
    {
        base.OnEnter ( data );

        // A payload that is not an object array does nothing, so the state stays entered with no
        // bubble.
        if( data is object[] )
        {
            object[] datas = (data as object[]);
            // Element 0 must be a boxed int, because unboxing any other type throws
            // InvalidCastException.
            int petID = (int)datas[0];

            if( IsHasFoods( petID ) )
            {   
                UI_Pet_Emotion_Util util = mMonoBehaviour.GetComponent<UI_Pet_Emotion_Util>();
                if( util == null )
                {
                    util = mMonoBehaviour.gameObject.AddComponent<UI_Pet_Emotion_Util>();
                }
                util.CreateEmotion( mMonoBehaviour.name, GetParent() );

                Vector3 basePos = mMonoBehaviour.transform.position ;
                // Example: with UI_Pets showing, a pet at (1,0,0) gets its bubble at (1.3,0.6,0);
                // otherwise the bubble goes to (1.2,0.5,-0.17).
                Vector3 offsetPos = UIManager.Instance.IsShowing(typeof(UI_Pets).Name) ? new Vector3(0.3f, 0.6f, 0) : new Vector3(0.2f, 0.5f, -0.17f);
                util.SetPosition( basePos, offsetPos);
                util.SetImg( typeof(UI_Pet_Emotion_NeedFood).Name );
                util.StartAnimation();
                // This call has to come after CreateEmotion, because SetModel does nothing until
                // the util holds a bubble.
                SetFoodModel( data );
            }
            else
            {
                OnExit();
            }
        }
    }

    private void SetFoodModel( object data )
    {
        object[] datas = (data as object[]);
        int petID = (int)datas[0];
        GameCommon.PetType petType = (GameCommon.PetType)(int)datas[1];

        Dictionary<GameCommon.PetFoodData.FoodType, int> lackFoods = PetAssetManager.Instance.GetUpgradeFoods( petID );
        if( lackFoods != null )
        {
            // Only the first entry with a positive count is shown, because of the break; entries
            // with a zero or negative count are skipped.
            foreach( KeyValuePair<GameCommon.PetFoodData.FoodType, int> kvp in lackFoods )
            {
                int count = kvp.Value;
                if( count > 0 )
                {
                    string foodName = kvp.Key.ToString();
                    UI_Pet_Emotion_Util util = mMonoBehaviour.GetComponent<UI_Pet_Emotion_Util>();
                    if( util != null )
                    {
                        util.SetModel( foodName );
                    }

                    break;
                }
            }
        }
    }

    public override void OnExit()
    {
        base.OnExit ();

        // The util is added if missing so Delete can always be called; on a fresh component Delete
        // only clears an already null field.
        UI_Pet_Emotion_Util util = mMonoBehaviour.GetComponent<UI_Pet_Emotion_Util>();
        if( util == null )
        {
            util = mMonoBehaviour.gameObject.AddComponent<UI_Pet_Emotion_Util>();
        }
        util.Delete ();
    }

    private GameObject GetParent()
    {
        GameObject parent = null;
        // The parent is null unless UI_Pets is showing.
        if( UIManager.Instance.IsShowing(typeof(UI_Pets).Name ) )
        {
            parent = (UIManager.Instance.GetUI( typeof(UI_Pets).Name ) as UI_Pets).mUIPetType;
        }

        return parent;
    }

    private bool IsHasFoods( int petID )
    {
        Dictionary<GameCommon.PetFoodData.FoodType, int> lackFoods = PetAssetManager.Instance.GetDesiredFoods(petID);

        // Only null counts as having no foods, so an empty dictionary still shows the bubble.
        return lackFoods != null;
    }

   
}
