/*
 * Fades the logo in over a second and, after three seconds, fades a white layer over it; when that
 * ends, the logo and backdrop are hidden and the white fade reverses, and two seconds later the UI
 * closes itself. LogoFlag makes the first-showing event fire once.
 */
using UnityEngine;
using System.Collections;

public class UI_LOGO : UIBase
{
    public GameObject LOGO;
    public GameObject Logo_white;
    public GameObject Logo_back;

    protected override void OnShow()
    {
        base.OnShow();

        TweenAlpha.Begin(Logo_white, 0.5f, 0f);
        TweenAlpha.Begin(LOGO, 0f, 0f);
        StartCoroutine("LogoControl");

        if(SaveDataManager.LogoFlag == 0) {
            SaveDataManager.LogoFlag = 1;
            JavaCommunication.Instance.OnTDEvent("第一次加载LOGO", string.Empty);
        }
    }


    IEnumerator LogoControl()
    {
        TweenAlpha.Begin(LOGO, 1f, 1f);
        yield return new WaitForSeconds(3f);
        var ta = TweenAlpha.Begin(Logo_white, 1f, 1f );
        ta.SetOnFinished(() => { LOGO.SetActive(false); Logo_back.SetActive(false); ta.PlayReverse(); });
        yield return new WaitForSeconds(2f);
        UIManager.Instance.CloseUI("UI_LOGO",true);

    }
}
