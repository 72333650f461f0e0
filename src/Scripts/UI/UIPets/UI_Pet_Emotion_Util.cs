/*
 * Manages an emotion bubble for one host object and keeps the most recent instance in mUI.
 * CreateEmotion must run first, because SetPosition, SetImg, SetModel and the animation calls do
 * nothing while mUI is null. Delete stops the animation and destroys the bubble. The static
 * helpers step through every PetType, look up the pet held at that position, and find its scene
 * objects by model name.
 */
using UnityEngine;

public class UI_Pet_Emotion_Util : MonoBehaviour 
{
    private GameObject mUI = null;
    /// <summary>
    /// The prefix goes on instance names, so a host named ui_A gets a bubble named EMOTION_ui_A;
    /// DeleteUI searches for this pattern.
    /// </summary>
    private static string KEY = "EMOTION_";

    public UI_Pet_Emotion_Util()
    {
    }

    public void CreateEmotion( string objName, GameObject parent = null )
    {
        Transform _parent = (parent == null ? UIManager.Instance.UIRoot : parent.transform);

        Object asset = AssetLoader.Instance.LoadUI ("UI_Pets_Emotion");

        GameObject obj = Instantiate(asset) as GameObject;
        // GameObject.Find returns null for an unknown name, and reading .transform on that throws
        // NullReferenceException. A missing Bone001 child leaves the bubble at the scene root.
        obj.transform.parent = GameObject.Find( objName ).transform.FindChild( "Bone001" );
        obj.name = KEY + objName;
        // The tiny scale shrinks the bubble; SetModel scales its child back up to match.
        obj.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        UI_Pet_Emotion script = obj.GetComponent<UI_Pet_Emotion>();
        if( script != null ) script.ModelName = objName;

        // This overwrites any earlier instance, which is then no longer tracked or deleted by this
        // component.
        mUI = obj;
    }

    public void SetPosition( Vector3 basePos, Vector3 offsetPos)
    {
        if( mUI != null )
        {
            mUI.transform.position = basePos + offsetPos;
        }
    }

    public void SetImg( string imgName )
    {
        if( mUI != null)
        {
            UI_Pet_Emotion script = mUI.GetComponent<UI_Pet_Emotion>();
            if( script != null )
                script.SetEmotionImg = imgName;
        }
    }

    public void SetModel( string modelName )
    {
        if( mUI != null )
        {
            if( !string.IsNullOrEmpty( modelName ) )
            {
                // The food model prefab is loaded from Prefabs/Items/ under the given name.
                GameObject go = NGUITools.AddChild( mUI, AssetLoader.Instance.LoadAsset(modelName, "Prefabs/Items/") as GameObject );
                go.transform.parent = mUI.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                // Against the bubble's 0.001 scale, 250 gives the model an effective world scale
                // of 0.25.
                go.transform.localScale = new Vector3(250f,250f,250f);
                // This maps the model's position as seen by the main camera into the UI camera's
                // space. Keeping x and y and zeroing z places the model flat on the bubble's
                // plane.
                Vector3 vec3 = NGUIMath.WorldToLocalPoint(go.transform.position, Camera.main , UICamera.mainCamera, go.transform);
                go.transform.localPosition = new Vector3( vec3.x, vec3.y, 0f );;
            }
        }
    }

    public void StartAnimation()
    {
        if( mUI != null )
        {   
            UI_Pet_Emotion script = mUI.GetComponent<UI_Pet_Emotion>();
            if( script != null )
                script.StartAnimation ();
        }
    }

    public void CloseAnimation()
    {
        if( mUI != null )
        {   
            UI_Pet_Emotion script = mUI.GetComponent<UI_Pet_Emotion>();
            if( script != null )
                script.CloseAnimation ();
        }
    }

    public void Delete()
    {   
        // CloseAnimation runs first, while mUI is still set; with no bubble both steps do nothing.
        CloseAnimation();

        if( mUI != null )
        {
            // DestroyImmediate removes the bubble at once, so a lookup by name later in the same
            // frame will not find it.
            DestroyImmediate( mUI );
        }   
        mUI = null;
    }

    public static void DeleteAll()
    {
    }

    /// <summary>
    /// A PetType value's int is used as a slot position, and an ID above zero marks that slot as
    /// filled. The matching ui_&lt;model&gt;(Clone) object's controller is switched to its none
    /// state, which deletes the bubble.
    /// </summary>
    static void SetPetEmotionAsNoneState()
    {
        System.Array values = System.Enum.GetValues(typeof(GameCommon.PetType));
        for (int i = 0, imax = values.Length; i < imax; ++i)
        {
            GameCommon.PetType petType = (GameCommon.PetType)((int)values.GetValue(i));
            int petID = PetAssetManager.Instance.GetPetIDInPos(( int )petType);
            if( petID > 0 )
            {
                string name = PetAssetManager.Instance.GetModel(petID);
                GameObject obj = GameObject.Find("ui_" + name + "(Clone)");
                if( obj != null )
                {
                    PetEmotionController cont = obj.GetComponent<PetEmotionController>();
                    cont.SetState( cont.mStateNone, null );
                }
            }
        }
    }

    static void DeleteUI()
    {
        System.Array values = System.Enum.GetValues(typeof(GameCommon.PetType));
        for (int i = 0, imax = values.Length; i < imax; ++i)
        {
            GameCommon.PetType petType = (GameCommon.PetType)((int)values.GetValue(i));
            int petID = PetAssetManager.Instance.GetPetIDInPos(( int )petType);
            if( petID > 0 )
            {
                string name = PetAssetManager.Instance.GetModel(petID);
                Transform parent = UIManager.Instance.UIRoot;
                // The first search is for the pet's own clone under UIRoot; only if that fails is
                // its bubble looked for.
                Transform obj = Helper.FindChildByName(parent, name + "(Clone)" );
                if( obj != null )
                {
                    DestroyImmediate( obj.gameObject );
                }
                else
                {
                    // Example: for model m, the fallback search is for EMOTION_ui_m(Clone).
                    name = KEY + "ui_" + name;
                    obj = Helper.FindChildByName(parent, name + "(Clone)" );
                    if( obj != null )
                    {
                        DestroyImmediate( obj.gameObject );
                    }
                }
            }
        }
    }
}
