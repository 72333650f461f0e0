/*
 * Settings panel: picks graphics quality, toggles background music and sound effects, and opens
 * the about tip, the story CG view and the exchange code view. Each quality button writes
 * RuntimeGlobalValue.QALevel, broadcasts QualityChanged with the level name and reports an
 * analytics event. OnShow syncs the toggles from the stored quality level and the audio flags. The
 * return button runs a scale-and-fade coroutine that closes the panel at its end.
 */
using UnityEngine;
using GameCommon;
using System.Collections.Generic;
using System.Collections;
/// <summary>
/// 设置中的按钮点击事件
/// </summary>
public class UI_Quality : UIBase
{
    public UIToggle toggle_BgMusic;

    public UIToggle toggle_PlayerMusic;

    public List<UIToggle> toggles = new List<UIToggle>();

    /// <summary>
    /// Target scales for the closing tween: the panel first grows to Maxscale, then shrinks to
    /// Minscale.
    /// </summary>
    public Vector3 Minscale = new Vector3(0.8f,0.8f,0.8f);

    public Vector3 Maxscale = new Vector3(1.1f,1.1f,1.1f);

    protected override void Init()
    {
        base.Init();
        // At init only the Low level is broadcast; other levels send nothing here.
        if(RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.Low)
        UIManager.UIEventNotify(UIEventType.QualityChanged, "Low");
    }
    protected override void OnShow()
    {
        base.OnShow();
       UIManager.Instance.CloseUI("UI_TaskAndAchieve", false);
        //添加缩放动画
        if (gameObject.GetComponent<UIScaleControl>() == null)
        {
            gameObject.AddComponent<UIScaleControl>();
        }

        // The toggle order must follow QualityLevel order, because the enum value is the index; an
        // index past the end of the list is ignored.
        int index = (int)RuntimeGlobalValue.QALevel;
        if(index < toggles.Count)
        {
            toggles[index].value = true;
        }
        toggle_BgMusic.startsActive = !AudioController.Instance.IsPlayBackAudio;
        toggle_PlayerMusic.startsActive = !AudioController.Instance.IsPlayPlayerAudio;
    }
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "ReturnButton")
        {
            AudioController.Instance.Play(SoundID.ReturnKey, false, 6);
            // The coroutine is started by name, so stopping it by name first means a repeated
            // click restarts the close animation instead of running two at once.
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");
        }
        else if (clickedObj.name == "UI_Quality_Low")
        {
            RuntimeGlobalValue.QALevel = RuntimeGlobalValue.QualityLevel.Low;
            UIManager.UIEventNotify(UIEventType.QualityChanged, "Low");
            // Each quality choice reports an analytics event with an empty value.
            JavaCommunication.Instance.OnTDEvent("使用“一般”画面品质进行游戏的人数", string.Empty);
        }
        else if (clickedObj.name == "UI_Quality_Normal")
        {
            RuntimeGlobalValue.QALevel = RuntimeGlobalValue.QualityLevel.Normal;
            UIManager.UIEventNotify(UIEventType.QualityChanged, "Normal");
            JavaCommunication.Instance.OnTDEvent("使用“较好”画面品质进行游戏的人数", string.Empty);
        }
        else if (clickedObj.name == "UI_Quality_High")
        {
            RuntimeGlobalValue.QALevel = RuntimeGlobalValue.QualityLevel.High;
            UIManager.UIEventNotify(UIEventType.QualityChanged, "High");
            JavaCommunication.Instance.OnTDEvent("使用“极佳”画面品质进行游戏的人数", string.Empty);
        }
        else if (clickedObj.name == "UI_Quality_AboutGame")
        {
            // The tip body joins fixed contact lines with two values read from JavaCommunication.
            UI_TipFrame.ShowTip("关于游戏", 
                 "公司名称 :" + JavaCommunication.Instance.CompanyName + "\n客服电话 :400-000-0000" +
                "\n客服QQ :10000000" + "\n客服邮箱 :support@studio.example" + "\nQQ群    :" + JavaCommunication.Instance.QQNumber, 1, null);
        }
        else if (clickedObj.name == "UI_Quality_Story")
        {
            UIManager.Instance.ShowUI(typeof(UI_ShowCG).Name, null, UIManager.UIRootType.Top);

        }
        else if (clickedObj.name == "UI_Quality_Music")
        {
           
            // The toggle's checked state after the click decides. Checked sets the flag and plays
            // looping background audio with 1 as the last argument. Unchecked calls Stop(1) before
            // clearing the flag, so both calls must use the same number.
            if (clickedObj.GetComponent<UIToggle>().isChecked)
            {
                AudioController.Instance.IsPlayBackAudio = true;
                AudioController.Instance.Play(SoundID.Background_UI, true, 1);
                Debuger.Log("开音乐了么？");
            }
            else
            {
                AudioController.Instance.Stop(1);
                AudioController.Instance.IsPlayBackAudio = false;
                Debuger.Log("guan音乐了么？");
            }
        }
        else if (clickedObj.name == "UI_Quality_MusicEffect")
        {
            // Turning effects on only sets the flag and starts nothing; turning them off calls
            // Stop(0) first, then clears the flag.
            if (clickedObj.GetComponent<UIToggle>().isChecked)
            {
                AudioController.Instance.IsPlayPlayerAudio= true;
            }
            else
            {
                AudioController.Instance.Stop(0);
                AudioController.Instance.IsPlayPlayerAudio = false;
            }
        }
        else if(clickedObj.name == "UI_Quality_ExchangeCode")
        {

            UIManager.Instance.ShowUI(typeof(UI_ExchangeCode).Name, null, UIManager.UIRootType.Normal);
        }
        
    }
      /// <summary>
      /// Timing: grows to Maxscale over 0.07 s, then shrinks to Minscale over 0.1 s while the alpha
      /// fade runs for 0.15 s. The panel closes 0.17 s after the start, while the fade still has
      /// 0.05 s left.
      /// </summary>
      IEnumerator Changescale()
    {
          AudioController.Instance.Play(SoundID.UI_Back, false, 2);
        TweenScale.Begin(gameObject, 0.07f, Maxscale);
        yield return new WaitForSeconds(0.07f);
        TweenScale.Begin(gameObject, 0.1f, Minscale);
        TweenAlpha.Begin(gameObject, 0.15f, 0);

        yield return new WaitForSeconds(0.1f);
        UIManager.Instance.CloseUI("UI_Quality", true);
    }
}
