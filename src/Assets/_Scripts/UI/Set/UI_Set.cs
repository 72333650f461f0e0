/*
 * Main-menu side panel with settings, gift, activity and lottery buttons. Init registers a
 * quality-change handler and then raises that event itself, so the UI particles match the current
 * quality at once. Each click is matched by object name; the activity panel is popped in and out
 * with tweens. While shown, the glow sprites are turned by a repeating invoke that OnHide cancels,
 * and Dispose unregisters the handler.
 */
using UnityEngine;
using System.Collections;

public class UI_Set : UIBase
{
    public Transform[] ParticalForUI;

    public GameObject showactive;
    public GameObject[] Bg_guang;
    int rotationZ = 0;
    public GameObject Menu_LiBao1;

    public Vector3 Minscale = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 Maxscale = new Vector3(1.1f, 1.1f, 1.1f);

    protected override void Init()
    {
        base.Init();
        // Registration has to come before the notifications below, otherwise this panel would miss
        // its own initial quality event.
        UIManager.RegisterUIEventHander(UIEventType.QualityChanged, OnEvent);

        if (RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.Low)
        {
            UIManager.UIEventNotify(UIEventType.QualityChanged, "Low");
        }
        else
        {
            UIManager.UIEventNotify(UIEventType.QualityChanged, "Normal");
        }
    }

    private void OnEvent(UIEventType eventType, object parma)
    {
        if (eventType == UIEventType.QualityChanged)
        {
            // Any value other than "Low" turns the particles back on.
            if (parma.ToString() == "Low")
            {
                for (int i = 0; i < ParticalForUI.Length; i++)
                {
                    ParticalForUI[i].active = false;
                }
            }
            else
            {
                for (int i = 0; i < ParticalForUI.Length; i++)
                {
                    ParticalForUI[i].active = true;
                }
            }
        }
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "UI_Menu_Set")
        {
            UIManager.Instance.ShowUI("UI_Quality", null);
            JavaCommunication.Instance.OnTDEvent("点击设置按钮次数", string.Empty);
        }
        else if (clickedObj.name == "UI_Menu_LiBao1")
        {
            // The experience gift opens only while it is unbought; OnShow also hides its button
            // once it has been bought.
            if (SaveDataManager.IsBuyExperienceGift == 0)
            {
                UIManager.Instance.ShowUI("UI_GiftSend", "ExperienceGift");
                JavaCommunication.Instance.OnTDEvent("点击购买体力礼包次数", string.Empty);
            }
        }
        else if (clickedObj.name == "UI_Menu_LiBao2")
        {
            JavaCommunication.Instance.OnTDEvent("点击购买优惠礼包次数", string.Empty);
            UIManager.Instance.ShowUI("UI_GiftSend", "BigGift", UIManager.UIRootType.Top);
        }
        else if (clickedObj.name == "UI_Menu_Active")
        {

            // Zero-duration tweens restore full scale and alpha immediately, since Changescale
            // leaves the panel shrunk and fading.
            TweenScale.Begin(showactive, 0, Vector3.one);
            TweenAlpha.Begin(showactive, 0, 1f);

            showactive.SetActive(true);
            JavaCommunication.Instance.OnTDEvent("点击活动按钮次数", string.Empty);
        }
        else if (clickedObj.name == "UI_Menu_Lottey")
        {
            JavaCommunication.Instance.OnTDEvent("点击幸运转盘包次数", string.Empty);
            // The lottery replaces every open UI instead of stacking on top of the menu.
            UIManager.Instance.CloseAllUI();
            UIManager.Instance.ShowUI("UI_Lottery");
        }
        else if (clickedObj.name == "ReturnBtn")
        {
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");
        }
    }

    /// <summary>
    /// Pops the panel up to Maxscale over 0.07 seconds, then shrinks it toward Minscale and fades
    /// it, deactivating it 0.1 seconds later, before the 0.15 second fade ends.
    /// </summary>
    IEnumerator Changescale()
    {
		AudioController.Instance.Play(GameCommon.SoundID.UI_Back, false, 2);
        TweenScale.Begin(showactive, 0.07f, Maxscale);

        yield return new WaitForSeconds(0.07f);

        TweenScale.Begin(showactive, 0.1f, Minscale);
        TweenAlpha.Begin(showactive, 0.15f, 0);


        yield return new WaitForSeconds(0.1f);
        showactive.SetActive(false);
    }
    protected override void OnShow()
    {
        base.OnShow();
        showactive.SetActive(false);
        if (SaveDataManager.IsBuyExperienceGift != 0)
        {
            Menu_LiBao1.SetActive(false);
        }
        // Cancelling first keeps repeated shows from stacking several rotation invokes.
        CancelInvoke("Rotationguang");
        InvokeRepeating("Rotationguang", 0.01f, 0.05f);
    }
    protected override void OnHide()
    {
        base.OnHide();
        CancelInvoke("Rotationguang");
    }
    protected override void Dispose()
    {
        base.Dispose();
        UIManager.UnregisterUIEventHander(UIEventType.QualityChanged, OnEvent);
    }

    /// <summary>
    /// Each call lowers the angle by one degree; at one call per 0.05 seconds that is 20 degrees a
    /// second, and the counter is never reset between shows.
    /// </summary>
    void Rotationguang()
    {
        rotationZ--;
        for (int i = 0; i < Bg_guang.Length; i++)
        {
            Bg_guang[i].transform.localEulerAngles = new Vector3(0, 0, rotationZ);
        }
    }
}
