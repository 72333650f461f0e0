/*
 * Drives a gray-level color flash on this renderer's material, using two curve components that
 * report values over time. Each Begin or Back call swaps in the color-cutout shader, then each
 * curve update writes the value as an equal gray into _MainColor; when a curve finishes, the
 * shader recorded in InitMaterial is restored. RequireComponent ensures both curve components are
 * on the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CurveChangeHalf))]
[RequireComponent(typeof(CurveChangeFull))]
public class UnlitTextureColor : MonoBehaviour {
    private const string KEY_MAIN_COLOR = "_MainColor";
    private const string KEY_SHADER_PATH = "UnlitTexture/Color&Cutout";

    private CurveChangeFull mFull;
    private CurveChangeHalf mHalf;
    private Material mMaterial;
    private string mMaterialName;
    
    // Use this for initialization
    void Start () {
        InitCurveChangeFull();
        InitCurveChangeHalf();
        InitMaterial();
    }

    void InitMaterial()
    {
        // Recorded only once, so the saved name is the material's own shader and not the cutout
        // one swapped in later.
        if (mMaterial == null || string.IsNullOrEmpty(mMaterialName))
        {
            mMaterial = renderer.material;
            mMaterialName = mMaterial.shader.name;
        }
    }

    void InitCurveChangeFull()
    {
        if (mFull == null)
        {
            mFull = GetComponent<CurveChangeFull>();
            mFull.mEventStart += OnStart;
            mFull.mEventUpdate += OnUpdate;
            mFull.mEventFinish += OnFinish;
        }
    }

    void InitCurveChangeHalf()
    {
        if (mHalf == null)
        {
            mHalf = GetComponent<CurveChangeHalf>();
            mHalf.mEventStart += OnStart;
            mHalf.mEventUpdate += OnUpdate;
            mHalf.mEventFinish += OnFinish;
        }
    }
	
    void OnDestroy()
    {
        Clear();
    }


    void Clear()
    {
        mFull.mEventStart -= OnStart;
        mFull.mEventUpdate -= OnUpdate;
        mFull.mEventFinish -= OnFinish;
    }

    public void BeginFull()    //动画播完的时候会调finish并在里面切可见的shader
    {
        InitCurveChangeFull();
        InitMaterial();
        SwithShader(KEY_SHADER_PATH);
        mFull.Begin();
    }

    public void BeginHalf()
    {
        InitCurveChangeHalf();
        InitMaterial();
        SwithShader(KEY_SHADER_PATH);
        mHalf.Begin();
    }

    /// <summary>
    /// Initialises nothing, so it relies on Start or an earlier BeginHalf having set mHalf and
    /// mMaterial.
    /// </summary>
    public void BackHalf()
    {
        SwithShader(KEY_SHADER_PATH);
        mHalf.Back();
    }

    public void BackHalfFromWhiteColor()
    {
        InitCurveChangeHalf();
        InitMaterial();
        SwithShader(KEY_SHADER_PATH);
        // Sets full white at once, before the half curve plays back from white.
        OnUpdate(1f);
        mHalf.BackFromWhite();
    }

    void OnStart(float value)
    {
    }

    void OnUpdate(float value)
    {
        float v = value;
        // The value becomes red, green and blue with alpha 1, e.g. 0.5 gives mid gray.
        mMaterial.SetColor(KEY_MAIN_COLOR, new Color(v, v, v, 1));
    }

    void OnFinish(float value)
    {
        SwithShader(mMaterialName);
    }

    void TestFull()
    {
        BeginFull();
    }

    IEnumerator TestHalf()
    {
        BeginHalf();
        yield return new WaitForSeconds(5f);
    }

    void SwithShader(string shader)
    {
        renderer.material.shader = Shader.Find(shader);
    }
}
