/*
 * Controls one row of the pre-run item list; UI_Ready.InsItems sets its price, name, sprite, pay
 * icon and thisProtype. A click adds one of the row's item after payment in coins or diamonds,
 * chosen by the pay icon's sprite name, unless 99 or more are owned. Afterward the row plays a
 * sweep and a sprite flash, asks listeners to refresh coin data and refreshes its own count. For
 * the random item, a weighted id from 1 to 13 is drawn instead, and RandomItem turns it into a
 * stored item or a coin or score bonus, then refreshes every row through UI_Ready.UpdataPros.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UI_ReadyItems : MonoBehaviour
{
	public UILabel ProName;

	public UILabel ProPrice;

	public UISprite Spritename;

	public UILabel ProCount;

	public UISprite Paytype;

	/// <summary>
	/// This is the item type key set by UI_Ready.InsItems. It is also the base sprite name, and
	/// ChangePro appends "Bg1" to it for the flash frame.
	/// </summary>
	public string thisProtype;

	private int random;

	/// <summary>
	/// These are the ids drawn for the random item, paired by index with RandomProWeight;
	/// RandomItem maps each id to its reward.
	/// </summary>
	private int[] RandomProsID = new int[13]{ 1,2,3,4,5,6,7,8,9,10,11,12,13};

	//10%  9% 8% 4%  5%   11%   9%   7%   2%   10%   9%   7%    2.8%
	private float[] RandomProWeight = new float[13]{ 0.1056338f,0.09859155f,0.08450704f,0.04225352f,0.056338027f,0.112676054f,0.0915493f,0.07042254f,0.028169014f,0.112676054f,0.09859155f,0.07042254f,0.028169014f};
	
	/// <summary>
	/// This is filled on the first random purchase with id-to-weight pairs from the two arrays. The
	/// weights are counts out of 142 (id 1 is 15/142 ≈ 0.1056), so they sum to 1.
	/// </summary>
	private Dictionary<int,float> randompro = new Dictionary<int, float>();

	/// <summary>
	/// 拥有的数量.
	/// </summary>
	public GameObject UsingPhoto;

	public GameObject Liuguang;

	private TweenScale ts;

	private TweenPosition tp;

	private Vector3 StartPos;

	void Awake()
	{
		// Records where the Liuguang sweep starts, so LiuguangMove can snap it back there.
		StartPos = Liuguang.transform.localPosition;
	}
    void OnEnable()
    {
        // The count is refreshed each time the row is enabled, and the sweep start is recorded
        // again.
        UpdateProData();
		StartPos = Liuguang.transform.localPosition;
    }
	void OnDisable()
	{
	}
	public void OnClickit()
	{
		AudioController.Instance.Play(GameCommon.SoundID.PressKey);

		// Purchases stop at 99 owned of this type; at that point a tip is shown instead.
		if (ItemsAssetManageer.Instance.GetItemsCount(thisProtype) < 99)
		{
			if (Paytype.spriteName == "UI_Ready_CoinIcon")
			{
				// Pay is called with 1 on the coin branch and 2 on the diamond branch. The price
				// is parsed from the row's price label, so that label must hold an integer.
				if (GameFlow.Pay(1,int.Parse(ProPrice.text)))
				{
					if (thisProtype == "RadomPro") {
						int tmp = UnityEngine.Random.Range(1,100);
						SaveDataManager.RandomProp++;
						TmpSaveData.buyRandomProp ++;

						// The dictionary is filled once; later draws find all 13 entries and reuse
						// it.
						if(randompro.Count == 13)
						{
							random = Helper.GetRandomByWeight(randompro);
						}else
						{
							for (int i = 0; i < RandomProsID.Length; i++)
							{
								randompro.Add(RandomProsID[i],RandomProWeight[i]);
							}
							random = Helper.GetRandomByWeight(randompro);

						}
						RandomItem ();
						JavaCommunication.Instance.OnTDEvent("购买“随机道具”次数", string.Empty);
					}
					else
					{
						ItemsAssetManageer.Instance.AddItemsCount(thisProtype);
					}	
				}	
			}else if (Paytype.spriteName == "UI_Menu_Diamond")
			{
				if (GameFlow.Pay(2,int.Parse(ProPrice.text)))
				{
					ItemsAssetManageer.Instance.AddItemsCount(thisProtype);
				}	
			}
			// The sweep, flash, coin refresh and count update run after any attempt under the cap,
			// including one where payment returned false.
			LiuguangMove();
			StartCoroutine("ChangePro");
			UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
			UpdateProData();

		}else
		{
			UI_TipFrame.ShowTip("道具购买", "道具数量已达上限");
		}
	}
	/// <summary>
	/// Shows Liuguang and tweens it 384 units to the right over 0.7 seconds, then puts it back at
	/// StartPos and hides it.
	/// </summary>
	private void LiuguangMove()
	{
		Liuguang.active = true;

		tp = TweenPosition.Begin (Liuguang, 0.7f, new Vector3 (Liuguang.transform.localPosition.x +384, Liuguang.transform.localPosition.y, Liuguang.transform.localPosition.z)) ;
		tp.SetOnFinished (delegate {
			Liuguang.transform.localPosition = StartPos;
			Liuguang.active = false;
		});

	}

	/// <summary>
	/// 更新道具数量.
	/// </summary>
	public void UpdateProData()
	{
		// Copies the saved count for this row's type into ProCount. A type with no case here keeps
		// the label's current text. UsingPhoto is shown only when the label is non-empty and
		// parses above 0.
		if (thisProtype == "RadomPro") {
		}
		else if (thisProtype == "ProtectionPro")
		{
			ProCount.text = SaveDataManager.ProtectionProCount.ToString ();
		}else if (thisProtype == "StartAddSpeedPro")
		{
			ProCount.text = SaveDataManager.StartAddSpeedProCount.ToString ();
		}else if (thisProtype == "MagentPro")
		{
			ProCount.text = SaveDataManager.MagentProoCount.ToString();
		}else if (thisProtype == "RolerelayPro")
		{
			ProCount.text = SaveDataManager.RolerelayProCount.ToString();
		}else if (thisProtype == "GhostDrugPro")
		{
			ProCount.text = SaveDataManager.GhostDrugProCount.ToString();
		}

		if (!string.IsNullOrEmpty(ProCount.text) && ProCount.text != string.Empty) {
                if (int.Parse(ProCount.text) > 0) {
                UsingPhoto.active = true;
		} else {
			UsingPhoto.active = false;
		}	
		} else {
			UsingPhoto.active = false;
        }
	}

	/// <summary>
	/// Started by name from OnClickit. After 0.45 s it shows the "Bg1" sprite and scales the icon
	/// to 1.1 over 0.08 s, then back to 1 over 0.1 s; 0.1 s later the base sprite is restored.
	/// </summary>
	private IEnumerator ChangePro()
	{
		yield return new WaitForSeconds (0.45f);
		Spritename.spriteName = thisProtype + "Bg1";
		ts = TweenScale.Begin (Spritename.gameObject, 0.08f, new Vector3 (1.1f, 1.1f, 1.1f));
		ts.SetOnFinished (delegate {
			TweenScale.Begin (Spritename.gameObject, 0.1f, new Vector3 (1, 1, 1));
		});
		yield return new WaitForSeconds (0.1f);
		Spritename.spriteName = thisProtype;

		CancelInvoke("ChangePro");
	}
	private void RandomPros(int RandomWeight)
	{
		for (int i = 0; i < RandomProWeight.Length; i++) {
			if (i == 0) {
				if (RandomWeight > 0 && RandomWeight <= RandomProWeight [i]) {
					random = i;
					RandomItem ();
				}
			} else {
			
				if (RandomWeight > RandomProWeight [i - 1] && RandomWeight <= RandomProWeight [i]) {
					random = i;
					RandomItem ();
				}
			}	
		}
	}

	/// <summary>
	/// Reports one random purchase to achievements and tasks, then applies the reward for the id in
	/// random. Ids 1–5 add one stored item (5 also sets a 10% score bonus), 6–9 set a coin bonus of
	/// 5–20%, and 10–13 set a score bonus of 5–20%. Bonuses are assigned rather than added, so
	/// drawing 9 and then 6 leaves a coin bonus of 0.05.
	/// </summary>
	private void RandomItem()
	{
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.BuyRandomProp, 1);
        GlobalEvent.NotyfyTaskChangedOther(GameCommon.TaskData.eTaskConditionType_Other.BuyRandomItem, 1);
        switch (random) {
        case 1:
                SaveDataManager.ProtectionProCount++;
                UI_TipFrame.ShowTip("随机道具", "恭喜获得护盾*1");

			break;
        case 2:
                SaveDataManager.StartAddSpeedProCount++;
                UI_TipFrame.ShowTip("随机道具", "恭喜获得开局加速*1");

			break;
        case 3:
                SaveDataManager.GhostDrugProCount++;
                UI_TipFrame.ShowTip("随机道具", "恭喜获得幽灵药剂*1");

			break;
        case 4:
                SaveDataManager.MagentProoCount++;
                UI_TipFrame.ShowTip("随机道具", "恭喜获得全局磁铁*1");

			break;
        case 5:
                SaveDataManager.RolerelayProCount++;
                UI_TipFrame.ShowTip("随机道具", "恭喜获得角色接力*1");
                ItemsAssetManageer.Integralbonus = 0.10f;
                UI_TipFrame.ShowTip("随机道具", "积分加成10%");

			break;
        case 6:
                ItemsAssetManageer.Coinbonus = 0.05f;
                UI_TipFrame.ShowTip("随机道具", "金币加成5%");

			break;
        case 7:
                ItemsAssetManageer.Coinbonus = 0.10f;
                UI_TipFrame.ShowTip("随机道具", "金币加成10%");

			break;
        case 8:
                ItemsAssetManageer.Coinbonus = 0.15f;
                UI_TipFrame.ShowTip("随机道具", "金币加成15%");

			break;
        case 9:
                ItemsAssetManageer.Coinbonus = 0.20f;
                UI_TipFrame.ShowTip("随机道具", "金币加成20%");

			break;
        case 10:
                ItemsAssetManageer.Integralbonus = 0.05f;
                UI_TipFrame.ShowTip("随机道具", "积分加成5%");

			break;
        case 11:
                ItemsAssetManageer.Integralbonus = 0.10f;
                UI_TipFrame.ShowTip("随机道具", "积分加成10%");

			break;
        case 12:
                ItemsAssetManageer.Integralbonus = 0.15f;
                UI_TipFrame.ShowTip("随机道具", "积分加成15%");

			break;
        case 13:
                ItemsAssetManageer.Integralbonus = 0.20f;
                UI_TipFrame.ShowTip("随机道具", "积分加成20%");

			break;
		}
		// Refreshes every row on the ready screen so that a won item's count shows.
		UI_Ready.UpdataPros ();	
	}
	private float RandomIntegral(int RandomWeight)
	{
		int tmp = 0;
		for (int i = 0; i < RandomProWeight.Length; i++)
		{
			if(RandomWeight < RandomProWeight [i]) 
			{
				tmp = RandomProsID [i];
				break;
			}
		}
		if(tmp <= 5)
		{
			ItemsAssetManageer.Integralbonus = 0.1f;
		}
		else if(tmp <= 6)
		{
			ItemsAssetManageer.Integralbonus = 0.2f;
		}
		else if(tmp <= 7)
		{
			ItemsAssetManageer.Integralbonus = 0.3f;
		}
		return ItemsAssetManageer.Integralbonus;
	}
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
