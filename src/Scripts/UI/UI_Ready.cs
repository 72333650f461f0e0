/*
 * Drives the pre-run screen. Showing it closes the menu, settings and task panels, opens the
 * rank-loading and coin panels, and builds one grid row per item from ItemsAssetManageer with
 * price, name, sprite, pay icon and owned count. Clicks are routed by the clicked object's name
 * and are handled only while RuntimeGlobalValue.IsGo is true. The Go button checks BloodCount,
 * plays an effect, and 1.5 seconds later closes all UI and starts an endless run. Init sizes the
 * static griditems array and InsItems fills it, and the static UpdataPros reads it, so
 * UI_ReadyItems can refresh every row after a random purchase.
 */
using UnityEngine;
using System;

public class UI_Ready : UIBase
{

	/// <summary>
	/// 留着.
	/// </summary>
	public UIScrollBar ScrollValue;
	private int ProPrices;
	/// <summary>
	/// 道子滚动放置的 container.
	/// </summary>
	private GameObject ProGrid;


	//道具的数量
	private static GameObject[] griditems;

	/// <summary>
	/// 奔跑者图片位置.
	/// </summary>
	public GameObject PlayerIcon;
	/// <summary>
	/// The map bg.
	/// </summary>
	public UISprite MapBg;
	/// <summary>
	/// 每一局地图位置.
	/// </summary>
	Vector3[] Position1 = new Vector3[6] { new Vector3( - 127f, - 82f,0f),//跳台
		new Vector3( - 86f, - 58f,0f),//集装箱
		new Vector3( - 52, - 39,0),//平顶
		new Vector3( - 18,- 22,0),//浮岛
		new Vector3(27f,4,0),//起重机
		new Vector3(70f,-13,0)//酒吧阳台
	};

	Vector3[] Position2 = new Vector3[5] {new Vector3( 150,10,0),//跳台
		new Vector3( 210,- 20,0),//集装箱
		new Vector3( 283,- 66,0),//平顶
		new Vector3( 377,- 103,0),//浮岛
		new Vector3( 30	,5	,0)//起重机
	};


	public UILabel Mapprogress;

	private GameObject Tilieffect;

	private GameObject Tiliobj;

	public GameObject[] GoEffect;

	private TweenScale ts;

	private static bool IsShowEffect = true;

	static Action vc = null;

	/// <summary>
	/// Nothing is handled unless RuntimeGlobalValue.IsGo is true; OnShow sets it to true. Each
	/// branch matches one button's GameObject name exactly.
	/// </summary>
	public override void OnClickEventEntry(GameObject clickedObj)
	{
		base.OnClickEventEntry(clickedObj);

		if (RuntimeGlobalValue.IsGo)
		{
			if (clickedObj.name == "UI_Ready_Go")
			{
				try
				{
					// At least 1 BloodCount is needed; at 0 a tip is shown and no run starts.
					if (SaveDataManager.BloodCount >= 1)
					{
						// The effect is sent the button's first child, so the Go button needs at
						// least one child object.
						UIManager.UIEventNotify(UIEventType.PlayTilieffect, clickedObj.transform.GetChild(0).gameObject);
						
						// The 1.5 second timer gives the effect time to play before every UI
						// closes and the flow moves to the run-ready state in endless mode; the
						// mode is assigned before the state change.
						CustomerUpdateMono.Instance.SetTimer(1.5f, () =>
						              {
							UIManager.Instance.CloseAllUI(true);
							GameFlow.Instance.mode = GameFlow.GameMode.Endless;
							GameFlow.Instance.SetState((int)GameFlowState.E_RunReady);
						});
					}
					else
					{
						
						UI_TipFrame.ShowTip("体力", "没有体力了,快去商店购买吧");

					}
				}
				catch (Exception)
				{
					// Any exception in the Go path is caught and only logged, so the click then
					// has no visible result.
					Debuger.Log("点GO假死");
				}
			}
			else if (clickedObj.name == "ReturnButton")
			{
				AudioController.Instance.Play(GameCommon.SoundID.ReturnKey);
				// Returning closes this screen and reopens the menu, coin and settings panels,
				// undoing what OnShow closed.
				UIManager.Instance.CloseUI("UI_Ready");

				UIManager.Instance.ShowUI("UI_Menu");
				UIManager.Instance.ShowUI(typeof(UI_Coin).Name);
				UIManager.Instance.ShowUI(typeof(UI_Set).Name);

			}
			else if (clickedObj.name == "UI_Ready_Up")
			{
				// Up moves the scroll bar 0.2 toward 0 and clamps at 0; for example 0.1 becomes
				// -0.1 and is then set to 0.
				ScrollValue.value -= 0.2f;
				if (ScrollValue.value <= 0f)
				{
					ScrollValue.value = 0f;
				}
			}
			else if (clickedObj.name == "UI_Ready_Down")
			{
				// Down moves 0.2 with no upper clamp here; with fewer than 5 items the value is
				// put back to 0, so scrolling down has no effect.
				ScrollValue.value += 0.2f;
				if (ItemsAssetManageer.Instance.GetItemsCount() < 5)
				{
					ScrollValue.value = 0f;
				}

			}
		}

	}

	protected override void Init()
	{
		base.Init();
		// The array gets one slot per item. InsItems and UpdataPros index it up to
		// GetItems().Count, so that count must not exceed the length set here.
		griditems = new GameObject[ItemsAssetManageer.Instance.GetItemsCount()];
	}

	protected override void OnShow()
	{
		base.OnShow();
		// Clearing UI_Blood.IsGameGo before anything else marks that no run is in progress while
		// this screen shows.
		UI_Blood.IsGameGo = false;
		UIManager.Instance.ShowUI("UI_Rank_Loading");
		UIManager.Instance.ShowUI("UI_Coin");
		UIManager.Instance.CloseUI("UI_Menu");
        
		if (GoEffect != null)
		{
			for (int i = 0; i < GoEffect.Length; i++)
			{
				// Each Go effect's material takes the particle render queue held by the base
				// class, so the particles sort with this panel.
				GoEffect[i].renderer.material.renderQueue = this.particleRenderQ;
			}
		}

		// This enables the click handling in OnClickEventEntry.
		RuntimeGlobalValue.IsGo = true;

		UIManager.Instance.CloseUI(typeof(UI_TaskAndAchieve).Name);

		UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);

		UIManager.Instance.CloseUI(typeof(UI_Set).Name,true);
		// InsItems must run before UpdataPros, because UpdataPros reads the griditems entries that
		// InsItems creates.
		InsItems ();
		UpdataPros ();
	}
	/// <summary>
	/// Rows are built only once. If a UIDragScrollView already exists under the grid, it is taken
	/// as rows from an earlier showing and nothing is added.
	/// </summary>
	private void InsItems()
	{
		// The grid is looked up by tag each time the screen is shown, so an active object tagged
		// UI_ReadyGrid must exist.
		ProGrid = GameObject.FindGameObjectWithTag ("UI_ReadyGrid");
		UIDragScrollView tmp = ProGrid.GetComponentInChildren<UIDragScrollView> ();
		if(tmp == null)
		{
			for (int i = 0; i < ItemsAssetManageer.Instance.GetItems ().Count; i++) {
				// Each row is a UI_Ready_Pro instance parented to the grid. It is renamed to the
				// item's Protype below, and both the count branches and UpdataPros match rows by
				// that name.
				griditems [i] = NGUITools.AddChild (ProGrid, AssetLoader.Instance.LoadUI ("UI_Ready_Pro"));

				griditems [i].GetComponent<UI_ReadyItems> ().ProPrice.text = ItemsAssetManageer.Instance.GetItems () [i].PayNum.ToString ();
				griditems [i].GetComponent<UI_ReadyItems> ().ProName.text = ItemsAssetManageer.Instance.GetItems () [i].Name.ToString ();
				griditems [i].GetComponent<UI_ReadyItems> ().thisProtype = ItemsAssetManageer.Instance.GetItems () [i].Protype.ToString ();
				griditems [i].GetComponent<UI_ReadyItems> ().Spritename.spriteName = griditems [i].GetComponent<UI_ReadyItems> ().thisProtype;
				griditems [i].name = ItemsAssetManageer.Instance.GetItems () [i].Protype.ToString ();
				// Coin-priced rows keep the prefab's pay sprite and only diamond rows switch
				// sprites. UI_ReadyItems.OnClickit reads that sprite name to pick the currency.
				if (ItemsAssetManageer.Instance.GetItems () [i].PayType == (int)PayType.Coin) {
				} else if (ItemsAssetManageer.Instance.GetItems () [i].PayType == (int)PayType.Diamond) {
					griditems [i].GetComponent<UI_ReadyItems> ().Paytype.spriteName = "UI_Menu_Diamond";
				}
				//更新道具数量
				if (griditems [i].name == "RandomPro") {
					// RandomPro has no stored count, so its label is filled with blanks.
					griditems [i].GetComponent<UI_ReadyItems> ().ProCount.text = "  ";
				} else if (griditems [i].name == "ProtectionPro") {
					griditems [i].GetComponent<UI_ReadyItems> ().ProCount.text = SaveDataManager.ProtectionProCount.ToString ();
				} else if (griditems [i].name == "StartAddSpeedPro") {
					griditems [i].GetComponent<UI_ReadyItems> ().ProCount.text = SaveDataManager.StartAddSpeedProCount.ToString ();
				} else if (griditems [i].name == "MagentPro") {
					griditems [i].GetComponent<UI_ReadyItems> ().ProCount.text = SaveDataManager.MagentProoCount.ToString ();
				} else if (griditems [i].name == "RolerelayPro") {
					griditems [i].GetComponent<UI_ReadyItems> ().ProCount.text = SaveDataManager.RolerelayProCount.ToString ();
				}else if (griditems [i].name == "GhostDrugPro") {
					griditems [i].GetComponent<UI_ReadyItems> ().ProCount.text = SaveDataManager.GhostDrugProCount.ToString ();
				}
			}
		}
	}

	/// <summary>
	/// This closes the rank-loading panel that OnShow opened, but only if it is still showing.
	/// </summary>
	protected override void OnHide ()
	{
		base.OnHide ();
		if(UIManager.Instance.IsShowing("UI_Rank_Loading"))
		{
			UIManager.Instance.CloseUI("UI_Rank_Loading",true);
		}
	}

	protected override void Dispose ()
	{
		base.Dispose ();
	}

	/// <summary>
	/// Places the icon at the saved "x,y" position, then tweens it over 1 second to the Position1
	/// point for the current stage band and sets the progress text. For example, CurrentMainID 7
	/// falls in 6–8, moves to Position1[2] and shows 50%. An ID of 19 or more matches no band, so
	/// only the saved position and map are applied.
	/// </summary>
	private void PlayerIconMove()
	{
		// CurrentPos must hold at least two comma-separated numbers, which is the form
		// SavePlayerIcon writes.
		string[] thisResult =  SaveDataManager.CurrentPos.Split(',');

		PlayerIcon.transform.localPosition = new Vector3 (System.Convert.ToSingle (thisResult [0]), System.Convert.ToSingle (thisResult [1]),0);
		MapBg.spriteName = SaveDataManager.CurrentMap;
		if (SaveDataManager.CurrentMainID < 3)
		{
			TweenPosition tp =	TweenPosition.Begin (PlayerIcon, 1f, Position1 [0]);

			// When the move ends, a 0.5 second tween toward a point 25 units higher starts, and tp
			// is set to ping-pong with a 0.5 second duration.
			tp.SetOnFinished(delegate {
				TweenPosition.Begin (PlayerIcon, 0.5f, new Vector3 (Position1 [0].x, Position1 [0].y + 25f, Position1 [0].z)) ;
				tp.duration = 0.5f;
				tp.style =  UITweener.Style.PingPong;});

			Mapprogress.text = "16%";
		}
		else if (SaveDataManager.CurrentMainID >= 3 && SaveDataManager.CurrentMainID < 6)
		{
			TweenPosition tp =	TweenPosition.Begin (PlayerIcon, 1f, Position1 [1]);
			tp.SetOnFinished(delegate {
				TweenPosition.Begin (PlayerIcon, 0.5f, new Vector3 (Position1 [1].x, Position1 [1].y + 25f, Position1 [1].z)) ;
				tp.style =  UITweener.Style.PingPong;
				tp.duration = 0.5f;});
			Mapprogress.text = "32%";
		}
		else if (SaveDataManager.CurrentMainID >= 6 && SaveDataManager.CurrentMainID < 9)
		{
			TweenPosition tp =	TweenPosition.Begin (PlayerIcon, 1f, Position1 [2]);
			tp.SetOnFinished(delegate {
				TweenPosition.Begin (PlayerIcon, 0.5f, new Vector3 (Position1 [2].x, Position1 [2].y + 25f, Position1 [2].z)) ;
				tp.style =  UITweener.Style.PingPong;
				tp.duration = 0.5f;});
			Mapprogress.text = "50%";
		}
		else if (SaveDataManager.CurrentMainID >= 9 && SaveDataManager.CurrentMainID < 12)
		{
			TweenPosition tp =	TweenPosition.Begin (PlayerIcon, 1f, Position1 [3]);
			tp.SetOnFinished(delegate {
				TweenPosition.Begin (PlayerIcon, 0.5f, new Vector3 (Position1 [3].x, Position1 [3].y + 25f, Position1 [3].z));
				tp.style =  UITweener.Style.PingPong;
				tp.duration = 0.5f;});
			Mapprogress.text = "66%";
		}
		else if (SaveDataManager.CurrentMainID >= 12 && SaveDataManager.CurrentMainID < 16)
		{
			TweenPosition tp =		TweenPosition.Begin (PlayerIcon, 1f, Position1 [4]);
			tp.SetOnFinished(delegate {
				TweenPosition.Begin (PlayerIcon, 0.5f, new Vector3 (Position1 [4].x, Position1 [4].y + 25f, Position1 [4].z)) ;
				tp.style =  UITweener.Style.PingPong;
				tp.duration = 0.5f;});
			Mapprogress.text = "82%";
		}
		else if (SaveDataManager.CurrentMainID >= 16 && SaveDataManager.CurrentMainID < 19)
		{
			TweenPosition tp =	TweenPosition.Begin (PlayerIcon, 1f, Position1 [5]);
			tp.SetOnFinished(delegate {
				TweenPosition.Begin (PlayerIcon, 0.5f, new Vector3 (Position1 [5].x, Position1 [5].y + 25f, Position1 [5].z)) ;
				tp.style =  UITweener.Style.PingPong;
				tp.duration = 0.5f;});
			Mapprogress.text = "100%";
			// The last band also switches the saved map to UI_Ready_Two and shows it straight
			// away.
			SaveDataManager.CurrentMap = "UI_Ready_Two";
			MapBg.spriteName = SaveDataManager.CurrentMap;
		}
	}
	
	/// <summary>
	/// Saves the icon's local x and y as "x,y", the form PlayerIconMove parses back.
	/// </summary>
	private void SavePlayerIcon()
	{
		string[] strings = { PlayerIcon.transform.localPosition.x.ToString(), PlayerIcon.transform.localPosition.y.ToString() };
		SaveDataManager.CurrentPos = strings [0] + "," + strings [1];
	}
	/// <summary>
	/// 更新道具信息.
	/// </summary>
    public static void UpdataPros()
	{
		// Refreshes each row's owned count from SaveDataManager and shows UsingPhoto only when the
		// count is above 0. It is static so UI_ReadyItems.RandomItem can call it, and it needs
		// griditems already filled by InsItems.
		for (int i = 0; i < ItemsAssetManageer.Instance.GetItems().Count; i++) {
            if (griditems[i].name == "RandomPro")
            {
                // The random row gets an empty count, and its UsingPhoto is left as it was.
                griditems[i].GetComponent<UI_ReadyItems>().ProCount.text = string.Empty;
            }
            else if (griditems[i].name == "ProtectionPro")
            {
                griditems[i].GetComponent<UI_ReadyItems>().ProCount.text = SaveDataManager.ProtectionProCount.ToString();
                // The label just written is parsed back, so UsingPhoto follows the saved count: 0
                // hides it and 3 shows it.
                if (int.Parse(griditems[i].GetComponent<UI_ReadyItems>().ProCount.text) > 0)
                {
                    griditems[i].GetComponent<UI_ReadyItems>().UsingPhoto.active = true;
                }
                else {
                    griditems[i].GetComponent<UI_ReadyItems>().UsingPhoto.active = false;
                }
            }
            else if (griditems[i].name == "StartAddSpeedPro")
            {
                griditems[i].GetComponent<UI_ReadyItems>().ProCount.text = SaveDataManager.StartAddSpeedProCount.ToString();
                if (int.Parse(griditems[i].GetComponent<UI_ReadyItems>().ProCount.text) > 0)
                {
                    griditems[i].GetComponent<UI_ReadyItems>().UsingPhoto.active = true;
                }
                else {
                    griditems[i].GetComponent<UI_ReadyItems>().UsingPhoto.active = false;
                }
            }
            else if (griditems[i].name == "MagentPro")
            {
                griditems[i].GetComponent<UI_ReadyItems>().ProCount.text = SaveDataManager.MagentProoCount.ToString();
                if (int.Parse(griditems[i].GetComponent<UI_ReadyItems>().ProCount.text) > 0)
                {
                    griditems[i].GetComponent<UI_ReadyItems>().UsingPhoto.active = true;
                }
                else {
                    griditems[i].GetComponent<UI_ReadyItems>().UsingPhoto.active = false;
                }
            }
            else if (griditems[i].name == "RolerelayPro")
            {
                griditems[i].GetComponent<UI_ReadyItems>().ProCount.text = SaveDataManager.RolerelayProCount.ToString();
                if (int.Parse(griditems[i].GetComponent<UI_ReadyItems>().ProCount.text) > 0)
                {
                    griditems[i].GetComponent<UI_ReadyItems>().UsingPhoto.active = true;
                }
                else {
                    griditems[i].GetComponent<UI_ReadyItems>().UsingPhoto.active = false;
                }
            }else if (griditems [i].name == "GhostDrugPro") {
					griditems [i].GetComponent<UI_ReadyItems> ().ProCount.text = SaveDataManager.GhostDrugProCount.ToString ();
					if (int.Parse (griditems [i].GetComponent<UI_ReadyItems> ().ProCount.text) > 0) {
						griditems [i].GetComponent<UI_ReadyItems> ().UsingPhoto.active = true;
					} else {
						griditems [i].GetComponent<UI_ReadyItems> ().UsingPhoto.active = false;
					}
				}
        }

    }
}
