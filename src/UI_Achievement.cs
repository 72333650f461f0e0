/*
 * Builds the achievement list window. On show it instantiates one AchieveItems prefab per
 * achievement under achieveGrid, fills it from AchieveAssetManager and RewardAssetManager, and
 * lays out the grid. The return button plays a pop-out scale and fade, then hides the window and
 * reopens the menu, settings and coin panels. Each row also calls instantiateItem after a reward
 * is claimed, so the method tears down and rebuilds every row rather than updating one.
 * achieveItem tracks the rows created in the current build.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Achievement : UIBase
{
	public GameObject achieveGrid;
    private List<GameObject> achieveItem = new List<GameObject>();
    private GameObject goAch;
    private float progress;
    public Vector3 Minscale = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 Maxscale = new Vector3(1.1f, 1.1f, 1.1f);
    protected override void Init()
    {
        base.Init();
        // The prefab is loaded once in Init and reused for every row.
        this.goAch = AssetLoader.Instance.LoadPreAsset("AchieveItems");
    }

    protected override void OnShow()
    {
        base.OnShow();
        if (this.gameObject.GetComponent<UIScaleControl>() == null)
        {
            this.gameObject.AddComponent<UIScaleControl>();
        }
        this.instantiateItem();
        UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "ReturnButton")
		{
            AudioController.Instance.Play(GameCommon.SoundID.ReturnKey, false, 6);
            // Stopping first keeps repeated clicks from running two close animations at once.
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");
		}
    }

    private IEnumerator Changescale()
    {
        AudioController.Instance.Play(GameCommon.SoundID.UI_Back, false, 2);
        // The panel grows to Maxscale over 0.07 s, then shrinks to Minscale while fading to zero
        // alpha. It hides after 0.17 s in total, before the 0.15 s fade has ended.
        TweenScale.Begin(gameObject, 0.07f, Maxscale);
        yield return new WaitForSeconds(0.07f);
        TweenScale.Begin(gameObject, 0.1f, Minscale);
        TweenAlpha.Begin(gameObject, 0.15f, 0);
        yield return new WaitForSeconds(0.1f);
        this.Hide();
        UIManager.Instance.ShowUI(typeof(UI_Menu).Name, null, UIManager.UIRootType.Normal);
        UIManager.Instance.ShowUI(typeof(UI_Set).Name, null, UIManager.UIRootType.Normal);
        UIManager.Instance.ShowUI(typeof(UI_Coin).Name, null, UIManager.UIRootType.Normal);
    }
    
    protected override void OnHide()
    {
        base.OnHide();
        UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
    }

    public void instantiateItem()
    {
        if (achieveItem.Count == 0)
        {           
            this.UpdateItem();
        }
        else
        {
            achieveItem.Clear();

            // Destroy is deferred to the end of the frame, so the child count stays fixed during
            // this loop and GetChild(i) reaches every old row.
            for (int i = 0; i < this.achieveGrid.transform.GetChildCount(); i++)
            {
                Object.Destroy(this.achieveGrid.transform.GetChild(i).gameObject);
            }
            this.UpdateItem();
        }
    }
	
    public void UpdateItem()
    {
        for (int i = 0; i < AchieveAssetManager.Instance.GetListCount(); i++)
        {
            UI_Achieve_Item data = NGUITools.AddChild(this.achieveGrid, this.goAch).GetComponent<UI_Achieve_Item>();
            progress = AchieveAssetManager.Instance.GetProgress(i);
			
			// Completed achievements are named "0" and pending ones get their one-based index,
			// e.g. index 4 becomes "5". achieveItem[i] matches the row just added because the list
			// was empty when this loop began.
			if (progress >= 1)
			{
				achieveItem.Add(data.gameObject);
                achieveItem[i].name="0";
			}
			else
			{
                achieveItem.Add(data.gameObject);
                achieveItem[i].name = (i+1).ToString();
			}
            data.ID = i;
            data.AchieveName.text = AchieveAssetManager.Instance.GetName(i);
            data.AchieveDetial.text = AchieveAssetManager.Instance.GetDetails(i);

            // j holds the achievement's type and k counts the level sprites to enable. Type 3
            // turns on AchieveLevel[0] and [1]; type 1 or less enables none.
            for (int j = AchieveAssetManager.Instance.GetType(i), k = 0; k < (j - 1); k++)
            {
                data.AchieveLevel[k].enabled = true;
            }


			Dictionary<GameCommon.RewardData.eRewardType, int> list = RewardAssetManager.Instance.GetRewardList(AchieveAssetManager.Instance.GetRewardID(i));
            //奖励
            foreach (KeyValuePair<GameCommon.RewardData.eRewardType, int> rt in list)
            {
                data.RewardCount.text = rt.Value.ToString();
                data.Reward.spriteName = rt.Key.ToString();
            }//遍历结束

            // The label shows a rounded-up percentage of the clamped progress, e.g. 0.456 gives 46
            // and -1 gives 0. The fill bar gets the raw value.
            data.CurProgress.text = Mathf.CeilToInt(Mathf.Clamp01(progress) * 100).ToString();
            data.Spritevalue.fillAmount = progress;
            data.BtnState();
        }
        // Reposition lays the rows out now, and repositionNow requests another layout on the
        // grid's next update.
        this.achieveGrid.GetComponent<UIGrid>().Reposition();
        this.achieveGrid.GetComponent<UIGrid>().repositionNow = true;
    }
}
