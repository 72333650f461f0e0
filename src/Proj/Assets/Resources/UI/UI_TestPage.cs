/*
 * Builds a row of level buttons, one per LevelData entry, by cloning a template item, and on click
 * starts the chosen level directly through GameFlow.
 */
using UnityEngine;

using GameCommon;
using System.Collections.Generic;

public class UI_TestPage : UIBase
{
    public GameObject levelItemObj;
    List<LevelData> levelDatas;

    protected override void Init()
    {
        base.Init();
        levelDatas = DataFileManager.Instance.GetData<LevelData>("LevelData");
        Transform par = levelItemObj.transform.parent;
        // After detaching, the template's localPosition is measured from the world origin; clone i
        // sits 100 units per index to the right of it, e.g. i = 2 at +200.
        levelItemObj.transform.parent = null;
        for (int i = 0; i < levelDatas.Count; i++)
        {
            GameObject go = Object.Instantiate(levelItemObj) as GameObject;
            go.name = "LevelItem";
            go.transform.parent = par;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = levelItemObj.transform.localPosition + Vector3.right * 100f * i;
            Helper.GetComponentInChildren<UILabel>(go).text = levelDatas[i].id.ToString();
        }
        Destroy(levelItemObj);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if(clickedObj.name == "ReturnButton")
        {
            AudioController.Instance.Play(SoundID.ReturnKey,false,6);
            Hide();
        }
        else if(clickedObj.name=="LevelItem")
        {
            Hide();
            // The level id is read back from the label text written in Init.
            int id = int.Parse(Helper.GetComponentInChildren<UILabel>(clickedObj).text);
            (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).SetLevelId(id);
            UIManager.Instance.CloseAllUI();
            // The id is set on the level state before the flow moves to E_RunReady.
            GameFlow.Instance.SetState((long)GameFlowState.E_RunReady);
        }
        else if(clickedObj.name=="Test")
        {
            UIManager.Instance.ShowUI("UI_LevelReady");
        }
    }
}
