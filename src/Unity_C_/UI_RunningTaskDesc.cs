/*
 * Slides in a task description banner. The static Show packs a title and two string lists into a
 * Hashtable for UIManager. OnShow restores the transform cached in Init, fills the title and three
 * detail lines, then springs the panel from x = UIRoot.manualWidth to 0. When that move completes,
 * it waits 2 s, moves linearly to x = -10 and closes. ForceClose also destroys any live "(Clone)"
 * instance under UIRoot at once, so ShowImmediately always builds a fresh banner.
 */
using UnityEngine;
using System.Collections;
using GameCommon;
using System.Collections.Generic;

public class UI_RunningTaskDesc : UIBase
{
    [SerializeField]
    UILabel mLabelText1;
    [SerializeField]
    UILabel mLabelText2;
    [SerializeField]
    UILabel mLabelText3;
    [SerializeField]
    UILabel mLabelText4;

    Vector3 mPosition = Vector3.zero;
    Vector3 mScaleCache = Vector3.one;
    Quaternion mRotationCache = Quaternion.identity;

    private void SaveModelInfo()
    {
        mPosition = transform.localPosition;
        mScaleCache = transform.localScale;
        mRotationCache = transform.rotation;
    }

    private void SetModelInfo()
    {
        transform.localPosition = mPosition;
        transform.localScale = mScaleCache;
        transform.rotation = mRotationCache;
    }

    static string KEY_TXT1 = "KeyTxt1";
    static string KEY_TXT2 = "KeyTxt2";
    static string KEY_TXT3 = "KeyTxt3";

    public static void Show(string txt1, List<string> txt2, List<string> txt3)
    {
        Hashtable table = new Hashtable();
        table.Add(KEY_TXT1, txt1);
        table.Add(KEY_TXT2, txt2);
        table.Add(KEY_TXT3, txt3);

        UIManager.Instance.ShowUI(typeof(UI_RunningTaskDesc).Name, table);
    }

    public static void ShowImmediately(string title, List<string> details, List<string> param)
    {
        ForceClose();
        Show(title, details, param);
    }

    public static void ForceClose()
    {
        if (UIManager.Instance.IsShowing(typeof(UI_RunningTaskDesc).Name))
        {
            UIManager.Instance.CloseUI(typeof(UI_RunningTaskDesc).Name, true);
            // The instance is found by the "(Clone)" suffix Unity gives to instantiated objects.
            Transform child = UIManager.Instance.UIRoot.FindChild(typeof(UI_RunningTaskDesc).Name + "(Clone)");
            if (child != null)
            {
                // Stops its iTweens and coroutines first, so no completion callback runs on the
                // object being destroyed.
                iTween.Stop(child.gameObject);
                child.GetComponent<MonoBehaviour>().StopAllCoroutines();
                child.gameObject.SetActive(false);
                DestroyImmediate(child.gameObject);
            }
        }
    }

    protected override void Init()
    {
        base.Init();
        SaveModelInfo();
    }

    protected override void OnShow()
    {
        base.OnShow();
        SetModelInfo();

        if (_parameterExtend != null && _parameterExtend is Hashtable)
        {
			var table = _parameterExtend as Hashtable;
			SetTxt(table);
            float width = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().manualWidth;
			StartITween(width, Vector3.zero.x, iTween.EaseType.spring, "OnITweenFinish", 0.5f);
        }
    }


    protected override void OnHide()
    {
        base.OnHide();
        StopAllCoroutines();
    }

    private void SetTxt(Hashtable table)
    {
        mLabelText1.text = table[KEY_TXT1] as string;
        List<string> txtList2 = table[KEY_TXT2] as List<string>;
        List<string> txtList3 = table[KEY_TXT3] as List<string>;

        // Each txtList2 entry is a format string whose {0} takes the matching txtList3 entry,
        // wrapped in NGUI colour tags: black text, red value. For example, "Get {0} coins" with
        // "50" gives "[000000]Get [ff0000]50[-] coins[-]". Both lists need at least three entries.
        mLabelText2.text = string.Format("[000000]" + txtList2[0] + "[-]", "[ff0000]" + txtList3[0] + "[-]");
        mLabelText3.text = string.Format("[000000]" + txtList2[1] + "[-]", "[ff0000]" + txtList3[1] + "[-]");
        mLabelText4.text = string.Format("[000000]" + txtList2[2] + "[-]", "[ff0000]" + txtList3[2] + "[-]");

        // Turning each label off and on again makes Unity run its disable and enable handlers
        // after the text is set.
        mLabelText2.gameObject.SetActive(false);
        mLabelText3.gameObject.SetActive(false);
        mLabelText4.gameObject.SetActive(false);
        mLabelText2.gameObject.SetActive(true);
        mLabelText3.gameObject.SetActive(true);
        mLabelText4.gameObject.SetActive(true);
    }

    private void StartITween(float startX, float targetX, iTween.EaseType type, string onFinish, float totalTime = 1)
    {
        float y = transform.localPosition.y;
        float z = transform.localPosition.z;
        // Jumps to startX, keeping y and z, and stops any running iTween on this object so two
        // moves do not overlap.
        transform.localPosition = new Vector3(startX, y, z);

        iTween.Stop(gameObject);
        Hashtable table = iTween.Hash("x", targetX, "duration", 1f, "easeType", type, "time", totalTime);
        // iTween calls the named method on this object when the move completes, which links the
        // slide-in to the wait and the wait to the slide-out.
        table.Add("oncomplete", onFinish);
        table.Add("oncompletetarget", gameObject);
        iTween.MoveTo(gameObject, table);
    }

    private void OnITweenFinish()
    {
		StartCoroutine(OnITweenFinishIEnum());
    }

	IEnumerator OnITweenFinishIEnum()
	{
		// Holds the banner in place for 2 s before the slide-out starts.
		yield return new WaitForSeconds(2);
        float width = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().manualWidth;
		StartITween(Vector3.zero.x, -10, iTween.EaseType.linear, "OnITweenFinish2", 0.5f);
	}

    private void OnITweenFinish2()
    {
        // Ends the slide-out by closing the banner through UIManager.
        UIManager.Instance.CloseUI(typeof(UI_RunningTaskDesc).Name, true);
    }
}
