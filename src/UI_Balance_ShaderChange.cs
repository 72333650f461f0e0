/*
 * Lowers the rim strength of a displayed model while it is shown and restores it afterwards.
 * LateUpdate waits until a child model exists, then sets _RimStrength to 0.1 on active mesh
 * children whose shader matches SHADER_NAME. OnDisable or OnDestroy writes back the value saved
 * from the first match.
 */
using UnityEngine;

public class UI_Balance_ShaderChange : MonoBehaviour 
{

    private const string SHADER_NAME = "Custom/Character/Doubble_Ill_Rim_Specular";
    private const string SHADER_KEY_RimStrength = "_RimStrength";

    private bool mIsUpdate = false;
    /// <summary>
    /// -1 means no original value has been saved yet.
    /// </summary>
    private float mShader_RimSize = -1;

	void Start () 
    {
        mIsUpdate = true;
	}

    void LateUpdate()
    {
        // The model may be added after Start, so the change waits until a child exists and then
        // runs once.
        if (mIsUpdate && transform.childCount > 0)
        {
            SetShader(0.1f);
            mIsUpdate = false;
        }
    }

    private void  OnDisable()
    {
        reset();
    }

    void OnDestroy()
    {
        reset();
    }

    private void reset()
    {
        if (mShader_RimSize > -1)
        {
            SetShader(mShader_RimSize);
        }
        mShader_RimSize = -1;
        mIsUpdate = false;
    }

    private void SetShader(float value)
    {
        if (transform.childCount > 0)
        {
            // Only direct children of the first child are checked; deeper meshes keep their
            // values.
            Transform _DModel = transform.GetChild(0);
            for (int i = 0, m = _DModel.childCount; i < m; i++)
            {
                Transform meshChild = _DModel.GetChild(i);
                if (meshChild.gameObject.activeSelf || meshChild.gameObject.activeInHierarchy)
                {
                    if (meshChild.renderer != null && meshChild.renderer.material != null && meshChild.renderer.material.shader != null && meshChild.renderer.material.shader.name.Equals(SHADER_NAME))
                    {
                        // Only the first matching material's value is saved, and reset writes it
                        // back to every match.
                        if (mShader_RimSize <= -1)
                        {
                            mShader_RimSize = meshChild.renderer.material.GetFloat(SHADER_KEY_RimStrength);
                        }
                        meshChild.renderer.material.SetFloat(SHADER_KEY_RimStrength, value);
                    }
                }
            }
        }
    }
}
