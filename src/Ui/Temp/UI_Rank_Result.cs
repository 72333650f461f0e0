/*
 * Animates the rank result screen. After a star pops in, staggered fades and counters present the
 * rank, rank change, score and name, and then the buttons appear. Rank figures come from the
 * required UI_Rank_ResultData. Hiding or disposing stores the current rank as history, so the next
 * showing counts from it. Sharing captures the screen once and reuses that file for later shares.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent(typeof(UI_Rank_ResultData))]
public class UI_Rank_Result: UIBase
{
    [SerializeField]
  private UISprite mSpriteStar;
  [SerializeField]
  private UISprite mSpriteSun;
  [SerializeField]
  private GameObject[] mBlurPoints;
  [SerializeField]
  private UISprite mSpriteBlur;
  [SerializeField]
  private UISprite mSpriteRankUp;
  [SerializeField]
  private UILabel mLabelRankUp;
  [SerializeField]
  private UIWidget mWidgetNo;
  [SerializeField]
  private UILabel mLabelNo;
  [SerializeField]
  private UISprite mSpriteScore;
  [SerializeField]
  private UILabel mLabelName;
  [SerializeField]
  private UIWidget mButtonZone;
  [SerializeField]
  private UISprite mShareBottom;

  private UI_Rank_ResultData mResultData;

  
    private EvleLiaShareSDKProxy mShareProxy;
    private string mScreenShotFilePath;

  private int mRankNo;
  private int mRankUpAdd;

	protected override void Init ()
	{
		base.Init ();
		mResultData = GetComponent<UI_Rank_ResultData> ();
		// Widgets start hidden or zero-scaled so that the animation chain started in OnShow can
		// reveal them.
		ResetAllWidget ();
       
	}

	protected override void OnShow ()
	{
		base.OnShow ();
        SetShareSDK();
		SetScore ();
        SetName();
		DoAnimationStar ();
        

	} 

    private void SetShareSDK()
    {
        mShareProxy = EvleLiaShareSDKProxy.Instance;
        mShareProxy.InitPlatforms();
    }

	protected override void OnHide ()
	{
		base.OnHide ();  
		Clear ();
	}

	protected override void Dispose ()
	{
		base.Dispose ();  
		Clear ();
	}

	void Clear ()
	{
		mResultData.SaveNewRank ();
		// The blur coroutine never ends on its own, and the counters cancel themselves only on
		// reaching their target, so all of them are stopped here.
		StopAllCoroutines ();
		CancelInvoke ("DoAnimationRankUpFinishRepeating");
		CancelInvoke ("DoAnimationRankNoFinishRepeating");
	}

    private bool IsUC()
    {
        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");  
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");  
        string packageName = currentActivity.Call<string>("getPackageName");
        return packageName.Equals("com.evlelia.travelisland.uc");
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name.Equals("1_Button_Go"))
        {
            UIManager.Instance.CloseUI(typeof(UI_Rank_Result).Name);
            UIManager.Instance.ShowUI("UI_Menu", null, UIManager.UIRootType.Normal);
            UIManager.Instance.CloseUI("UI_Balance");
        }
        else if (clickedObj.name.Equals("0_Button_Share"))
        {
            JavaCommunication.Instance.OnTDEvent("用户点击分享次数", string.Empty);
            DoAnimationFinishShareBottom();
        }
    }

    void DoAnimationFinishShareBottom()
    {
        // The screenshot is taken only while mScreenShotFilePath is empty, which ResetAllWidget
        // ensures; later shares reuse the file. In both branches, callback code "3" reverses the
        // share bar's position tween and fades the button zone in again.
        if (string.IsNullOrEmpty(mScreenShotFilePath))
        {
            var path = Application.persistentDataPath;
            var filename = "EvleLia_ShareRank.png";
            StartCoroutine(Helper.ScreenShot(path, filename, (x, y) => {
                this.mScreenShotFilePath = x;
                EvleLiaShareSDKProxy.Instance.ShareImg("我在《穿越冒险岛》的排名又提升啦！谁能超越我！", mScreenShotFilePath, cn.sharesdk.unity3d.PlatformType.WeChatTimeline, code=>{
                    if (code.Equals("3"))
                    {
						TweenPosition tweenPos=mShareBottom.GetComponent<TweenPosition>();
						tweenPos.PlayReverse();
                        DoAnimationAlpha(mButtonZone.gameObject, 0.5f, 0, null, true);
                    }
                });
            }));
        }
        else
        {

            EvleLiaShareSDKProxy.Instance.ShareImg("我在《穿越冒险岛》的排名又提升啦！谁能超越我！", mScreenShotFilePath, cn.sharesdk.unity3d.PlatformType.WeChatTimeline, code => {
                if (code.Equals("3"))
                {
					TweenPosition tweenPos=mShareBottom.GetComponent<TweenPosition>();
					tweenPos.PlayReverse();
                    DoAnimationAlpha(mButtonZone.gameObject, 0.5f, 0, null, true);
                }

            });
        }
    }

    private void SetRankUp(int rank)
    {
        mLabelRankUp.text = string.Format("名次上升{0}名", rank);
    }

    private void SetScore()
    {
        UILabel tempLabel = mSpriteScore.transform.GetChild(0).GetComponent<UILabel>();
        tempLabel.text = string.Format("分数:{0}", SaveDataManager.HighScoreInEndless);
    }

    private void SetName()
    {
        mLabelName.text = SaveDataManager.EndLessModePlayerName;
        if (mShareBottom != null && mShareBottom.transform.childCount > 0)
        {
            UILabel tempLabel = mShareBottom.transform.GetChild(0).GetComponent<UILabel>();
            tempLabel.text = mLabelName.text;
        }
    }

    void SetNo(int no)
    {
        // Below 1 the label is blank. One-digit ranks get a leading zero, so 7 shows as "07" and
        // 12 as "12".
        if(no < 1)
            mLabelNo.text =string.Empty;
        else
            mLabelNo.text = no >= 10 ? no.ToString() : "0" + no;
    }

	void ResetAllWidget ()
	{
        mSpriteStar.transform.localScale = Vector3.zero;
        mSpriteSun.alpha = 0;
        mSpriteRankUp.alpha = 0;
        SetRankUp(0);
        SetNo(0);
        mWidgetNo.alpha = 0;
        mSpriteScore.alpha = 0;
        mLabelName.alpha = 0;
        mButtonZone.alpha = 0;
        mScreenShotFilePath = null;
	}

    #region Animation
	/// <summary>
	/// iTween calls DoAnimationStarFinish on this object once the spring scale ends, which starts
	/// the rest of the sequence.
	/// </summary>
	void DoAnimationStar()
	{
		if (mSpriteStar != null)
		{
	        Hashtable ht = iTween.Hash("scale", Vector3.one, "easeType", iTween.EaseType.spring);
	        ht.Add("oncomplete", "DoAnimationStarFinish");
	        ht.Add("oncompletetarget", gameObject);
			iTween.ScaleTo (mSpriteStar.gameObject, ht);
		 }
    }

    void DoAnimationStarFinish()
    {
        DoAnimationBlur();
		DoAnimationSun();
        // The fades are staggered, each lasting 1 s: rank change at 0 s, rank number at 1 s, score
        // at 2 s and name at 3 s. Their finish callbacks start the two counters and, after the
        // name, the button zone.
        DoAnimationAlpha(mSpriteRankUp.gameObject, 1, 0, "DoAnimationRankUpFinish");
        DoAnimationAlpha(mWidgetNo.gameObject, 1, 1, "DoAnimationRankNoFinish");
        DoAnimationAlpha(mSpriteScore.gameObject, 1, 2);
        DoAnimationAlpha(mLabelName.gameObject, 1, 3, "DoAnimationNameFinish");
    }

    void DoAnimationRankNoFinish()
    {
        // Steps once per 0.01 s from the history rank toward the current rank. From 12 to 9 it
        // shows 11, 10 and 9, and then the invoke cancels itself.
        mRankNo = mResultData.GetBeforeRank();
        CancelInvoke("DoAnimationRankNoFinishRepeating");
        InvokeRepeating("DoAnimationRankNoFinishRepeating", 0, 0.01f);
    }

    void DoAnimationRankNoFinishRepeating()
    {
        if (mRankNo > mResultData.GetMyRank()) mRankNo--;
        else if (mRankNo < mResultData.GetMyRank()) mRankNo++;
        else
        {
            CancelInvoke("DoAnimationRankNoFinishRepeating");
        }
        SetNo(mRankNo);
    }

    void DoAnimationRankUpFinish()
    {
        // Counts up to the absolute rank difference, so a drop from 9 to 12 also shows 3.
        mRankUpAdd = 0;
        CancelInvoke("DoAnimationRankUpFinishRepeating");
        InvokeRepeating("DoAnimationRankUpFinishRepeating", 0, 0.01f);
    }

    void DoAnimationRankUpFinishRepeating()
    {
        if (mRankUpAdd < mResultData.GetRankOffset()) mRankUpAdd++;
        else
        {
            CancelInvoke("DoAnimationRankUpFinishRepeating");
        }
        SetRankUp(mRankUpAdd);
    }

    void DoAnimationBlur()
    {
        StartCoroutine(DoAnimationBlurCoroutine(1));
    }

    IEnumerator DoAnimationBlurCoroutine(float frequency)
    {
        while (true)
        {
            // Every `frequency` seconds, a copy of the blur sprite is added under a random blur
            // point, scaled to 50–100% of its size, and tweened downward.
            var random = UnityEngine.Random.Range(0, mBlurPoints.Length);
			var blur = NGUITools.AddChild (mBlurPoints [random], mSpriteBlur.gameObject);
            var sprite = blur.GetComponent<UISprite>();
            var percent = UnityEngine.Random.Range(0.5f, 1);
            sprite.width = (int)(sprite.width * percent);
            sprite.height = (int)(sprite.height * percent);
            var tweenPos = blur.GetComponent<TweenPosition>();
            // The int overload of Random.Range applies here, so with 6 points the duration is 3, 4
            // or 5 seconds.
            tweenPos.duration = UnityEngine.Random.Range(mBlurPoints.Length / 2, mBlurPoints.Length);
            tweenPos.from = Vector3.zero;
            var yInParent = UICamera.mainCamera.transform.InverseTransformPoint(blur.transform.position).y;
            tweenPos.to = new Vector3(tweenPos.from.x, -(Screen.height + sprite.height + yInParent), tweenPos.from.z);
			var e=new EventDelegate(this,"DoAnimationBlurFinish");
			// The clone is the finish callback's parameter, so DoAnimationBlurFinish can destroy
			// it.
			e.parameters[0]=new EventDelegate.Parameter(blur,"param");
            tweenPos.onFinished.Add(e);
            tweenPos.PlayForward();

            yield return new WaitForSeconds(frequency);
        }
    }

    void DoAnimationBlurFinish(GameObject obj)
    {
        Destroy(obj);
    }

    void DoAnimationSun()
    {
        if (mSpriteSun != null)
        {
            var tweenRotation = mSpriteSun.GetComponent<TweenRotation>();
            tweenRotation.PlayForward();
            DoAnimationAlpha(mSpriteSun.gameObject, 1, 0);
        }
    }

    void DoAnimationNameFinish()
    {
        DoAnimationAlpha(mButtonZone.gameObject, 0.5f, 0, null, true);
    }

	void DoAnimationAlpha(GameObject obj, float duration = 1, float delay = 0, string backmethod = null, bool isForward=true)
	{
        var tweenAlpha = obj.GetComponent<TweenAlpha>();
        // Old callbacks are cleared because the same TweenAlpha is replayed. For example, the
        // button zone is faded by both the name callback and the share callback.
        tweenAlpha.onFinished.Clear();
        if (!string.IsNullOrEmpty(backmethod))
        {
			EventDelegate e=new EventDelegate(this,backmethod);
            tweenAlpha.onFinished.Add(e);
        }
        tweenAlpha.delay = delay;
        tweenAlpha.duration = duration;
		if (isForward) {
			// Resetting first restarts the fade from its start value even if it has already run.
			tweenAlpha.ResetToBeginning ();
			tweenAlpha.PlayForward ();
		} else {
			tweenAlpha.PlayReverse ();
		}
    }
    #endregion
}
