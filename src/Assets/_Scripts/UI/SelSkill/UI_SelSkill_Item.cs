/*
 * Skill-choice entry whose two click handlers both run PetAssetManager.Evolve for the stored ID,
 * GID and SkillID with a false last argument, then close the UI_SelSkill window; those three ints
 * are assigned from outside and hidden in the Inspector.
 */
using UnityEngine;
using GameCommon;
using System.Collections.Generic;

public class UI_SelSkill_Item : MonoBehaviour
{
    public UILabel SkillDescript;
    public UIButton[] Btnstate;
    public Dictionary<PetEvolveData.EvolveSkill, int> pd;

    [HideInInspector]
    public int ID;
    [HideInInspector]
    public int GID;
    [HideInInspector]
    public int SkillID;

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickSel()
    {
        PetAssetManager.Instance.Evolve(ID, GID, SkillID, false);
        UIManager.Instance.CloseUI("UI_SelSkill");
    }

    public void ClickRight()
    {
        PetAssetManager.Instance.Evolve(ID, GID, SkillID, false);
        UIManager.Instance.CloseUI("UI_SelSkill");

    }

}
