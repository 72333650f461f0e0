/*
 * Shows the evolve skill choices for a given ID. OnShow fills one or two UI_SelSkill_Item entries
 * from PetAssetManager, using the ID passed as the screen parameter. A repeating timer then slides
 * the main and RoleShow cameras sideways before revealing obj. OnHide moves the main camera back,
 * destroys the RoleShow object and reopens the pets, settings and coin screens.
 */
using UnityEngine;
using GameCommon;
using System.Collections.Generic;
public class UI_SelSkill : UIBase {
    public GameObject[] skillpoint;
    public UISprite[] skillfont;
    public List<UI_SelSkill_Item> selskillitem;
    public UIGrid itemgrid;
    /// <summary>
    /// Defaults to 1 and keeps its last value when the screen is shown without a parameter.
    /// </summary>
    private int ID = 1;
    private GameObject cm;
    private GameObject cmpet;
    public GameObject obj;

    /// <summary>
    /// Camera x offset advanced by Cameracontrol. Neither OnShow nor OnHide resets it, so on a
    /// later show the first tick already reaches the 0.6 limit.
    /// </summary>
    private float timescontrol;

    protected override void OnShow() {
        base.OnShow();
        obj.SetActive(false);
        UIManager.Instance.CloseUI("UI_Pets", false);
        InsData();
        cm = GameObject.FindGameObjectWithTag("MainCamera");
        cmpet = GameObject.FindGameObjectWithTag("RoleShow");
        // The first tick runs after 0.1 s, then every 0.01 s until Cameracontrol cancels itself.
        InvokeRepeating("Cameracontrol", 0.1f, 0.01f);        
    }


    /// <summary>
    /// Moves both cameras' local x by 0.008 per tick, so reaching 0.6 takes about 75 ticks. At the
    /// limit it clamps, shows obj, closes the mask screen and stops the timer; the position lines
    /// after the if repeat the clamped value.
    /// </summary>
    private void Cameracontrol() {

        timescontrol += 0.008f;
        if (timescontrol >= 0.6f) {
            timescontrol = 0.6f;
            cm.transform.localPosition = new Vector3(timescontrol, cm.transform.localPosition.y, cm.transform.localPosition.z);
            cmpet.transform.localPosition = new Vector3(timescontrol, cmpet.transform.localPosition.y, cmpet.transform.localPosition.z);
            obj.SetActive(true);
            UIManager.Instance.CloseUI("UI_Mask", false);
            CancelInvoke("Cameracontrol");
        }
        cm.transform.localPosition = new Vector3(timescontrol, cm.transform.localPosition.y, cm.transform.localPosition.z);
        cmpet.transform.localPosition = new Vector3(timescontrol, cmpet.transform.localPosition.y, cmpet.transform.localPosition.z);
    }

    private void InsData() {
        int count = 0;
        if (_parameterExtend != null) {
            ID = int.Parse(_parameterExtend.ToString());
        }
        Dictionary<PetEvolveData.EvolveSkill, int> EvolveSkills = PetAssetManager.Instance.GetEvolvingSkills(ID);
        for (int i = 0; i < selskillitem.Count; i++) {
            var item = selskillitem[i];
            foreach (var itemBtn in item.Btnstate) {
                itemBtn.gameObject.SetActive(false);
            }
        }
        // With at most one skill, only the first item stays: the second is destroyed and the
        // single-skill button, point and font are shown. Otherwise both items show their first
        // button state.
        if (EvolveSkills.Count <= 1) {
            Destroy(selskillitem[1].gameObject);
            selskillitem[0].Btnstate[1].gameObject.SetActive(true);
            skillpoint[0].gameObject.SetActive(true);
            skillpoint[1].gameObject.SetActive(false);
            skillfont[0].gameObject.SetActive(true);
            skillfont[1].gameObject.SetActive(false);
            //设置物体位置
            itemgrid.Reposition();
            // Unity defers Destroy to the end of the frame, so flagging repositionNow lets the
            // grid lay out again on a later update, after the removed item is gone.
            itemgrid.repositionNow = true;
        } else {
            selskillitem[0].Btnstate[0].gameObject.SetActive(true);
            selskillitem[1].Btnstate[0].gameObject.SetActive(true);
            skillpoint[0].gameObject.SetActive(false);
            skillpoint[1].gameObject.SetActive(true);
            skillfont[0].gameObject.SetActive(false);
            skillfont[1].gameObject.SetActive(true);
        }
        // Items are filled in dictionary order; each value becomes GID and each enum key becomes
        // SkillID, and both feed the description lookup.
        foreach (KeyValuePair<PetEvolveData.EvolveSkill, int> skills in EvolveSkills) {
            selskillitem[count].ID = ID;
            selskillitem[count].GID = skills.Value;
            selskillitem[count].SkillID = (int)skills.Key;
            selskillitem[count].SkillDescript.text = PetAssetManager.Instance.GetSkillDescriptionForEvolve(ID, skills.Value, (int)skills.Key);
            count++;
        }
    }
    public override void OnClickEventEntry(GameObject clickedObj) {
        base.OnClickEventEntry(clickedObj);
    }
    protected override void OnHide() {
        base.OnHide();
        // Only the main camera is moved back; the RoleShow object is destroyed rather than
        // returned to its start.
        cm.transform.localPosition = new Vector3(0f, cm.transform.localPosition.y, cm.transform.localPosition.z);
        Destroy(cmpet);
        UIManager.Instance.ShowUI("UI_Pets", null);
        UIManager.Instance.ShowUI("UI_Set", null);
        UIManager.Instance.ShowUI("UI_Coin", null);
    }
}
