/*
 * Drives the ride (mount) selection panel. On show it closes the task panel, marks the saved
 * ride's button, opens the settings UI and previews the saved mount, then fills the detail
 * widgets. Clicking Balloon or Dragon changes only the previewed ID (1 or 2), while UseButton
 * writes it to SaveDataManager.CurrentRideID, checking the unlock state for ride 2 only.
 * UnLockButton asks MountAssetManager to unlock the previewed ride and redraws the details. Ride
 * IDs start at 1 and the button arrays start at 0, so ride n uses index n-1. Hiding reopens the
 * main menu and clears every button's startsActive flag.
 */
using UnityEngine;

public class UI_Rides : UIBase
{
    public UIButton[] RideButtons;
    public UIButton[] RideYellows;
    public UIGrid StarCount;
    public UILabel RideSkillOne;
    public UILabel RideSkillTwo;
    public UILabel RideDetails;
    public UIButton UnlockButton;
    public UILabel UnlockProgress;
    public UILabel IsUnlock;
    public UISprite RideName;


    /// <summary>
    /// ID of the ride being previewed, which can differ from the one in use. OnShow and the
    /// Balloon/Dragon clicks set it, and UseButton and UnLockButton act on it.
    /// </summary>
    int currentSelID;
    protected override void Init()
    {
        base.Init();
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIManager.Instance.CloseUI("UI_TaskAndAchieve",false);
        // Marks the saved ride's button and highlight before any selection is made, so the panel
        // opens showing the ride in use.
        GetCurrentRide();
        gameObject.transform.localPosition = new Vector3(250,25,0);
        UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
        UIManager.Instance.ShowUI("UI_Set");
        UI_Menu_PreShow.Instance.DesCurrentRole();
        UI_Menu_PreShow.Instance.DesCurrentPet();
        UI_Menu_PreShow.Instance.MountShow(SaveDataManager.CurrentRideID,1);
        ShowRideDetails(SaveDataManager.CurrentRideID);
        // Starting with the saved ride lets UseButton, pressed before any ride click, simply
        // reapply the current choice.
        currentSelID = SaveDataManager.CurrentRideID;
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name.Equals("ReturnButton"))
        {
            Hide();
        }
        else if (clickedObj.name.Equals("Balloon"))
        {
            currentSelID = 1;
            UI_Menu_PreShow.Instance.MountShow(currentSelID,1);
            ShowRideDetails(currentSelID);
        }
        else if (clickedObj.name.Equals("Dragon"))
        {
            currentSelID = 2;
            UI_Menu_PreShow.Instance.MountShow(currentSelID,1);
            ShowRideDetails(currentSelID);
        }
        else if (clickedObj.name.Equals("UseButton"))
        {
            // Only IDs 1 and 2 are handled. Ride 1 is committed without an unlock check, ride 2
            // only when MountAssetManager reports it unlocked, and any other ID makes this click
            // do nothing.
            if (currentSelID == 1)
            {
                SaveDataManager.CurrentRideID = 1;
                // Moves the CurrentSel marker so only the committed ride's button shows it. Index
                // 0 is ride 1.
                for (int i = 0; i < RideButtons.Length; i++)
                {
                    if (i == 0)
                    {
                        RideButtons[i].transform.FindChild("CurrentSel").gameObject.SetActive(true);
                    }
                    else
                    {
                        RideButtons[i].transform.FindChild("CurrentSel").gameObject.SetActive(false);
                    }
                }
            }
            else if (currentSelID == 2)
            {
                if (MountAssetManager.Instance.IsUnlocked(currentSelID))
                {
                    SaveDataManager.CurrentRideID = 2;
                    for (int i = 0; i < RideButtons.Length; i++)
                    {
                        if (i == 1)
                        {
                            RideButtons[i].transform.FindChild("CurrentSel").gameObject.SetActive(true);
                        }
                        else
                        {
                            RideButtons[i].transform.FindChild("CurrentSel").gameObject.SetActive(false);
                        }
                    }
                }else
                {
					// Ride 2 is still locked, so the saved ride is unchanged and a tip frame is
					// shown instead.
					UI_TipFrame.ShowTip("温馨提示","还没有解锁，请解锁后再使用");
                }
            }
        }
        else if (clickedObj.name.Equals("UnLockButton"))
        {
            // The result of the unlock attempt is not read here. The redraw below shows whatever
            // lock state the manager now reports.
            MountAssetManager.Instance.UnlockEntry(currentSelID);
            ShowRideDetails(currentSelID);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIManager.Instance.ShowUI("UI_Menu");
        // Clears every toggle's start state so that the next GetCurrentRide leaves only the saved
        // ride's toggle set to start active.
        for (int i = 0; i < RideButtons.Length; i++)
        {
            RideButtons[i].GetComponent<UIToggle>().startsActive = false;
        }
    }

    public void GetCurrentRide()
    {
        // Converts the 1-based ride ID to an array index, so ride 2 gives index 1. A saved ID of
        // 0, or one past the array length, would index outside RideButtons.
        int id = (SaveDataManager.CurrentRideID - 1);
        RideButtons[id].GetComponent<UIToggle>().startsActive = true;
        RideButtons[id].transform.FindChild("CurrentSel").gameObject.SetActive(true);

        // Only the highlight at the saved ride's index stays active. Every other one is hidden.
        for (int i = 0; i < RideYellows.Length; i++)
         {
             if (i == id)
             {
                 RideYellows[i].gameObject.SetActive(true);
             }
             else
             {
                 RideYellows[i].gameObject.SetActive(false);
             }
         }
    }

    /// <summary>
    /// Each helper writes its own widgets, so this one call refreshes the whole detail area for the
    /// given ride.
    /// </summary>
    public void ShowRideDetails(int id)
    {
        ShowName(id);
        ShowStar(id);
        ShowLocked(id);
        ShowSkill(id);
        ShowDesc(id);
    }

    public void ShowName(int id)
    {
        // The sprite is chosen by matching the mount's name against two fixed names, giving sprite
        // "3" or "4". Any other name keeps the previous sprite. MakePixelPerfect then resizes the
        // widget to that sprite.
        string name = MountAssetManager.Instance.GetMountName(id);
        if (name.Equals("热气球"))
        {
            RideName.spriteName = "3";
        }
        if (name.Equals("小肥龙"))
        {
            RideName.spriteName = "4";
        }
        RideName.MakePixelPerfect();
    }

    public void ShowStar(int id)
    {
        // Hides the first five grid children first, so a ride with fewer stars leaves none from
        // the previous ride visible. The grid needs at least five children.
        for (int i = 0; i < 5; i++)
        {
            StarCount.GetChild(i).gameObject.SetActive(false);
        }

        // Each extra star moves the grid 22 units left, for example 3 stars place it at x = -44. A
        // count outside 1–5 leaves the position unchanged.
        switch (MountAssetManager.Instance.GetMountStar(id))
        {
            case 1:
                StarCount.transform.localPosition = new Vector3(0,1,0);
                break;
            case 2:
                StarCount.transform.localPosition = new Vector3(-22, 1, 0);
                break;
            case 3:
                StarCount.transform.localPosition = new Vector3(-44, 1, 0);
                break;
            case 4:
                StarCount.transform.localPosition = new Vector3(-66, 1, 0);
                break;
            case 5:
                StarCount.transform.localPosition = new Vector3(-88, 1, 0);
                break;
            default:
                break;
        }

        for (int i = 0; i < MountAssetManager.Instance.GetMountStar(id); i++)
        {
            StarCount.GetChild(i).gameObject.SetActive(true);
            // Tells the UIGrid to lay out its active children again, so the shown stars close up
            // after the others were hidden.
            StarCount.repositionNow = true;
        }
    }

    public void ShowLocked(int id)
    {
        // When unlocked, the progress text is cleared, the status label is centred and the unlock
        // button is disabled. When locked, the unlock condition is shown, the label is raised 12
        // units and the button is enabled.
        if (MountAssetManager.Instance.IsUnlocked(id))
        {
            UnlockProgress.text = string.Empty;
            IsUnlock.text = "已解锁";
            IsUnlock.transform.localPosition = Vector3.zero;
            UnlockButton.isEnabled = false;
        }
        else
        {
            UnlockProgress.text = MountAssetManager.Instance.GetUnlockCondition(id);
            IsUnlock.text = "解锁";
            IsUnlock.transform.localPosition = new Vector3(0,12,0);
            UnlockButton.isEnabled = true;
        }
    }

    public void ShowSkill(int id)
    {
        // Both labels are cleared first, so a skill type matched by neither case leaves its label
        // empty. GetMountSkill must return at least two entries.
        RideSkillOne.text = string.Empty;
        RideSkillTwo.text = string.Empty;

        switch (MountAssetManager.Instance.GetMountSkill(id)[0])
        {
            case GameCommon.MountData.eMountSkillType.All:
                RideSkillOne.text = "暂无";
                break;
            
            case GameCommon.MountData.eMountSkillType.FlyTakeCoin:
                RideSkillOne.text = "飞行时吸取金币";
                break;
            default:
                break;
        }

        switch (MountAssetManager.Instance.GetMountSkill(id)[1])
        {
            case GameCommon.MountData.eMountSkillType.All:
                RideSkillTwo.text = "暂无";
                break;
            case GameCommon.MountData.eMountSkillType.FlyTakeCoin:
                RideSkillTwo.text = "飞行时吸取金币";
                break;
            default:
                break;
        }
    }

    public void ShowDesc(int id)
    {
        RideDetails.text = MountAssetManager.Instance.GetMountDetails(id);
    }
}
