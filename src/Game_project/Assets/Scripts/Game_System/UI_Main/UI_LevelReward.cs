/*
 * Runs the reward chest screen after a level. On show it zeroes each shader effect's alpha, hides
 * the reward items and restarts a timed coroutine. That coroutine reads the level's reward list,
 * opens the box with sounds, enables the effects, starts a repeating alpha fade and fills the
 * reward slots. Continue hides the screen and shows the map in OpenLast mode. Under guide mode it
 * then closes everything and returns to the menu; otherwise it sets the flow to E_Wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;

/// <summary>
/// 关卡奖励界面
/// </summary>
public class UI_LevelReward : UIBase {
	
	/// <summary>
	/// 动画
	/// </summary>
	private const string openAnim = "kaixaing";

	/// <summary>
	/// 奖励物体
	/// </summary>
	public List<UI_RewardItem> rewards = new List<UI_RewardItem>();
    public UnityEngine.Animation boxObj;
    public GameObject[] Coineffect;
    public GameObject BaoxiangEffect;
    public GameObject[] effect;
    public ParticleSystem mEffectParticleSystem;
    public ShaderProperty[] mArray;
    private int[] effectalpha = new int[0];
    private Dictionary<RewardData.eRewardType, int> Rewarddict = new Dictionary<RewardData.eRewardType, int>();

    /// <summary>
    /// Fades one material color's alpha toward mTargetValue. Each alphacontroller call adds 0.01
    /// and clamps at the target; called every 0.3 s, going from 0 to 1 takes 100 calls, about 30 s.
    /// </summary>
    [System.Serializable]
    public class ShaderProperty
    {
        public string mPropertyName;
        public GameObject mEffect;
        public float alphas;
        public float mTargetValue = 1.0f;
        bool isFadingIn = true;
        public void alphacontroller()
        {
            isFadingIn = true;
            AlphaControl();
        }
        private void AlphaControl()
        {
            if (isFadingIn)
            {
                alphas += 0.01f;
                if (alphas >= mTargetValue)
                {
                    alphas = mTargetValue;
                    isFadingIn = false;
                }
                Set(alphas);
            }
        }
        public void Set(float value)
        {
            // Reads the current RGB and writes it back with the new alpha, so only the
            // transparency changes.
            float c1 = mEffect.renderer.material.GetColor(mPropertyName).r;
            float c2 = mEffect.renderer.material.GetColor(mPropertyName).g;
            float c3 = mEffect.renderer.material.GetColor(mPropertyName).b;
            mEffect.renderer.material.SetColor(mPropertyName, new Color(c1, c2, c3, value));
        }
    }



	/// <summary>
	/// 初始化
	/// </summary>
	protected override void Init ()
	{
		base.Init ();
        // Stops the particles at init so they stay off until the box opens.
        mEffectParticleSystem.Stop(true);
	}

	/// <summary>
	/// 显示
	/// </summary>
	protected override void OnShow()
	{
		base.OnShow ();
        for (int j = 0; j < mArray.Length; j++)
        {
            mEffectParticleSystem.Stop(true);
            mArray[j].Set(0f);
        }
        AudioController.Instance.Play(SoundID.ShowProps, false, 2);
		//初始时先将所有奖励物体关闭,等宝箱开启后再开
		foreach (UI_RewardItem item in rewards) 
		{
			item.gameObject.SetActive(false);
		}

        // Stopping by name first means a repeated show restarts the sequence instead of running
        // two at once.
        StopCoroutine("OnOpenBox");
		StartCoroutine("OnOpenBox");
	}

	/// <summary>
	/// 开启宝箱
	/// </summary>
	/// <returns></returns>
	private IEnumerator OnOpenBox()
	{
		// Looks up the reward for the current level id and stores its type-to-amount list before
		// the first wait.
		int levelid = (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).NowLevelId;
		int rewardid = RewardAssetManager.Instance.GetLevelReward(levelid);
		Rewarddict = RewardAssetManager.Instance.GetRewardList(rewardid);
	
		// Timeline: 0.85 s to box open, 0.7 s more to the coin sound, 0.5 s more to effects and
		// rewards, then 0.3 s and 1.1 s for the closing sounds.
		yield return new WaitForSeconds (0.85f);
        AudioController.Instance.Play(SoundID.OpenBox, false, 1);
		//箱子动画
		if (boxObj) {
			// ClampForever holds the box on its last open frame.
			boxObj[openAnim].wrapMode = WrapMode.ClampForever;
			boxObj.CrossFade(openAnim,0);
		}
		yield return new WaitForSeconds (0.7f);
        AudioController.Instance.Play(SoundID.UpCoin, false, 1);
		yield return new WaitForSeconds (0.5f);
        BaoxiangEffect.SetActive(true);
		mEffectParticleSystem.Play(true);//压光特效由child控制开启
	    // Starts the alpha fade now and repeats it every 0.3 s.
	    InvokeRepeating("Alphacontrol",0,0.3f);
        //显示奖励物体
        List<RewardData.eRewardType> keys = new List<RewardData.eRewardType>(Rewarddict.Keys);
		for (int i = 0; i < rewards.Count; ++i) 
		{
			if(i < Rewarddict.Count)
			{
                UIScaleControl uireward = rewards[i].rewardIcon.gameObject.AddComponent<UIScaleControl>();
                uireward.SetCallBack(() =>
                {
                    
                });
				rewards[i].gameObject.SetActive(true);
				RewardData.eRewardType type = keys[i];
				rewards[i].SetData(Rewarddict[type],type.ToString());
                rewards[i].rewardIcon.MakePixelPerfect();
			}
		}
        // Repositions the grid that holds the first reward, so the rewards list must not be empty.
        rewards[0].transform.parent.GetComponent<UIGrid>().Reposition();
	    yield return new WaitForSeconds(0.3f);
        AudioController.Instance.Play(SoundID.DownCoin, false, 1);
        yield return new WaitForSeconds(1.1f);
        AudioController.Instance.Stop(1);
	}

    private void Alphacontrol()
    {
        for (int i = 0; i < mArray.Length; i++)
        {
            mArray[i].alphacontroller();
        }
    }
    /// <summary>
	/// 击中事件 
	/// </summary>
	/// <param name="clickedObj">Clicked object.</param>
	public override void OnClickEventEntry (GameObject clickedObj)
	{
		base.OnClickEventEntry (clickedObj);
		if (clickedObj.name == "Continue")
        {
			Hide();
          
            // Shows the map in OpenLast mode before the guide check decides the next step.
            UIManager.Instance.ShowUI("UI_LevelMode",UI_LevelMode.EnterMode.OpenLast,UIManager.UIRootType.Normal);
            
            if (G_GuideMode.IsOpenGuideMode)
            {
                UIManager.Instance.CloseAllUI();
                UIManager.Instance.ShowUI("UI_Menu", null, UIManager.UIRootType.Normal);

            }
            else
            {
                GameFlow.Instance.SetState((long)GameFlowState.E_Wait);
            }
				
		}	
	}
}
