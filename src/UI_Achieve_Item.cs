/*
 * Drives one achievement row. BtnState reads the progress for ID and shows one of the AchieveState
 * buttons. Clickit claims the reward, shows a reward popup and asks the UI_Achievement window to
 * rebuild every row. UI_Achievement.UpdateItem fills ID and the labels before it first calls
 * BtnState.
 */
using UnityEngine;

public class UI_Achieve_Item : MonoBehaviour
{
    [HideInInspector]
    public int ID;
    public UILabel AchieveName;
    public UISprite[] AchieveLevel;

    public UILabel AchieveDetial;
  
    public UISprite Reward;		
		
	
	public int rewardid;
    public UILabel RewardCount;

    public UILabel CurProgress;

    public UISprite Spritevalue;
    public UIButton[] AchieveState;

    private float progress;
    private void OnDisable()
    {
    }

    private void OnEnable()
    {
    }

    private void ReadData()
    {
    }

    public void BtnState()
    {
        // Progress is a fraction. Values in [0,1) show button 1, values of 1 or more show button
        // 0, and exactly -1 shows button 2. Any other negative value leaves the buttons as they
        // were. The branches index AchieveState up to 2, so the array needs three entries.
        progress = AchieveAssetManager.Instance.GetProgress(ID);
        if (progress<1 && progress>=0)
        {
            for (int i = 0; i < AchieveState.Length; i++)
            {
                if (i != 1)
                {
                    AchieveState[i].gameObject.SetActive(false);
                }							
            }
			AchieveState[1].gameObject.SetActive(true);
        }
		
		else if(progress >= 1)
		{
			for (int i = 0; i < AchieveState.Length; i++)
            {
                if (i != 0)
                {
                    AchieveState[i].gameObject.SetActive(false);
                }
            }
            AchieveState[0].gameObject.SetActive(true);
			
		}
		
        else if(progress == -1)
        {
            for (int i = 0; i < AchieveState.Length; i++)
            {
                if (i != 2)
                {
                    AchieveState[i].gameObject.SetActive(false);
                }
            }
            AchieveState[2].gameObject.SetActive(true);
        }
    }
    
    public void Clickit()
    {
		
		
        AudioController.Instance.Play(GameCommon.SoundID.PressKey, false, 6);
        ReadData();
        AchieveAssetManager.Instance.DrawReward(ID);
		// The popup takes three slots, and only the middle one carries this reward's sprite and
		// count.
		string[] a = new string[] {"", this.Reward.spriteName, ""};
        string[] b = new string[] {"", this.RewardCount.text, ""};
		
        UI_BuysuccessToget.ShowMsg(a, b, () => { UIManager.UIEventNotify(UIEventType.UpdataCoinData, true); }, "UI_GetRewardFont");
		
        BtnState();
		// Rebuilding destroys this row, but Destroy takes effect at the end of the frame, so the
		// next line can still read AchieveName.
		UIManager.Instance.GetUI("UI_Achievement").GetComponent<UI_Achievement>().instantiateItem();
        JavaCommunication.Instance.OnTDReward(1, this.AchieveName.text);
    }
}
